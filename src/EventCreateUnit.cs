/*
 * Action event that spawns Num monsters of type ID around the acting unit, in that unit's camp,
 * and plays AppearEffect on each spawned object when one is set. The four properties are read and
 * written under their own names as JSON keys, so Serialize output reloads through Deserialize.
 */
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    // summons monsters around the unit
    public class EventCreateUnit : EventData
    {
        [EditorProperty("怪物ID", EditorPropertyType.EEPT_String)]
        public string ID { get; set; }

        [EditorProperty("数量", EditorPropertyType.EEPT_Int)]
        public int Num { get; set; }

        [EditorProperty("出场特效", EditorPropertyType.EEPT_GameObjectToString)]
        public string AppearEffect { get; set; }

        [EditorProperty("召唤物模型", EditorPropertyType.EEPT_GameObjectToString)]
        public string ModeOfCreate { get; set; }

        public EEventType EventType
        {
            get { return EEventType.EET_CreateUnit; }
        }

        public void Execute(Unit unit)
        {
            for (int i = 0; i < Num; i++)
            {
                // Each monster gets its own random offset in [-3, 3] on X and Z with Y kept: a
                // unit at (10, 0, 5) may spawn one at (12.1, 0, 3.4); a Num of 0 or less spawns
                // nothing.
                Vector3 pos = unit.Position + new Vector3(Random.Range(-3f, 3f), 0f, Random.Range(-3f, 3f));
                Unit u = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, unit.Camp, ID, pos, 0f, 1, 1, 0, true, true);
                if (!string.IsNullOrEmpty(AppearEffect) && u.UObject != null)
                    Singleton<UEffectManager>.Instance.PlayEffect(AppearEffect, u.UObject.gameObject, true, true, u.EffectHitHandler);
            }
        }

        public void Deserialize(JsonData jd)
        {
            // Null values read as empty text or 0, and non-numeric Num text reads as 0.
            ID = Helper.GetStringByJson(jd["ID"]);
            Num = Helper.GetIntByJson(jd["Num"]);
            AppearEffect = Helper.GetStringByJson(jd["AppearEffect"]);
            ModeOfCreate = Helper.GetStringByJson(jd["ModeOfCreate"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "ID", ID);
            Helper.WriterJsonValue(ref writer, "Num", Num);
            Helper.WriterJsonValue(ref writer, "AppearEffect", AppearEffect);
            Helper.WriterJsonValue(ref writer, "ModeOfCreate", ModeOfCreate);
            return writer;
        }
    }
}
