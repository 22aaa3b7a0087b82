/*
 * Action event that plays one sound through AudioManager, either the fixed SoundName or, in random
 * mode, SoundPrefix joined to a random number from the configured index range. Its JSON keys
 * repeat the property names exactly, IsUsRandom included, so a key change has to be made in both
 * Deserialize and Serialize.
 */
using LitJson;
using UnityEngine;

namespace BeldeVia
{
    public class EventPlaySound : EventData
    {
        [EditorProperty("随机音效", EditorPropertyType.EEPT_Bool)]
        public bool IsUsRandom { get; set; }

        [EditorProperty("随机最小序号", EditorPropertyType.EEPT_Int)]
        public int MinRandomIndex { get; set; }

        [EditorProperty("随机最大序号", EditorPropertyType.EEPT_Int)]
        public int MaxRandomIndex { get; set; }

        [EditorProperty("音效前缀", EditorPropertyType.EEPT_String)]
        public string SoundPrefix { get; set; }

        [EditorProperty("音效", EditorPropertyType.EEPT_String)]
        public string SoundName { get; set; }

        public EEventType EventType
        {
            get { return EEventType.EET_PlaySound; }
        }

        public void Execute(Unit unit)
        {
            // Adding 1 to MaxRandomIndex makes the range inclusive, since the integer Random.Range
            // excludes its top: prefix "hit_" with 1 and 3 gives hit_1, hit_2 or hit_3. A
            // random-mode name always holds a number, so it is never empty.
            string name = IsUsRandom ? SoundPrefix + Random.Range(MinRandomIndex, MaxRandomIndex + 1) : SoundName;
            if (!string.IsNullOrEmpty(name))
                Singleton<AudioManager>.Instance.Play(name, 3);
        }

        public void Deserialize(JsonData jd)
        {
            IsUsRandom = Helper.GetBooleanByJson(jd["IsUsRandom"]);
            MinRandomIndex = Helper.GetIntByJson(jd["MinRandomIndex"]);
            MaxRandomIndex = Helper.GetIntByJson(jd["MaxRandomIndex"]);
            SoundPrefix = Helper.GetStringByJson(jd["SoundPrefix"]);
            SoundName = Helper.GetStringByJson(jd["SoundName"]);
        }

        public JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "IsUsRandom", IsUsRandom);
            Helper.WriterJsonValue(ref writer, "MinRandomIndex", MinRandomIndex);
            Helper.WriterJsonValue(ref writer, "MaxRandomIndex", MaxRandomIndex);
            Helper.WriterJsonValue(ref writer, "SoundPrefix", SoundPrefix);
            Helper.WriterJsonValue(ref writer, "SoundName", SoundName);
            return writer;
        }
    }
}
