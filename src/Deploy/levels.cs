using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// Holds one row as public fields with no behavior; MonsterList and SpawnList each sit beside a
    /// separate uint weight list, and nothing here checks that the lengths match.
    /// </summary>
    public class levels
    {
        public List<string> AirWallClose;
        public List<string> AirWallOpen;
        public uint Area;
        public string AreaTrigger;
        public int Count;
        public List<string> DropWeapon;
        public float Interval;
        public float LastInterval;
        public uint Level;
        public List<string> MonsterList;
        public List<uint> MonsterWeightList;
        public uint Round;
        public List<string> RunAwayModeRandowPointList;
        public List<string> SpawnList;
        public int SpawnType;
        public List<uint> SpawnWeightList;
        public float TargetArea;
        /// <summary>
        /// Differs from the uint Level above only by letter case and type.
        /// </summary>
        public int level;
    }
}
