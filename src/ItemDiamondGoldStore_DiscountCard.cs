/*
 * Store entry for a discount card. Besides the base bindings and the VIP score label, it shows the
 * whole days left on an active card. It hides the purchase button until the card expires. A click
 * goes straight to ClickPurchaseGoods.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
    using System;
    using UnityEngine;

    public class ItemDiamondGoldStore_DiscountCard : BaseItemDiamondGoldStore
    {
        private string mFormatGoodsDisocuntCardOverdue = "1340010";
        private string mFormatPurchaseRewardVipScore = "1340006";
        private UILabel mLabelGoodsDisocuntCardOverdue;
        private UILabel mLabelGoodsRewardVipScore;

        public ItemDiamondGoldStore_DiscountCard(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename = null) : base(data, owner, parent, rename)
        {
        }

        protected override void DataBinding()
        {
            base.DataBinding();
            this.mLabelGoodsRewardVipScore.text = data.VipScore.Equals(0u) ? string.Empty : string.Format(Localization.Get(this.mFormatPurchaseRewardVipScore).Replace("$", "{0}"), this.data.VipScore);
        }

        protected override void DynamicDataBinding()
        {
            // The expiry date is looked up by the record ID and compared with the game clock, not
            // the system clock.
            DateTime discountCardOverdueDate = Singleton<GameDataManager>.Instance.GetDiscountCardOverdueDate(this.data.ID);
            this.mLabelGoodsDisocuntCardOverdue.text = string.Empty;
            if (discountCardOverdueDate > GameTimeManager.Instance.Now)
            {
                // Remaining whole days, truncated. 3 days and 5 hours shows 3.
                this.mLabelGoodsDisocuntCardOverdue.text = string.Format(Localization.Get(mFormatGoodsDisocuntCardOverdue), (int)(discountCardOverdueDate - GameTimeManager.Instance.Now).TotalDays);
            }
            // The button is shown only once the expiry date is at or before now, so an active card
            // cannot be bought again from here.
            mButtonPurchase.gameObject.SetActive(!(discountCardOverdueDate > GameTimeManager.Instance.Now));
        }

        protected override void OnPurchaseGoodsClick()
        {
            this.ClickPurchaseGoods();
        }

        protected override void RegisterControl()
        {
            base.RegisterControl();
            this.mLabelGoodsDisocuntCardOverdue = Label("Label_DiscountCardOverdue");
            this.mLabelGoodsRewardVipScore = Label("Label_GoodsRewardVipScore");
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDiamondGoldStore_DiscountCard";
            }
        }
    }
}
