using LitJson;

namespace BeldeVia
{
    // the settings of an in-level trigger (air wall, area trigger, buff zone, breakthrough point)
    public class TriggerProperty
    {
        public virtual void Deserialize(JsonData jd)
        {
        }

        public virtual JsonWriter Serialize(JsonWriter writer)
        {
            return writer;
        }
    }
}
