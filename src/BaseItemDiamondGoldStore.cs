/*
 * Binds one store row to its widgets and carries out its purchase. The constructor finds the
 * widgets, fills the name, price, description and icon, then reloads the VIP info and binds again,
 * and subclasses can override each step. A click on Button_PurchaseGoods pays in gold, diamonds,
 * money through billing, or special coins. Each way of paying hands PurchaseSuccess over as its
 * success callback, or calls it after a special-coin charge succeeds. It grants the goods, records
 * a discount card, adds VIP score, then shows a VIP level-up or refreshes the open store.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    // A goods row of WndDiamondGoldStore (GoldDiamondStore row): name, price, icon and the purchase
    public abstract class BaseItemDiamondGoldStore : WindowItem
    {
        /// <summary>
        /// The row shown. It is set in the constructor before binding, which reads it.
        /// </summary>
        protected GoldDiamondStore data;
        /// <summary>
        /// The VIP info that RefreshDynamicData reads, for subclasses' dynamic binding.
        /// </summary>
        protected VipConfig mVipData;
        protected UIButton mButtonPurchase;
        private UILocalize mLabelGoodsName;
        private UILocalize mLabelGoodsDesc;
        private UILabel mLabelGoodsPrice;
        private UISprite mSpriteGoodsIcon;

        public GoldDiamondStore Data { get { return data; } }

        public BaseItemDiamondGoldStore(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename = null) : base(owner, parent, rename)
        {
            this.data = data;
            // Controls must be found before DataBinding writes to them. RefreshDynamicData then
            // binds the static data a second time.
            RegisterControl();
            DataBinding();
            RefreshDynamicData();
        }

        protected virtual void RegisterControl()
        {
            // The name and description labels are localized, so ReSetKey takes the text key from
            // the row, not display text.
            mLabelGoodsName = Label("Label_GoodsName").GetComponent<UILocalize>();
            mLabelGoodsPrice = Label("Label_GoodsPrice");
            mLabelGoodsDesc = Label("Label_GoodsDesc").GetComponent<UILocalize>();
            mSpriteGoodsIcon = Sprite("Sprite_GoodsIcon");
            mButtonPurchase = UButton("Button_PurchaseGoods");
        }

        protected virtual void DataBinding()
        {
            mLabelGoodsName.ReSetKey(data.Name);
            // The price is the cost followed by the localized currency word with no space, so cost
            // 500 in gold gives 500 and then the gold word. Unknown purchase types show just the
            // number.
            mLabelGoodsPrice.text = string.Format("{0}{1}", data.Cost, GetCostType(data.PurchaseType));
            mLabelGoodsDesc.ReSetKey(data.Desc);
            mSpriteGoodsIcon.spriteName = data.GoodsIcon;
            // Resizes the icon to the new sprite's own pixel size.
            mSpriteGoodsIcon.MakePixelPerfect();
        }

        protected virtual void DynamicDataBinding()
        {
        }

        protected virtual void OnPurchaseGoodsClick()
        {
            ClickPurchaseGoods();
        }

        public virtual void Update(float fTick)
        {
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_PurchaseGoods")
            {
                OnPurchaseGoodsClick();
            }
        }

        public void EnableThis(bool enable = true)
        {
            // Calls SetActive only when the state actually changes.
            if (WndObject.activeSelf != enable)
            {
                WndObject.SetActive(enable);
            }
        }

        public void RefreshDynamicData()
        {
            // The VIP info is read again on each refresh, so bindings see VIP changes made since
            // the last one.
            mVipData = Singleton<GameDataManager>.Instance.VipInfo;
            DynamicDataBinding();
            // Dynamic binding runs before static binding on each refresh.
            DataBinding();
        }

        /// <summary>
        /// Maps a purchase type to its localized currency word. Types not listed give an empty
        /// string.
        /// </summary>
        private static string GetCostType(uint type)
        {
            switch ((EStroePurchaseType)type)
            {
                case EStroePurchaseType.Gold:
                    return Localization.Get("1320001");
                case EStroePurchaseType.Diamond:
                    return Localization.Get("1320002");
                case EStroePurchaseType.Money:
                    return Localization.Get("1340011");
                case EStroePurchaseType.Special:
                    return Localization.Get("1000068");
            }
            return string.Empty;
        }

        protected void ClickPurchaseGoods()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioManager.AUDIO_TYPE.AUDIOUI);
            // The cost is cast to uint here, and to int again for special coins.
            uint cost = (uint)data.Cost;
            switch ((EStroePurchaseType)data.PurchaseType)
            {
                case EStroePurchaseType.Gold:
                    Singleton<GameDataManager>.Instance.CostGold(cost, PurchaseSuccess, null, null);
                    break;
                case EStroePurchaseType.Diamond:
                    Singleton<GameDataManager>.Instance.CostDiamond(cost, PurchaseSuccess, null, null, null);
                    break;
                case EStroePurchaseType.Money:
                    // The billing success hook is a static field, so the last row to start a money
                    // purchase is the one whose PurchaseSuccess it holds.
                    CmBillingManager.billingSucceed = PurchaseSuccess;
                    CmBillingManager.Billing(data.SDKnum, false);
                    break;
                case EStroePurchaseType.Special:
                    // Special coins are charged at once. On failure a prompt box opens, and both
                    // of its buttons only hide it.
                    if (Singleton<GameDataManager>.Instance.CostSpecialCoin((int)cost))
                    {
                        PurchaseSuccess();
                    }
                    else
                    {
                        Action action = () => Window<WndPromptBox>.Instance.Hide();
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000069"), action, action, Localization.Get("1250024"));
                        Window<WndPromptBox>.Instance.Show();
                    }
                    break;
            }
        }

        private void PurchaseSuccess()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", AudioManager.AUDIO_TYPE.AUDIOUI);
            PurchaseGeneralGoodsSuccess();
            // Rows whose IsDiscountCard is 1 also start a discount card for
            // DiscountCardDurationTime and refresh its reward on the store home.
            if (data.IsDiscountCard.Equals(1u))
            {
                Singleton<GameDataManager>.Instance.PurchaseDiscountCard(data.ID, (int)data.DiscountCardDurationTime);
                Window<WndStoreHome>.Instance.RefreshDiscountCardReward();
            }
            // A VIP level-up shows its notice and skips the refresh. Otherwise the gold and
            // diamond store is refreshed only while both store windows exist and it is visible.
            if (Singleton<GameDataManager>.Instance.AddVipScoreAndLevelUpSuccess((int)data.VipScore))
            {
                WndMenu.Instance.PlayerVipLevelUp();
            }
            else if (Window<WndStoreHome>.Exist && Window<WndDiamondGoldStore>.Exist && Window<WndDiamondGoldStore>.Instance.IsVisible)
            {
                Window<WndDiamondGoldStore>.Instance.RefreshDiamondGoldStore();
            }
        }

        // gold/diamonds (plus the VIP bonus) and the row's items, then the reward pop-up
        private void PurchaseGeneralGoodsSuccess()
        {
            List<string> ids = new List<string>();
            List<int> nums = new List<int>();
            // Fixed plus extra amount. The currency is granted only when the return type is gold
            // or diamonds and the sum is above zero.
            uint num = data.FixedNum + data.ExtraNum;
            EStroePurchaseType ret = (EStroePurchaseType)data.PurchaseSuccessRetType;
            if (num > 0 && (ret == EStroePurchaseType.Gold || ret == EStroePurchaseType.Diamond))
            {
                // The VIP bonus applies to the whole sum, so 100 fixed plus 20 extra with a 10%
                // bonus gives 132.
                num = AddVipRewardToTotal(num, ret);
                if (ret == EStroePurchaseType.Gold)
                {
                    Singleton<GameDataManager>.Instance.AddGold(num);
                }
                else
                {
                    Singleton<GameDataManager>.Instance.AddDiamond(num);
                }
                // Currency goes into the reward list under id "1" for gold or "2" for diamonds.
                ids.Add(ret == EStroePurchaseType.Gold ? "1" : "2");
                nums.Add((int)num);
            }
            for (int i = 0; i < data.ItemIdList.Count && i < data.ItemNumList.Count; i++)
            {
                string id = data.ItemIdList[i];
                // A repeated item id, including one matching the currency id, adds to the existing
                // entry's count. Only pairs up to the shorter of the two lists are granted.
                int index = ids.IndexOf(id);
                if (index >= 0)
                {
                    nums[index] += (int)data.ItemNumList[i];
                }
                else
                {
                    ids.Add(id);
                    nums.Add((int)data.ItemNumList[i]);
                }
                // Each pair is added to the bag on its own, even when its display entry was
                // merged.
                Singleton<GameDataManager>.Instance.AddItemMap(id, data.ItemNumList[i]);
            }
            if (ids.Count > 0)
            {
                // The pop-up opens only when something was granted.
                Window<WndGetGoods>.Instance.Push(ids, nums, false);
            }
        }

        private uint AddVipRewardToTotal(uint amount, EStroePurchaseType retType)
        {
            VipConfig_Privilege add = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(
                retType == EStroePurchaseType.Gold ? EVipPrivilegeType.AddBuyGold : EVipPrivilegeType.AddBuyDiamond);
            // With no privilege of that type, the amount stays unchanged.
            if (add == null)
            {
                return amount;
            }
            if ((EVipRewardType)add.AddType == EVipRewardType.Num)
            {
                // Num adds AddAmount as a flat amount. Any other type treats it as a percent and
                // drops the fraction: 150 with 10 gives 165, and 155 with 10 gives 170.
                return amount + add.AddAmount;
            }
            return amount + (uint)(amount * (add.AddAmount / 100f));
        }
    }
}
