/*
 * Runs delayed and repeating callbacks from one list, advanced by Update with the elapsed time in
 * each tick.
 */
using System.Collections.Generic;
using BeldeVia.Timer;

namespace BeldeVia
{
    public class TimerManager : Singleton<TimerManager>
    {
        private class TimerItem
        {
            public float Delay;
            public float Elapsed;
            public bool Loop;
            public int LoopCount;
            public TimerAction Action;
            public object[] Args;
        }

        private List<TimerItem> mTimers = new List<TimerItem>();

        public void AddTimer(float delay, bool loop, int loopCount, TimerAction action, params object[] args)
        {
            TimerItem item = new TimerItem();
            item.Delay = delay;
            item.Loop = loop;
            item.LoopCount = loopCount;
            item.Action = action;
            item.Args = args;
            mTimers.Add(item);
        }

        public void Update(float fTick)
        {
            // Walks a snapshot so callbacks may add or clear timers. The Contains check skips
            // timers removed earlier in the same pass.
            TimerItem[] timers = mTimers.ToArray();
            for (int i = 0; i < timers.Length; i++)
            {
                TimerItem item = timers[i];
                if (!mTimers.Contains(item))
                {
                    continue;
                }
                item.Elapsed += fTick;
                if (item.Elapsed < item.Delay)
                {
                    continue;
                }
                // Keeps the overshoot so a repeating timer does not drift. A timer fires at most
                // once per tick, however large fTick is.
                item.Elapsed -= item.Delay;
                // LoopCount of 0 or less repeats forever; otherwise it is the total number of
                // firings. With 3, the count drops to 2 and 1, and reaching 0 ends the timer after
                // its third firing.
                bool again = item.Loop && (item.LoopCount <= 0 || --item.LoopCount > 0);
                if (!again)
                {
                    // The timer is removed before its action runs, so the action can add a new
                    // timer without that one being removed.
                    mTimers.Remove(item);
                }
                item.Action(item.Args);
            }
        }

        public void Clear()
        {
            mTimers.Clear();
        }
    }
}
