/*
 * Shows one discount bag in a window, with the price from the store row that sells it, and runs
 * its purchase. ShowDiscountBagById picks one of three concrete windows and calls ShowBag. ShowBag
 * opens the window if needed, resets it, stores the bag and store row, then binds them into the
 * price label and purchase button. Update hides the page once the bag is overdue. A purchase goes
 * from the button through a prompt box to a gold, diamond, billing or special-coin payment, and
 * PurchaseSuccess grants the items, records the purchase and closes the page.
 */
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    // Discount-bag page base: shows one DiscountBag with its price (the GoldDiamondStore row selling it) and buys it
    public abstract class BaseWndDiscountBag<T> : Window<T> where T : WindowBase, new()
    {
        /// <summary>
        /// The bag being shown; it stays null until ShowBag runs, which keeps Update from checking
        /// expiry before then.
        /// </summary>
        protected DiscountBag mDiscountBag;
        /// <summary>
        /// The store row whose DiscountBagId equals the bag's ID, or null when no row sells it;
        /// null leaves the price empty and the purchase button disabled.
        /// </summary>
        private GoldDiamondStore mGoods;
        private UILabel mLabelPrice;
        private UIButton mButtonPurchase;

        /// <summary>
        /// Optional hooks around the purchase prompt: the first runs just before it opens, the
        /// second each time the prompt is closed through the callbacks given to it.
        /// </summary>
        public Action OnShowWndPromtBox;
        public Action OnHideWndPromtBox;

        // opens the page that fits the bag: luck-draw bag, a single weapon/role, or a set of items
        public static void ShowDiscountBagById(uint id)
        {
            // An unknown ID yields null from the table, and the method then does nothing.
            DiscountBag bag = DataContainer<uint, DiscountBag>.Instance[id];
            if (bag == null)
            {
                return;
            }
            GoldDiamondStore goods = null;
            // The loop has no break, so if several store rows name this bag, the one enumerated
            // last is used.
            foreach (GoldDiamondStore g in DataContainer<uint, GoldDiamondStore>.Instance.Items.Values)
            {
                if (g.DiscountBagId == id)
                {
                    goods = g;
                }
            }
            // Only a bag with exactly one item looks that item up; with zero or two or more items
            // first stays null, and the bag goes to the normal-items page unless it is type 3.
            ITEM_MAP first = bag.ItemList.Count == 1 ? DataContainer<string, ITEM_MAP>.Instance[bag.ItemList[0].DropID] : null;
            // Type 3 is tested first, so a luck-draw bag gets its own page even when it holds one
            // weapon or role item; a type-1 bag whose single item has TypeValue 3 goes to
            // WndDiscountBag_WeaponRole.
            if (bag.DiscountBagType == 3u)
            {
                Window<WndDiscountBag_LuckdrawBag>.Instance.ShowBag(bag, goods);
            }
            else if (first != null && (first.TypeValue == 0u || first.TypeValue == 3u))
            {
                Window<WndDiscountBag_WeaponRole>.Instance.ShowBag(bag, goods);
            }
            else
            {
                Window<WndDiscountBag_NormalItems>.Instance.ShowBag(bag, goods);
            }
        }

        public void ShowBag(DiscountBag bag, GoldDiamondStore goods)
        {
            // Reset and DataBinding use the controls that RegisterControl looks up in OnOpen, so a
            // window with no object is opened first.
            if (mWndObject == null)
            {
                Open(false);
            }
            // Clears the previous bag's price before the new bag and store row replace the old
            // ones.
            Reset();
            mDiscountBag = bag;
            mGoods = goods;
            Singleton<GameDataManager>.Instance.SetDiscountBagNotIsNewUnLock(bag.ID);
            DataBinding();
            Show();
        }

        protected override bool OnOpen()
        {
            RegisterControl();
            return base.OnOpen();
        }

        protected override bool OnHide()
        {
            Reset();
            return base.OnHide();
        }

        protected virtual void RegisterControl()
        {
            mLabelPrice = Label("Label_Price");
            mButtonPurchase = UButton("Button_Purchase");
            // Looked up without keeping a reference; its clicks are handled by name in OnClicked.
            UButton("Button_Close");
        }

        protected virtual void Reset()
        {
            mLabelPrice.text = string.Empty;
        }

        protected virtual void DataBinding()
        {
            // The label shows only the store row's Cost number; the currency comes from
            // PurchaseType, which is used only at payment.
            mLabelPrice.text = mGoods == null ? string.Empty : mGoods.Cost.ToString();
            mButtonPurchase.isEnabled = mGoods != null && Singleton<GameDataManager>.Instance.CheckCanPurchaseDiscountBag(mDiscountBag.ID);
        }

        public virtual void Update(float fTick)
        {
            // Hides the page once GameDataManager reports the bag overdue; before ShowBag the null
            // bag skips the check.
            if (Exist && IsVisible && mDiscountBag != null && Singleton<GameDataManager>.Instance.DiscountBagIsOverdue(mDiscountBag.ID))
            {
                Hide();
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Close":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Hide();
                    break;
                case "Button_Purchase":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                    ConfirmPurchase();
                    break;
            }
        }

        private void ConfirmPurchase()
        {
            // Repeats the test that set the button's state in DataBinding, this time at click
            // time.
            if (mGoods == null || !Singleton<GameDataManager>.Instance.CheckCanPurchaseDiscountBag(mDiscountBag.ID))
            {
                return;
            }
            if (OnShowWndPromtBox != null)
            {
                OnShowWndPromtBox();
            }
            // Both closing paths hide the prompt and fire OnHideWndPromtBox; ok closes first and
            // only then pays.
            Action close = () =>
            {
                Window<WndPromptBox>.Instance.Hide();
                if (OnHideWndPromtBox != null)
                {
                    OnHideWndPromtBox();
                }
            };
            Action ok = () =>
            {
                close();
                Purchase();
            };
            // The message is the localized store row name followed by its cost, so a row with Cost
            // 60 reads "<name> x60".
            Window<WndPromptBox>.Instance.SettingPanel(string.Empty, string.Format("{0} x{1}", Localization.Get(mGoods.Name), mGoods.Cost), ok, close, close, Localization.Get("1250024"), Localization.Get("1250025"));
            Window<WndPromptBox>.Instance.Show();
        }

        private void Purchase()
        {
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            // Cost is cast to uint for gold and diamond and back to int for special coins.
            uint cost = (uint)mGoods.Cost;
            switch ((EStroePurchaseType)mGoods.PurchaseType)
            {
                case EStroePurchaseType.Gold:
                    gdm.CostGold(cost, PurchaseSuccess, null, null);
                    break;
                case EStroePurchaseType.Diamond:
                    gdm.CostDiamond(cost, PurchaseSuccess, null, null, null);
                    break;
                case EStroePurchaseType.Money:
                    // The callback is set before Billing starts; CmBillingManager clears it on the
                    // first result and runs it only when payment succeeded.
                    CmBillingManager.billingSucceed = PurchaseSuccess;
                    CmBillingManager.Billing(mGoods.SDKnum, false);
                    break;
                case EStroePurchaseType.Special:
                    // Special coins pay at once, and the purchase is granted only when
                    // CostSpecialCoin returns true; a PurchaseType outside these four cases
                    // neither pays nor grants.
                    if (gdm.CostSpecialCoin((int)cost))
                    {
                        PurchaseSuccess();
                    }
                    break;
            }
        }

        private void PurchaseSuccess()
        {
            GameDataManager gdm = Singleton<GameDataManager>.Instance;
            List<DropMsg> gain = new List<DropMsg>();
            // A type-3 bag draws LuckdrawBagRewardCount times from its item list, so a count of 3
            // calls GetDropItems three times and grants all three draws; other bags grant every
            // listed item once.
            if (mDiscountBag.DiscountBagType == 3u)
            {
                for (int i = 0; i < mDiscountBag.LuckdrawBagRewardCount; i++)
                {
                    gain.AddRange(Helper.GetDropItems(mDiscountBag.ItemList));
                }
            }
            else
            {
                gain.AddRange(mDiscountBag.ItemList);
            }
            List<string> ids = new List<string>();
            List<int> nums = new List<int>();
            foreach (DropMsg d in gain)
            {
                // Each gained entry goes to the inventory and to the parallel id and count lists
                // that WndGetGoods is given.
                gdm.AddItemMap(d.DropID, d.Number);
                ids.Add(d.DropID);
                nums.Add((int)d.Number);
            }
            Window<WndGetGoods>.Instance.Push(ids, nums, false);
            // Marks the bag bought and refreshes the bag states after the items are granted.
            gdm.PurchaseDiscountBag(mDiscountBag.ID);
            gdm.RefreshDiscountBagState();
            // Adds the store row's VipScore; the menu plays its level-up only when the menu exists
            // and the score caused a level-up.
            if (gdm.AddVipScoreAndLevelUpSuccess((int)mGoods.VipScore) && WndMenu.Exist)
            {
                WndMenu.Instance.PlayerVipLevelUp();
            }
            Hide();
            // Only a visible store page is refreshed, so that it reflects the bought bag.
            if (Window<WndDiamondGoldStore>.Exist && Window<WndDiamondGoldStore>.Instance.IsVisible)
            {
                Window<WndDiamondGoldStore>.Instance.RefreshDiamondGoldStore();
            }
        }
    }
}
