/*
 * Plain row class of daily-copy settings with no behavior. Its uint ID field can carry the "ID"
 * value by which DataContainer keys rows, and CostList and RestrictedWeaponType each hold a list
 * of uint values per row.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class DailyCopy
    {
        public string Background;
        public string BgImage;
        public uint ChallengeTimes;
        public List<uint> CostList;
        public string DropIcon;
        public uint ID;
        public uint MaxPurchaseTimes;
        public uint PaymentType;
        public string PendantContainer;
        public uint PurchaseTimes;
        public string ResetCopyTime;
        public List<uint> RestrictedWeaponType;
        public uint StartConsumingQuantity;
        public uint StartConsumingType;
        public string TaskDesc;
        public string TaskTitle;
        public uint TaskType;
        public uint UnLockCondition;
    }
}
