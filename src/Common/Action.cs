using System.Collections.Generic;

namespace BeldeVia.Common
{
    // one action of an action group: the events it fires and the attacks it emits
    public class Action
    {
        public string Name;
        public List<ActionEventInfo> EventList = new List<ActionEventInfo>();
        public List<ActionAttackInfo> AttackList = new List<ActionAttackInfo>();
    }
}
