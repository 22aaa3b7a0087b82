/*
 * Holds one copy's settings with no behavior; it shares BgImage, both drop lists, ID, LevelId,
 * NextId, Title and UnLockCondition with EquipCopy and adds coin and icon fields.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class KillBossGetSpecialCoinCopy
    {
        public string BgImage;
        public List<uint> DropItemList;
        public List<DropMsg> DropItemProbabilityList;
        public uint ID;
        public uint LevelId;
        public uint NextId;
        public uint PerAtkGenarateCoin;
        public string Title;
        public uint TotalSpecialCoinsAmount;
        public string TypeIcon;
        public uint UnLockCondition;
    }
}
