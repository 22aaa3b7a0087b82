using LitJson;

namespace BeldeVia
{
    // one event of an action, run on its unit
    public interface EventData
    {
        EEventType EventType { get; }

        void Execute(Unit unit);

        void Deserialize(JsonData jd);

        JsonWriter Serialize(JsonWriter writer);
    }
}
