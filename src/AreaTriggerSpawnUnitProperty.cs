/*
 * Holds the editor-set data for an area trigger that releases a spawner point: the trigger model,
 * its relative rotation, the spawner ID and wave, and which unit type may fire it. Deserialize and
 * Serialize use the same five JSON keys. They read and write them flat, inside whatever object the
 * caller already has open.
 */
using UnityEngine;
using LitJson;


namespace BeldeVia
{
    public class AreaTriggerSpawnUnitProperty : TriggerProperty
    {
        [EditorProperty("触发模型 :", EditorPropertyType.EEPT_GameObjectToString)]
        public string TriggerPrefab
        {
            set { mTriggerPrefab = value; }
            get { return mTriggerPrefab; }
        }

        [EditorProperty("相对朝向 :", EditorPropertyType.EEPT_Vector3)]
        public Vector3 TriggerRotation
        {
            set { mTriggerRotation = value; }
            get { return mTriggerRotation; }
        }

        [EditorProperty("触发刷怪点ID :", EditorPropertyType.EEPT_Int)]
        public int SpawnID
        {
            set { mSpawnID = value; }
            get { return mSpawnID; }
        }

        [EditorProperty("触发刷怪点波数 :", EditorPropertyType.EEPT_Int)]
        public int SpawnTimes
        {
            set { mSpawnTimes = value; }
            get { return mSpawnTimes; }
        }

        [EditorProperty("触发对象类型 :", EditorPropertyType.EEPT_Enum)]
        public Unit.EUnitType TriggerType
        {
            set { mTriggerType = value; }
            get { return mTriggerType; }
        }

        public override void Deserialize(JsonData jd)
        {
            mTriggerPrefab = Helper.GetStringByJson(jd["TriggerPrefab"]);

            mTriggerRotation = Helper.GetVector3ByJson(jd["TriggerRotation"]);
            mSpawnID = Helper.GetIntByJson(jd["SpawnID"]);
            mSpawnTimes = Helper.GetIntByJson(jd["SpawnTimes"]);
            // The enum is stored by member name, so EUT_LocalPlayer is saved as the string
            // "EUT_LocalPlayer". Enum.Parse is case-sensitive and throws on a name that is not a
            // member.
            mTriggerType = (Unit.EUnitType)System.Enum.Parse(
                                typeof(Unit.EUnitType), Helper.GetStringByJson(jd["TriggerType"]));
        }

        public override JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "TriggerPrefab", mTriggerPrefab);

            Helper.WriterJsonValue(ref writer, "TriggerRotation", mTriggerRotation);
            Helper.WriterJsonValue(ref writer, "SpawnID", mSpawnID);
            Helper.WriterJsonValue(ref writer, "SpawnTimes", mSpawnTimes);
            // Written with ToString so that Enum.Parse in Deserialize can read it back.
            Helper.WriterJsonValue(ref writer, "TriggerType", mTriggerType.ToString());

            return writer;
        }




        private string mTriggerPrefab;

        private Vector3 mTriggerRotation;

        /// <summary>
        /// Starts at -2 until it is set in the editor or read from JSON.
        /// </summary>
        private int mSpawnID = -2;
        private int mSpawnTimes;

        private Unit.EUnitType mTriggerType;
    }
}
