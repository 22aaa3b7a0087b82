/*
 * Settings for the occupy-for-time result: the occupied model prefab, the occupant's unit type and
 * ID, the radius and time of the occupation check, and whether UI is shown. Deserialize and
 * Serialize move these to and from JSON, with each field under a key of the same name.
 */
using LitJson;
using System;
/// <summary>
/// 胜利类 占领胜利  电脑队和玩家队伍争夺.. 玩家持续占领足够的时间，判定玩家胜利
/// </summary>
namespace BeldeVia
{
    public class VictoryOccupySomeTimeProperty : GameResultProperty
    {
        public VictoryOccupySomeTimeProperty()
            : base()
        {
        }

        /// <summary>
        /// 被占领模型的prefab
        /// </summary>
        private string mObjectPrefab;

        /// <summary>
        /// 占领者类型
        /// </summary>
        private Unit.EUnitType mTargetType;

        /// <summary>
        /// 占领者的ID
        /// </summary>
        private string mTargetID;

        /// <summary>
        /// 被占领模型的占领判断半径
        /// </summary>
        private float mOccupyRadius;
        /// <summary>
        /// 被占领模型的占领判断时间
        /// </summary>
        private int mOccupyTime;

        /// <summary>
        /// 是否有表现   以箭头和数字显示
        /// </summary>
        private bool mUIShow;

        [EditorPropertyAttribute("被占领模型", EditorPropertyType.EEPT_GameObjectToString)]
        public string ObjectPrefab
        {
            get { return mObjectPrefab; }
            set { mObjectPrefab = value; }
        }

        [EditorPropertyAttribute("占领者类型", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TargetType
        {
            get { return mTargetType; }
            set { mTargetType = value; }
        }

        [EditorPropertyAttribute("占领者ID", EditorPropertyType.EEPT_String, Description = "所有目标类型则不写")]
        public string TargetID
        {
            get { return mTargetID; }
            set { mTargetID = value; }
        }

         /// <summary>
         /// A float radius in the same units as the unit positions it is compared with.
         /// </summary>
         [EditorPropertyAttribute("占领判断半径", EditorPropertyType.EEPT_Float)]
        public float OccupyRadius
        {
            get { return mOccupyRadius;}
            set { mOccupyRadius = value; }
        }
         /// <summary>
         /// An int number of milliseconds, as the editor label states.
         /// </summary>
         [EditorPropertyAttribute("占领判断时间(ms)", EditorPropertyType.EEPT_Int)]
        public int OccupyTime
        {
            get { return mOccupyTime;}
            set { mOccupyTime = value; }
        }

        [EditorPropertyAttribute("是否有UI表现", EditorPropertyType.EEPT_Bool)]
        public bool UIShow
        {
            get { return mUIShow; }
            set { mUIShow = value; }
        }

        public override void Deserialize(JsonData jd)
        {
            base.Deserialize(jd);
            mObjectPrefab = Helper.GetStringByJson(jd["ObjectPrefab"]);
            // The enum is stored by name; Enum.Parse throws ArgumentException for a name that is
            // not an EUnitType member.
            mTargetType = (Unit.EUnitType)Enum.Parse(typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TargetType"]));
            mTargetID = Helper.GetStringByJson(jd["TargetID"]);
            mOccupyRadius = Helper.GetFloatByJson(jd["OccupyRadius"]);
            mOccupyTime = Helper.GetIntByJson(jd["OccupyTime"]);
            mUIShow = Helper.GetBooleanByJson(jd["UIShow"]);
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            base.Serialize(writer);
            Helper.WriterJsonValue(ref writer, "ObjectPrefab", mObjectPrefab);
            // Writes the enum name with ToString so that Deserialize can parse it back.
            Helper.WriterJsonValue(ref writer, "TargetType", mTargetType.ToString());
            Helper.WriterJsonValue(ref writer, "TargetID", mTargetID);
            Helper.WriterJsonValue(ref writer, "OccupyRadius", mOccupyRadius);
            Helper.WriterJsonValue(ref writer, "OccupyTime", mOccupyTime);
            Helper.WriterJsonValue(ref writer, "UIShow", mUIShow);
            return writer;
        }
    }
}
