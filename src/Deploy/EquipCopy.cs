/*
 * Holds one copy's settings with no behavior; FirstPassRewardIdList and FirstPassRewardNumList are
 * separate lists, and nothing here keeps their lengths equal.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class EquipCopy
    {
        public string BgImage;
        public List<uint> DropItemList;
        public List<DropMsg> DropItemProbabilityList;
        public List<uint> FirstPassRewardIdList;
        public List<uint> FirstPassRewardNumList;
        public uint ID;
        public uint LevelId;
        public uint NextId;
        public string Title;
        public uint UnLockCondition;
    }
}
