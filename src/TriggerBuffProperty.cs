/*
 * Editor and JSON settings for the buff trigger: which buff to apply, an optional model and
 * effect, which unit type receives it, how often, within what radius, and how the area is shown.
 * Deserialize and Serialize use the same eight keys, so data written by one reads back through the
 * other.
 */
using UnityEngine;
using LitJson;

namespace BeldeVia
{
    public class TriggerBuffProperty : TriggerProperty
    {
        /// <summary>
        /// TriggerBuff passes this unchanged to Unit.AddBuff on each interval.
        /// </summary>
        [EditorProperty("施加的BuffID :", EditorPropertyType.EEPT_String)]
        public string BuffID
        {
            get { return mBuffID; }
            set { mBuffID = value; }
        }

        /// <summary>
        /// Also serves as the object-pool key: TriggerBuff spawns from and returns to the pool
        /// under this name. An empty value skips both the model and its effect.
        /// </summary>
        [EditorProperty("Buff模型 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string BuffPrefab
        {
            get { return mBuffPrefab; }
            set { mBuffPrefab = value; }
        }

        [EditorProperty("Buff特效 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string BuffEffect
        {
            get { return mBuffEffect; }
            set { mBuffEffect = value; }
        }

        [EditorProperty("Buff施加对象类型 :", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TriggerUnitType
        {
            set { mTriggerUnitType = value; }
            get { return mTriggerUnitType; }
        }

        /// <summary>
        /// The threshold for TriggerBuff's built-up tick time. At zero, the buff is applied on
        /// every update in which units are present.
        /// </summary>
        [EditorProperty("施加伤害间隔 :", EditorPropertyType.EEPT_Float)]
        public float HurtInterval
        {
            set { mHurtInterval = value; }
            get { return mHurtInterval; }
        }


        /// <summary>
        /// Used as the search radius around the spawn position.
        /// </summary>
        [EditorProperty("触发半径 :", EditorPropertyType.EEPT_Float)]
        public float TriggerArea
        {
            get { return mTriggerArea; }
            set { mTriggerArea = value; }
        }

        [EditorProperty("是否显示范围 :", EditorPropertyType.EEPT_Bool)]
        public bool ShowArea
        {
            get { return mShowArea; }
            set { mShowArea = value; }
        }

        [EditorProperty("范围颜色 :", EditorPropertyType.EEPT_Color)]
        public Color AreaColor
        {
            get { return mAreaColor; }
            set { mAreaColor = value; }
        }

        public override void Deserialize(JsonData jd)
        {
            mBuffID = Helper.GetStringByJson(jd["BuffID"]);
            mBuffPrefab = Helper.GetStringByJson(jd["BuffPrefab"]);
            mBuffEffect = Helper.GetStringByJson(jd["BuffEffect"]);

            // Stored by enum member name. Enum.Parse throws if the name is not a member of
            // Unit.EUnitType.
            mTriggerUnitType = (Unit.EUnitType)System.Enum.Parse(
                                 typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TriggerUnitType"]));
            mHurtInterval = Helper.GetFloatByJson(jd["HurtInterval"]);

            mTriggerArea = Helper.GetFloatByJson(jd["TriggerArea"]);
            mShowArea = Helper.GetBooleanByJson(jd["ShowArea"]);
            mAreaColor = Helper.GetColorByJson(jd["AreaColor"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "BuffID", mBuffID);
            Helper.WriterJsonValue(ref writer, "BuffPrefab", mBuffPrefab);
            Helper.WriterJsonValue(ref writer, "BuffEffect", mBuffEffect);

            Helper.WriterJsonValue(ref writer, "TriggerUnitType", mTriggerUnitType.ToString());

            // Floats are widened to double for writing and read back with GetFloatByJson.
            Helper.WriterJsonValue(ref writer, "HurtInterval", (double)(mHurtInterval));

            Helper.WriterJsonValue(ref writer, "TriggerArea", (double)(mTriggerArea));
            Helper.WriterJsonValue(ref writer, "ShowArea", mShowArea);
            Helper.WriterJsonValue(ref writer, "AreaColor", mAreaColor);
            return writer;
        }


        private string mBuffID;

        private string mBuffPrefab;

        private string mBuffEffect;

        private Unit.EUnitType mTriggerUnitType;

        //施加伤害间隔
        private float mHurtInterval;

        private float mTriggerArea;
        private bool mShowArea;
        private Color mAreaColor;
    }
}
