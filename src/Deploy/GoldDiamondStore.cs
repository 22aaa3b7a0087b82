/*
 * Holds one store entry as public fields with no behavior. Cost is a float while the other amounts
 * are uint, and Sort is an int, so it may be negative. ItemIdList and ItemNumList are separate
 * lists whose lengths nothing here ties together.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class GoldDiamondStore
    {
        public float Cost;
        public string Desc;
        public uint DiscountBagId;
        public uint DiscountCardDurationTime;
        public uint DiscountCardRewardCount;
        public uint DiscountCardRewardType;
        public uint ExtraNum;
        public uint FixedNum;
        public string GoodsIcon;
        public string LuckDrawDiscountBg;
        public uint GoodsType;
        public uint ID;
        public uint IsDiscountCard;
        public List<string> ItemIdList;
        public List<uint> ItemNumList;
        public string Name;
        public uint PurchaseSuccessRetType;
        public uint PurchaseType;
        public string SDKnum;
        public int Sort;
        public uint VipScore;
    }
}
