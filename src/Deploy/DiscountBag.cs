/*
 * Holds one discount bag row as public fields with no behavior; its list fields have no
 * initializers, so each stays null until assigned.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class DiscountBag
    {
        /// <summary>
        /// A double, unlike the uint and int counts beside it.
        /// </summary>
        public double ContinuousDays;
        /// <summary>
        /// Kept as text; nothing here parses it into a time.
        /// </summary>
        public string DiscountBagStartTime;
        public uint DiscountBagType;
        public int DiscountBagUnlockLevelId;
        public uint ID;
        public List<DropMsg> ItemList;
        public List<DropMsg> LuckdrawBagShowList;
        public List<string> LuckdrawBagUniqueList;
        public uint LuckdrawBagRewardCount;
        public int PurchaseType;
        public int RepeatPurchase;
    }
}
