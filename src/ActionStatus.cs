/*
 * Keeps one unit's current action and velocity. ChangeAction looks the named action up in the
 * unit's ActionGroup through PropertyManager and runs each event that has data against the owner.
 * Update moves the owner by velocity times the tick.
 */
using UnityEngine;
using Action = BeldeVia.Common.Action;

namespace BeldeVia
{
    // a unit's current action: changing it runs the action's events; a set velocity moves the unit
    public class ActionStatus
    {
        private Unit mOwner;
        private Vector3 mVelocity;

        public ActionStatus(Unit owner)
        {
            mOwner = owner;
        }

        public bool IsGod { get; set; }
        public string ActionGroup { get; set; }
        public string CurAction { get; private set; }

        public void ChangeAction(string name, int layer = 0)
        {
            // The name is stored before any check, so CurAction holds the request even when there
            // is no group, no name or no matching action.
            CurAction = name;
            if (string.IsNullOrEmpty(ActionGroup) || string.IsNullOrEmpty(name))
                return;
            Action action = Singleton<PropertyManager>.Instance.GetActionNoLog(ActionGroup, name);
            if (action == null)
                return;
            foreach (ActionEventInfo e in action.EventList)
            {
                if (e.EventData != null)
                    e.EventData.Execute(mOwner);
            }
        }

        public void SetVelocity(Vector3 velocity)
        {
            mVelocity = velocity;
        }

        public void Update(float fTick)
        {
            // A zero velocity skips Move. For example, velocity (2,0,0) with a 0.5 tick moves the
            // unit by (1,0,0).
            if (mVelocity != Vector3.zero)
                mOwner.Move(mVelocity * fTick);
        }
    }
}
