/*
 * Pairs an event type with the data that ChangeAction runs on the owner.
 */
namespace BeldeVia
{
    public class ActionEventInfo
    {
        public EEventType EventType;
        public EventData EventData;
    }
}
