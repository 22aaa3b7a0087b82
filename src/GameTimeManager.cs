/*
 * Supplies local clock time, Unix time in milliseconds, time-span strings, and two events fired
 * once per frame from GameManager's Update.
 */
using System;

namespace BeldeVia
{
    public class GameTimeManager : Singleton<GameTimeManager>
    {
        public event Action DoUpdate;
        public event Action<float> DoDeltaTimeUpdate;

        public DateTime Now
        {
            get { return DateTime.Now; }
        }

        public long GameTime
        {
            // Based on UTC, so the value does not depend on the device time zone.
            get { return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds; }
        }

        public string SecondToTiemType(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            // Hours do not wrap at 24: 90061 seconds gives "25:01:01"; negative input shows as
            // 00:00:00.
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        public string MinuteToTiemType(long minutes)
        {
            // For example, 125 minutes gives "02:05".
            return string.Format("{0:00}:{1:00}", minutes / 60, minutes % 60);
        }

        public void Update(float fTick)
        {
            if (DoUpdate != null)
            {
                DoUpdate();
            }
            if (DoDeltaTimeUpdate != null)
            {
                DoDeltaTimeUpdate(fTick);
            }
        }
    }
}
