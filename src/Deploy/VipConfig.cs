using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One VIP level row with no behavior; PreLevel and NextLevel are uints, and the reward ID and
    /// number lists are kept separately.
    /// </summary>
    public class VipConfig
    {
        public uint ID;
        public uint Level;
        public List<string> LevelUpRewardIdList;
        public List<uint> LevelUpRewardNumList;
        public string Name;
        public uint NextLevel;
        public uint PreLevel;
        public List<uint> PrivilegeIDList;
        public uint Score;
    }
}
