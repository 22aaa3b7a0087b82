/*
 * Holds the editor-set settings for one drop spawner, extending SpawnerProperty with what to drop,
 * when, where and for which unit type. Each property carries an EditorProperty attribute giving
 * the label and field kind an editor shows. Deserialize and Serialize move the same fields through
 * LitJson under matching keys, each calling the base class first. SpawnerDrop reads these settings
 * and writes level and effect back into the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace BeldeVia
{
    public class SpawnerDropProperty : SpawnerProperty 
    {
        //掉落物体类型
        private EDropObjectType mDropObjectType;
        //掉落物体ID
        private List<string> mDropObjectID = new List<string>();
        //掉落物体LV
        private int mDropObjectLV = 1;
        //掉落物体特效
        private string mDropObjectEffect;
        //掉落波数
        private int mSpawnAtTimes = 1;
        //掉落距离上一次间隔
        private float mLastTimeInterval = 0.0f;
        //掉落物体经过多少秒后掉落
        private float mSpawnTime = 0.0f;
        //掉落物体类型
        private Unit.EUnitType mTargetType;
        //掉落区域
        private float mSpawnArea = 0.0f;
        //是否显示掉落区域
        private bool mShowArea = false;
        //掉落区域显示颜色
        private Color mAreaColor;

        /// <summary>
        /// Field initializers supply the defaults: an empty ID list, level 1, one wave, zero
        /// interval, spawn time and area, and the area hidden.
        /// </summary>
        public SpawnerDropProperty()
        {

        }

        /// <summary>
        /// 掉落物体类型
        /// </summary>
        [EditorProperty("掉落物品类型 :", EditorPropertyType.EEPT_Enum)]
        public EDropObjectType DropObjectType
        {
            get
            {
                return mDropObjectType;
            }

            set
            {
                mDropObjectType = value;
            }
        }

        /// <summary>
        /// 掉落物体ID
        /// </summary>
        [EditorProperty("掉落物品ID :", EditorPropertyType.EEPT_StringList)]
        public List<string> DropObjectID
        {
            // For weapon drops the whole list goes to the weapon lookup; box drops use only the
            // first entry and spawn nothing when the list is empty.
            get
            {
                return mDropObjectID;
            }
            set
            {
                mDropObjectID = value;
            }
        }

        /// <summary>
        /// 掉落物体等级
        /// </summary>
        [EditorProperty("掉落物品LV :", EditorPropertyType.EEPT_Int)]
        public int DropObjectLV
        {
            get
            {
                return mDropObjectLV;
            }

            // For weapon and box drops, SpawnerDrop overwrites this value and DropObjectEffect
            // from the item and weapon tables when it is built from this object.
            set
            {
                mDropObjectLV = value;
            }
        }

        /// <summary>
        /// 掉落物体特效
        /// </summary>
        [EditorProperty("掉落物品特效 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string DropObjectEffect
        {
            // SpawnerDrop plays no effect when this is null or empty.
            get
            {
                return mDropObjectEffect;
            }

            set
            {
                mDropObjectEffect = value;
            }
        }

        /// <summary>
        /// 掉落波数
        /// </summary>
        [EditorProperty("掉落波数 :", EditorPropertyType.EEPT_Int)]
        public int SpawnAtTimes
        {
            get
            {
                return mSpawnAtTimes;
            }
            set { mSpawnAtTimes = value; }
        }

        /// <summary>
        /// 掉落与上一次的间隔
        /// </summary>
        [EditorProperty("与上一波间隔 :", EditorPropertyType.EEPT_Float)]
        public float LastTimeInterval
        {
            get
            {
                return mLastTimeInterval;
            }

            set
            {
                mLastTimeInterval = value;
            }
        }

        /// <summary>
        /// 触发方式,立即触发为0.0f，过一段时间为时间值
        /// </summary>
        [EditorProperty("产生时间 :", EditorPropertyType.EEPT_Float)]
        public float SpawnTime
        {
            // Per the summary, 0.0f means the drop is triggered at once, and any other value is
            // the delay.
            get
            {
                return mSpawnTime;
            }

            set
            {
                mSpawnTime = value;
            }
        }

        /// <summary>
        /// 作用对象类型
        /// </summary>
        [EditorProperty("作用对象类型 :", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TargetType
        {
            // Compared with the touching unit owner's UnitType in SpawnerDrop.OnTriggerEnter; only
            // an exact match picks up the drop.
            get
            {
                return mTargetType;
            }

            set
            {
                mTargetType = value;
            }
        }

        /// <summary>
        /// 掉落物体的范围
        /// </summary>
        [EditorProperty("掉落范围 :", EditorPropertyType.EEPT_Float)]
        public float SpawnArea
        {
            // Half-width of the square around SpawnPosition in which x and z are randomized; 0
            // places the drop exactly at SpawnPosition.
            get
            {
                return mSpawnArea;
            }
            set
            {
                mSpawnArea = value;
            }
        }

        /// <summary>
        /// 掉落区域是否调试显示
        /// </summary>
        [EditorProperty("是否显示范围 :", EditorPropertyType.EEPT_Bool)]
        public bool ShowArea
        {
            get
            {
                return mShowArea;
            }

            set
            {
                mShowArea = value;
            }
        }

        [EditorProperty("范围颜色 :", EditorPropertyType.EEPT_Color)]
        public Color AreaColor
        {
            get
            {
                return mAreaColor;
            }

            set
            {
                mAreaColor = value;
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="jd"></param>
        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            // Enum.Parse is case-sensitive and throws ArgumentException when the string names no
            // member, so the stored value must be one of the names that Serialize writes.
            mDropObjectType = (EDropObjectType)System.Enum.Parse(typeof(EDropObjectType), Helper.GetStringByJson(jd["DropObjectType"]));
            // Replaces the list object rather than filling the existing one, so anything still
            // holding the old list does not see the new IDs.
            mDropObjectID = Helper.GetListStringByJson(jd["DropObjectID"]);
            // Every key is read by indexing jd directly, with no check that it is present.
            mDropObjectLV = Helper.GetIntByJson(jd["DropObjectLV"]);
            mDropObjectEffect = Helper.GetStringByJson(jd["DropObjectEffect"]);
            mSpawnAtTimes = Helper.GetIntByJson(jd["SpawnAtTimes"]);
            mLastTimeInterval = Helper.GetFloatByJson(jd["LastTimeInterval"]);
            mSpawnTime = Helper.GetFloatByJson(jd["SpawnTime"]);
            // Uses the same name-based parsing as DropObjectType, matching the ToString output
            // written by Serialize.
            mTargetType = (Unit.EUnitType)System.Enum.Parse(typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TargetType"]));
            mSpawnArea = Helper.GetFloatByJson(jd["SpawnArea"]);
            mShowArea = Helper.GetBooleanByJson(jd["ShowArea"]);
            mAreaColor = Helper.GetColorByJson(jd["AreaColor"]);
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override JsonWriter Serialize(JsonWriter writer)
        {
            // The base fields are written first. The keys must match those read in Deserialize,
            // but their order does not matter, since Deserialize reads each by name.
            base.Serialize(writer);
            // Enums are stored by name, so renaming a member breaks saved data, while reordering
            // the members does not.
            Helper.WriterJsonValue(ref writer, "DropObjectType", mDropObjectType.ToString());
            Helper.WriterJsonValue(ref writer, "DropObjectID", mDropObjectID);
            Helper.WriterJsonValue(ref writer, "DropObjectLV", mDropObjectLV);
            Helper.WriterJsonValue(ref writer, "DropObjectEffect", mDropObjectEffect);
            Helper.WriterJsonValue(ref writer, "SpawnAtTimes", mSpawnAtTimes);
            // Floats are widened to double for writing and read back through GetFloatByJson.
            Helper.WriterJsonValue(ref writer, "LastTimeInterval", (double)mLastTimeInterval);
            Helper.WriterJsonValue(ref writer, "SpawnTime", (double)mSpawnTime);
            Helper.WriterJsonValue(ref writer, "TargetType", mTargetType.ToString());
            Helper.WriterJsonValue(ref writer, "SpawnArea", (double)mSpawnArea);
            Helper.WriterJsonValue(ref writer, "ShowArea", mShowArea);
            Helper.WriterJsonValue(ref writer, "AreaColor", mAreaColor);
            return writer;
        }
    }
}
