/*
 * Holds one copy's settings as public fields with no behavior; they match
 * KillMonsterGetSpecialCoinCopy one for one except the per-kill quantity field's name.
 */
namespace BeldeVia.Deploy
{
    public class DiamondCopy
    {
        public string BgImage;
        public string DiamondImage;
        public uint ID;
        public uint KillAMonsterGetDiamondQuantity;
        public uint LevelId;
        public uint StartConsumingQuantity;
        public uint StartConsumingType;
        public string Title;
        public uint UnLockCondition;
    }
}
