/*
 * Action event that plays one effect on the acting unit's object, either the fixed EffectName or,
 * in random mode, a name drawn from RandomEffectList. The constructor gives the list an empty
 * value so Execute can read its Count before any JSON is loaded; Deserialize replaces it with a
 * fresh list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    public class EventPlayEffect : EventData
    {
        [EditorProperty("随机特效", EditorPropertyType.EEPT_Bool)]
        public bool UseRandom { get; set; }

        [EditorProperty("随机特效列表", EditorPropertyType.EEPT_StringList)]
        public List<string> RandomEffectList { get; set; }

        [EditorProperty("特效", EditorPropertyType.EEPT_GameObjectToString)]
        public string EffectName { get; set; }

        public EventPlayEffect()
        {
            RandomEffectList = new List<string>();
        }

        public EEventType EventType
        {
            get { return EEventType.EET_PlayEffect; }
        }

        public void Execute(Unit unit)
        {
            // Random mode with an empty list falls back to EffectName; the integer Random.Range
            // excludes its upper bound, so a 3-name list yields index 0, 1 or 2.
            string name = UseRandom && RandomEffectList.Count > 0 ? RandomEffectList[Random.Range(0, RandomEffectList.Count)] : EffectName;
            if (!string.IsNullOrEmpty(name) && unit.UObject != null)
                Singleton<UEffectManager>.Instance.PlayEffect(name, unit.UObject.gameObject, true, true, unit.EffectHitHandler);
        }

        public void Deserialize(JsonData jd)
        {
            UseRandom = Helper.GetBooleanByJson(jd["UseRandom"]);
            RandomEffectList = Helper.GetListStringByJson(jd["RandomEffectList"]);
            EffectName = Helper.GetStringByJson(jd["EffectName"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "UseRandom", UseRandom);
            Helper.WriterJsonValue(ref writer, "RandomEffectList", RandomEffectList);
            Helper.WriterJsonValue(ref writer, "EffectName", EffectName);
            return writer;
        }
    }
}
