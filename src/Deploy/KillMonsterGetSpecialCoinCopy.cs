/*
 * Same fields as DiamondCopy, with KillAMonsterGetSpecialCoinQuantity in place of
 * KillAMonsterGetDiamondQuantity; no behavior.
 */
namespace BeldeVia.Deploy
{
    public class KillMonsterGetSpecialCoinCopy
    {
        public string BgImage;
        public string DiamondImage;
        public uint ID;
        public uint KillAMonsterGetSpecialCoinQuantity;
        public uint LevelId;
        public uint StartConsumingQuantity;
        public uint StartConsumingType;
        public string Title;
        public uint UnLockCondition;
    }
}
