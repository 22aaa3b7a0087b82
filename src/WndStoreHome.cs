/*
 * Acts as the store's home screen. Opening it reloads the discount-card reward stack, opens the
 * embedded WndDiamondGoldStore and shows or hides the Christmas shop entry. Each tab button
 * switches the goods type the embedded store shows. Update grants at most one pending
 * discount-card reward per call and passes the tick on to the embedded store and any discount-bag
 * windows. Closing also closes the embedded store and any discount-bag windows that exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndStoreHome : Window<WndStoreHome>
    {
        /// <summary>
        /// Pending discount-card rewards, filled by RefreshDiscountCardReward; Update takes them
        /// from the top.
        /// </summary>
        private Stack<BeldeVia.Deploy.GoldDiamondStore> mDiscountcardRewardStack;

        private UISprite mSpriteDiscountBagPoint;
        private UIScrollView mScrollView_ItemList;

        #region GUI
        public override string PrefabName
        {
            get
            {
                return "WndStoreHome";
            }
        }

        protected override void OnClicked(GameObject go)
        {
            string name = go.name;
            switch (name)
            {
                case "Button_Return":
                    ClickReturn();
                    break;
                case "Sprite_Sale":
                    ClickSale();
                    break;
                case "Sprite_Gold":
                    ClickGold();
                    break;
                case "Sprite_Diamond":
                    ClickDiamond();
                    break;
                case "Sprite_Christmas":
                    ClickChristmas();
                    break;
                case "Sprite_VipDiscount":
                    ClickVipDiscount();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The four tab handlers play the same button sound and only change the goods type of the
        /// embedded store; this window stays open.
        /// </summary>
        private void ClickChristmas()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Special);
        }

        private void ClickVipDiscount()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // Hides this store before opening WndVip.
            Hide();
            Window<WndVip>.Instance.Open(true);
        }

        private void ClickDiamond()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Diamond);
        }

        private void ClickGold()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
        }

        private void ClickSale()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Discount);
        }

        private void ClickReturn()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
            Hide();
        }

        protected override bool OnClose()
        {
            // The embedded store is closed in every case. Each discount-bag window is closed only
            // if it exists.
            Window<WndDiamondGoldStore>.Instance.Close();

            if (Window<WndDiscountBag_NormalItems>.Exist)
            {
                Window<WndDiscountBag_NormalItems>.Instance.Close();
            }

            if (Window<WndDiscountBag_WeaponRole>.Exist)
            {
                Window<WndDiscountBag_WeaponRole>.Instance.Close();
            }

            if (Window<WndDiscountBag_LuckdrawBag>.Exist)
            {
                Window<WndDiscountBag_LuckdrawBag>.Instance.Close();
            }

            return base.OnClose();
        }

        protected override bool OnOpen()
        {
            mSpriteDiscountBagPoint = Sprite("Sprite_DiscountBagPoint");
            mScrollView_ItemList = ScrollView("ScrollView_ItemList");

            RefreshDiscountCardReward();

            Window<WndDiamondGoldStore>.Instance.Open(false);

            Transform christmasshop = Helper.Find(mWndObject.transform, "ShopItem_Christmas", false);
            // The Christmas item is active only while CheckSpecialStoreIsOverdue returns false. If
            // the item is not found, this step is skipped.
            if (christmasshop != null)
            {
                christmasshop.gameObject.SetActive(!Singleton<GameDataManager>.Instance.CheckSpecialStoreIsOverdue());
            }

            return base.OnOpen();
        }

        protected override bool OnHide()
        {
            // Returns true without calling base.OnHide.
            return true;
        }

        #endregion


        #region Logic

        public void Update(float fTick)
        {
            // Rewards wait while WndSign is visible or any WndGetGoods panel is visible, so reward
            // popups appear one at a time.
            if (!Window<WndSign>.Exist || !Window<WndSign>.Instance.IsVisible)
            {
                // 月卡奖励领取
                if (!Window<WndGetGoods>.Instance.HavePanelIsVisible()
                    && mDiscountcardRewardStack != null && mDiscountcardRewardStack.Count > 0)
                {
                    // The top entry is popped only after GetRewardSuccessByDiscountCardId returns
                    // true for it. Otherwise it stays on the stack and is tried again on the next
                    // call.
                    if (Singleton<GameDataManager>.Instance.GetRewardSuccessByDiscountCardId(mDiscountcardRewardStack.Peek().ID))
                    {
                        BeldeVia.Deploy.GoldDiamondStore tmpStore = mDiscountcardRewardStack.Pop();

                        // DiscountCardRewardType 0 pays item "1"; any other value pays item "2".
                        string itemid = tmpStore.DiscountCardRewardType.Equals(0u) ? "1" : "2";
                        uint itemamount = tmpStore.DiscountCardRewardCount;
                        BeldeVia.Singleton<GameDataManager>.Instance.AddItemMap(itemid, itemamount);

                        Window<WndGetGoods>.Instance.Push(tmpStore, false);
                    }
                }
            }

            // 钻石金币商店
            if (Window<WndDiamondGoldStore>.Exist && Window<WndDiamondGoldStore>.Instance.IsVisible)
            {
                Window<WndDiamondGoldStore>.Instance.Update(fTick);
            }



            // Discount-bag windows get the tick whenever they exist, visible or not, unlike the
            // embedded store above.
            if (Window<WndDiscountBag_NormalItems>.Exist)
            {
                Window<WndDiscountBag_NormalItems>.Instance.Update(fTick);
            }

            if (Window<WndDiscountBag_WeaponRole>.Exist)
            {
                Window<WndDiscountBag_WeaponRole>.Instance.Update(fTick);
            }

            if (Window<WndDiscountBag_LuckdrawBag>.Exist)
            {
                Window<WndDiscountBag_LuckdrawBag>.Instance.Update(fTick);
            }
        }

        public void RefreshDiscountCardReward()
        {
            // Replaces the whole stack with the one GameDataManager returns, then broadcasts the
            // month-card state.
            mDiscountcardRewardStack = Singleton<GameDataManager>.Instance.GetRewardStackByDiscountCard();

            GetCurMonthCardState();
        }

        public void ShowDiscountBagPoint()
        {
            // The sprite's visibility is read from the static flag each time this is called.
            mSpriteDiscountBagPoint.gameObject.SetActive(WndDiamondGoldStore.HaveNewUnLockDiscountBag);
        }

        private void GetCurMonthCardState()
        {
            bool enable = false;
            // Show is true if any GoldDiamondStore entry with IsDiscountCard 1 has an overdue date
            // later than GameTimeManager's Now. The scan stops at the first such card, and
            // EnableMonthCard is sent either way.
            foreach (var item in BeldeVia.DataContainer<uint, BeldeVia.Deploy.GoldDiamondStore>.Instance.Items)
            {
                BeldeVia.Deploy.GoldDiamondStore goldDiamondStore = item.Value;
                if (goldDiamondStore.IsDiscountCard.Equals(1u))
                {
                    DateTime dateTime = BeldeVia.Singleton<BeldeVia.GameDataManager>.Instance.GetDiscountCardOverdueDate(goldDiamondStore.ID);
                    if (dateTime > BeldeVia.GameTimeManager.Instance.Now)
                    {
                        enable = true;
                        break;
                    }
                }
            }
            BeldeVia.Message msg = new BeldeVia.Message("EnableMonthCard");
            msg.AddArg("Show", enable);
            BeldeVia.Singleton<BeldeVia.MsgManager>.Instance.SendMessage(msg);
        }

        protected override bool OnShow()
        {
            // The item list scrolls back to its start each time the window is shown.
            mScrollView_ItemList.ResetPosition();
            return base.OnShow();
        }

        #endregion
    }
}
