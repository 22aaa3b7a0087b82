/*
 * Settings for a level's end rule, the start delay and the maximum revives, read from and written
 * to JSON under their property names; GameResult counts DelayTime down before it checks the
 * player. Both methods are virtual so a subclass can add its own keys.
 */
using LitJson;

namespace BeldeVia
{
    // the settings of a level's end rule
    public class GameResultProperty
    {
        public GameResultProperty()
        {
        }

        [EditorProperty("开始延迟 :", EditorPropertyType.EEPT_Float)]
        public float DelayTime { get; set; }

        [EditorProperty("最大复活次数 :", EditorPropertyType.EEPT_Int)]
        public int MaxReliveTimes { get; set; }

        public virtual void Deserialize(JsonData jd)
        {
            DelayTime = Helper.GetFloatByJson(jd["DelayTime"]);
            MaxReliveTimes = Helper.GetIntByJson(jd["MaxReliveTimes"]);
        }

        public virtual JsonWriter Serialize(JsonWriter writer)
        {
            Helper.WriterJsonValue(ref writer, "DelayTime", (double)DelayTime);
            Helper.WriterJsonValue(ref writer, "MaxReliveTimes", MaxReliveTimes);
            return writer;
        }
    }
}
