/*
 * Store entry for a discount bag. It adds the VIP score label to the base bindings and shows a dot
 * while the linked bag is marked as newly unlocked. A purchase click opens the bag window instead
 * of charging the player. The unlock state is kept in mIsNewLock so the click can hide the dot
 * without rereading the table.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
    using System;
    using UnityEngine;

    public class ItemDiamondGoldStore_DiscountBag : BaseItemDiamondGoldStore
    {
        private string mFormatPurchaseRewardVipScore = "1340006";
        private UILabel mLabelGoodsRewardVipScore;
        private UISprite mSpritePoint;
        private bool mIsNewLock;

        public ItemDiamondGoldStore_DiscountBag(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename = null) : base(data, owner, parent, rename)
        {

        }

        protected override void DataBinding()
        {
            base.DataBinding();
            this.mLabelGoodsRewardVipScore.text = data.VipScore.Equals(0u) ? string.Empty : string.Format(Localization.Get(this.mFormatPurchaseRewardVipScore).Replace("$", "{0}"), this.data.VipScore);
        }

        protected override void DynamicDataBinding()
        {
            // The unlock table is read by DiscountBagId with no zero check. A value of 1 shows the
            // dot.
            this.mIsNewLock = Singleton<GameDataManager>.Instance.DiscountBagIsNewUnLock[this.data.DiscountBagId].Equals(1);
            this.mSpritePoint.gameObject.SetActive(this.mIsNewLock);
        }

        protected override void OnPurchaseGoodsClick()
        {
            // With a bag ID of 0 the click does nothing.
            bool isdiscountbagType =  !this.data.DiscountBagId.Equals(0u);
            if (isdiscountbagType)
            {
                // The dot is hidden locally before the bag window opens.
                if (this.mIsNewLock)
                {
                    this.mIsNewLock = false;
                    this.mSpritePoint.gameObject.SetActive(false);
                }
                BaseWndDiscountBag<WndDiscountBag_NormalItems>.ShowDiscountBagById(data.DiscountBagId);
            }
        }

        protected override void RegisterControl()
        {
            base.RegisterControl();
            this.mLabelGoodsRewardVipScore = Label("Label_GoodsRewardVipScore");
            this.mSpritePoint = this.mSpritePoint = Sprite("Sprite_Point");
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDiamondGoldStore_DiscountBag";
            }
        }
    }
}
