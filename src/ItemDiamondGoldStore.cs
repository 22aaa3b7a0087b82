/*
 * Builds one gold and diamond store entry and runs its purchase flow. The constructor looks up the
 * UI controls, fills the fixed fields from the GoldDiamondStore record, then fills the
 * state-dependent parts: the VIP bonus badge, the discount card countdown and the new-unlock dot.
 * A click on the purchase button either opens the linked discount bag or charges the player in
 * gold, diamonds, real money through billing, or special coins. Each of these payment paths ends
 * in PurchaseSuccess, which grants currency and items, records discount cards and adds VIP score.
 * Every binding writes through the cached controls, so RegisterControl must run before DataBinding
 * and RefreshDynamicData.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ItemDiamondGoldStore : WindowItem
    {
        /// <summary>
        /// Store record for this entry. Every binding and purchase step reads it, and the Data
        /// property exposes it.
        /// </summary>
        private GoldDiamondStore data;
        /// <summary>
        /// Localization key of the format text for the discount card countdown, filled with the
        /// number of whole days left.
        /// </summary>
        private string mFormatGoodsDisocuntCardOverdue = "1340010";
        /// <summary>
        /// Localization key of the VIP score template. Its "$" placeholder is rewritten to "{0}"
        /// before formatting.
        /// </summary>
        private string mFormatPurchaseRewardVipScore = "1340006";
        private UILabel mLabelGoodsDisocuntCardOverdue;
        private UILabel mLabelGoodsDiscount;
        private UILabel mLabelGoodsPrice;
        private UILabel mLabelGoodsRewardVipScore;
        private UILocalize mLabelGoodsDesc;
        private UILocalize mLabelGoodsName;
        private UILabel mLabelGoodsVipReward;
        private UILabel mLabelGoodsVipLevel;
        private UIButton mButtonPurchase;
        /// <summary>
        /// Cached new-unlock flag for the linked discount bag. Clicking clears it so the dot hides
        /// at once, without waiting for a refresh.
        /// </summary>
        private bool mIsNewLock;
        private UISprite mSpriteGoodsIcon;
        private UISprite mSpritePoint;
        private UISprite mSpriteSaleBlock;
        /// <summary>
        /// Snapshot of the player's VIP info taken in RefreshDynamicData. It is null until that
        /// runs, and DynamicDataBinding reads its ID and Name.
        /// </summary>
        private VipConfig mVipData;

        public ItemDiamondGoldStore(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename) : base(owner, parent, rename)
        {
            // The order matters: the record is stored, then the controls are looked up, then the
            // fixed texts are bound. RefreshDynamicData follows because it needs both the controls
            // and the record.
            this.data = data;
            this.RegisterControl();
            this.DataBinding();
            this.RefreshDynamicData();
        }

        private void DataBinding()
        {
            // Name and description are localization keys, so they are set as keys on UILocalize
            // rather than written as text.
            this.mLabelGoodsName.ReSetKey(this.data.Name);
            // Cost followed by the localized currency suffix. For example, a cost of 100 with the
            // Gold type gives "100" plus the text of the gold key. An unknown type appends
            // nothing.
            this.mLabelGoodsPrice.text = string.Format("{0}{1}", this.data.Cost.ToString(), this.GetCostType(this.data.PurchaseType));
            // A score of 0 leaves the label empty. Otherwise a template such as "+$" becomes
            // "+{0}" and prints "+30" for a score of 30.
            this.mLabelGoodsRewardVipScore.text = this.data.VipScore.Equals(0u) ? string.Empty : string.Format(Localization.Get(this.mFormatPurchaseRewardVipScore).Replace("$", "{0}"), this.data.VipScore);
            this.mLabelGoodsDesc.ReSetKey(this.data.Desc);
            this.mSpriteGoodsIcon.spriteName = this.data.GoodsIcon;
            // The sprite is resized to the pixel size of the newly assigned sprite.
            this.mSpriteGoodsIcon.MakePixelPerfect();
        }

        private void RegisterControl()
        {
            // The name and description labels are used through the UILocalize component on the
            // same object, so they can take keys.
            this.mLabelGoodsName = this.Label("Label_GoodsName").GetComponent<UILocalize>();
            this.mLabelGoodsPrice = this.Label("Label_GoodsPrice");
            this.mLabelGoodsRewardVipScore = this.Label("Label_GoodsRewardVipScore");
            this.mLabelGoodsDesc = this.Label("Label_GoodsDesc").GetComponent<UILocalize>();
            this.mLabelGoodsDiscount = this.Label("Label_GoodsDiscount");
            this.mSpriteGoodsIcon = this.Sprite("Sprite_GoodsIcon");
            this.mSpriteSaleBlock = this.Sprite("Sprite_SaleBlock");
            this.mLabelGoodsVipLevel = this.Label("Label_Viplevel");
            this.mLabelGoodsVipReward = this.Label("Label_VipReward");
            this.mLabelGoodsDisocuntCardOverdue = this.Label("Label_DiscountCardOverdue");
            this.mSpritePoint = this.mSpritePoint = this.Sprite("Sprite_Point");
            this.mButtonPurchase = this.UButton("Button_PurchaseGoods");
        }

        private void DynamicDataBinding()
        {
            // Total currency the entry grants. Here it only decides whether the VIP bonus badge
            // can apply; 0 means no badge.
            uint totalNum = this.data.FixedNum + this.data.ExtraNum;
            // The label is cleared first, so entries that are not cards, and cards that have
            // expired, show no countdown.
            this.mLabelGoodsDisocuntCardOverdue.text = string.Empty;
            if (this.data.IsDiscountCard.Equals(1u))
            {
                DateTime discountCardOverdueDate = Singleton<GameDataManager>.Instance.GetDiscountCardOverdueDate(this.data.ID);
                if (discountCardOverdueDate > GameTimeManager.Instance.Now)
                {
                    // Shows whole days, truncated. A card with 2 days and 20 hours left shows 2.
                    this.mLabelGoodsDisocuntCardOverdue.text = string.Format(Localization.Get(this.mFormatGoodsDisocuntCardOverdue), (int) (discountCardOverdueDate - GameTimeManager.Instance.Now).TotalDays);
                }
                // The purchase button stays hidden while the card is still running and comes back
                // once it has expired.
                this.mButtonPurchase.gameObject.SetActive(discountCardOverdueDate <= GameTimeManager.Instance.Now);
            }
            // The badge needs a VIP ID above 1 and a nonzero currency amount. Discount cards never
            // show it.
            if ((this.mVipData.ID > 1) && (totalNum > 0))
            {
                if (this.data.IsDiscountCard.Equals(0u))
                {
                    this.mSpriteSaleBlock.gameObject.SetActive(true);
                    this.mLabelGoodsVipLevel.text = this.mVipData.Name;
                    VipConfig_Privilege vipDataResult = null;
                    switch (((EStroePurchaseType) this.data.PurchaseSuccessRetType))
                    {
                        case EStroePurchaseType.Gold:
                            vipDataResult = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyGold);
                            if (vipDataResult != null)
                            {
                                // AddAmount is followed by "%" unless the reward type is Num. A 10
                                // percent privilege shows "+10%"; a flat 500 shows "+500".
                                this.mLabelGoodsVipReward.text = string.Format("+{0}{1}", vipDataResult.AddAmount, vipDataResult.AddType.Equals(EVipRewardType.Num) ? string.Empty : "%");
                            }
                            break;

                        case EStroePurchaseType.Diamond:
                            vipDataResult = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyDiamond);
                            if (vipDataResult != null)
                            {
                                this.mLabelGoodsVipReward.text = string.Format("+{0}{1}", vipDataResult.AddAmount, vipDataResult.AddType.Equals(EVipRewardType.Num) ? string.Empty : "%");
                            }
                            break;
                    }
                    // The badge is hidden again when no privilege was found, or when the return
                    // type is neither gold nor diamond.
                    if (vipDataResult == null)
                    {
                        this.mSpriteSaleBlock.gameObject.SetActive(false);
                    }
                }
                else
                {
                    this.mSpriteSaleBlock.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mSpriteSaleBlock.gameObject.SetActive(false);
            }
            if (!this.data.DiscountBagId.Equals(0u))
            {
                // Only bag-linked entries read the unlock table, keyed by bag ID, where 1 marks a
                // new unlock. Other entries keep mIsNewLock as it was, which is false on a new
                // item.
                this.mIsNewLock = Singleton<GameDataManager>.Instance.DiscountBagIsNewUnLock[this.data.DiscountBagId].Equals(1);
            }
            this.mSpritePoint.gameObject.SetActive(this.mIsNewLock);
        }

        public void EnableThis(bool enable = true)
        {
            // SetActive is called only when the active state actually differs from the requested
            // one.
            if (!base.WndObject.activeSelf.Equals(enable))
            {
                base.WndObject.SetActive(enable);
            }
        }

        /// <summary>
        /// Maps the purchase type to its localized currency suffix for the price label. An unknown
        /// type returns an empty string.
        /// </summary>
        private string GetCostType(uint type)
        {
            string str = string.Empty;
            switch (((EStroePurchaseType) type))
            {
                case EStroePurchaseType.Gold:
                    str = Localization.Get("1320001");
                    break;

                case EStroePurchaseType.Diamond:
                    str = Localization.Get("1320002");
                    break;

                case EStroePurchaseType.Money:
                    str = Localization.Get("1340011");
                    break;

                case EStroePurchaseType.Special:
                    str = Localization.Get("1000068");
                    break;
            }
            return str;
        }

        private void PurchaseDiscountCardSuccess()
        {
            // Records the card with its duration cast to int, then asks the store home window to
            // refresh the card rewards.
            Singleton<GameDataManager>.Instance.PurchaseDiscountCard(this.data.ID, (int) this.data.DiscountCardDurationTime);
            Window<WndStoreHome>.Instance.RefreshDiscountCardReward();
        }

        /// <summary>
        /// Grants the entry's currency (with the VIP bonus) and its listed items. Rows for the same
        /// item id are merged, and the ids and counts go to the WndGetGoods popup. itemidList
        /// receives icon values, and it and the other display lists are built alongside but not
        /// passed on.
        /// </summary>
        private void PurchaseGeneralGoodsSuccss()
        {
            uint num = 0;
            num = this.data.FixedNum + this.data.ExtraNum;
            List<string> itemidList = new List<string>();
            List<string> itemIconSpriteNameList = new List<string>();
            List<string> itemNameList = new List<string>();
            List<int> itemnumList = new List<int>();
            List<string> addItemidList = new List<string>();
            if (num > 0)
            {
                // The VIP bonus is added before granting, so the popup shows the boosted amount.
                // For example, 1000 with a 10 percent bonus becomes 1100.
                num = this.AddVipRewardToTotal(num, (EStroePurchaseType) this.data.PurchaseSuccessRetType);
                // A return type other than gold or diamond grants no currency here, even when num
                // is above 0.
                switch (((EStroePurchaseType) this.data.PurchaseSuccessRetType))
                {
                    case EStroePurchaseType.Gold:
                    {
                        Singleton<GameDataManager>.Instance.AddGold(num);
                        string itemIdx = "1";
                        // The gold reward is shown as entry "1" of the item table; the diamond
                        // case below uses entry "2".
                        ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance.Items[itemIdx];
                        string itemName = Localization.Get(item.Name);
                        string itemIcon = item.IconValue;
                        uint itemNum = num;
                        string qualitySpriteName = WndLuckDraw.GetQualitySpriteName(item);
                        itemidList.Add(itemIcon);
                        itemIconSpriteNameList.Add(qualitySpriteName);
                        itemNameList.Add(itemName);
                        itemnumList.Add((int) itemNum);
                        addItemidList.Add(itemIdx);
                        break;
                    }
                    case EStroePurchaseType.Diamond:
                    {
                        Singleton<GameDataManager>.Instance.AddDiamond(num);
                        string itemIdx = "2";
                        ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance.Items[itemIdx];
                        string itemName = Localization.Get(item.Name);
                        string itemIcon = item.IconValue;
                        uint itemNum = num;
                        string qualitySpriteName = WndLuckDraw.GetQualitySpriteName(item);
                        itemidList.Add(itemIcon);
                        itemIconSpriteNameList.Add(qualitySpriteName);
                        itemNameList.Add(itemName);
                        itemnumList.Add((int) itemNum);
                        addItemidList.Add(itemIdx);
                        break;
                    }
                }
            }
            if (this.data.ItemIdList.Count > 0)
            {
                int i;
                int itemIdListcount = this.data.ItemIdList.Count;
                // Items are granted only when the id list and the count list have the same length.
                // Mismatched lists skip every item.
                if (itemIdListcount.Equals(this.data.ItemNumList.Count))
                {
                    for (i = 0; i < this.data.ItemIdList.Count; i++)
                    {
                        string itemid1 = this.data.ItemIdList[i];
                        uint itemNum1 = this.data.ItemNumList[i];
                        ITEM_MAP item1 = DataContainer<string, ITEM_MAP>.Instance.Items[itemid1];
                        string itemName1 = Localization.Get(item1.Name);
                        string itemIcon1 = item1.IconValue;
                        string qualitySpriteName1 = WndLuckDraw.GetQualitySpriteName(item1);
                        // An id that already has a row adds its count to that row instead of
                        // opening a new one. For example, 1100 from the gold pack plus item "1"
                        // x200 shows a single row of 1300. addItemidList holds no duplicates, so
                        // FindIndex finds the only match.
                        if (addItemidList.Contains(itemid1))
                        {
                            int lastindex = addItemidList.FindIndex(_item => _item.Equals(itemid1));
                            itemnumList[lastindex] += (int) itemNum1;
                        }
                        else
                        {
                            itemidList.Add(itemIcon1);
                            itemIconSpriteNameList.Add(qualitySpriteName1);
                            itemNameList.Add(itemName1);
                            itemnumList.Add((int) itemNum1);
                            addItemidList.Add(itemid1);
                        }
                        // Each listed item is granted separately, whether or not its display row
                        // was merged.
                        Singleton<GameDataManager>.Instance.AddItemMap(itemid1, itemNum1);
                    }
                }
            }
            if (addItemidList.Count > 0)
            {
                // The popup opens only when at least one currency or item row was collected.
                Window<WndGetGoods>.Instance.Push(addItemidList, itemnumList, false);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            // Only Button_PurchaseGoods reacts. A bag-linked entry opens its bag instead of
            // buying.
            string key = go.name;
            if (key != null)
            {
                if (!(key == "Button_PurchaseGoods"))
                {
                    return;
                }
                if (!this.ShowDiscountBagPage())
                {
                    this.ClickPurchaseGoods();
                }
            }
        }

        public void RefreshDynamicData()
        {
            // Reloads the VIP snapshot, then rebinds both the dynamic and the fixed parts.
            // Purchases can change VIP state, gold and card dates, so this is the method to call
            // to resynchronise the entry.
            this.mVipData = Singleton<GameDataManager>.Instance.VipInfo;
            this.DynamicDataBinding();
            this.DataBinding();
        }

        /// <summary>
        /// 购买商品玩家进度处理函数
        /// </summary>
        private void PurchaseSuccess()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", AudioManager.AUDIO_TYPE.AUDIOUI);
            // A discount card grants any goods it carries first, then records the card itself.
            if (this.data.IsDiscountCard.Equals(1u))
            {
                this.PurchaseGeneralGoodsSuccss();
                this.PurchaseDiscountCardSuccess();
            }
            else
            {
                this.PurchaseGeneralGoodsSuccss();
            }
            // VIP score is added after the goods. A level-up hands over to WndMenu. Otherwise the
            // gold and diamond store is refreshed, but only when both store windows exist and it
            // is visible.
            bool isVipLevelUp = Singleton<GameDataManager>.Instance.AddVipScoreAndLevelUpSuccess((int) this.data.VipScore);
            if (isVipLevelUp)
            {
                WndMenu.Instance.PlayerVipLevelUp();
            }
            else if ((Window<WndStoreHome>.Exist && Window<WndDiamondGoldStore>.Exist) && Window<WndDiamondGoldStore>.Instance.IsVisible)
            {
                Window<WndDiamondGoldStore>.Instance.RefreshDiamondGoldStore();
            }
        }

        /// <summary>
        /// 点击TIP，弹出折扣礼包
        /// </summary>
        private bool ShowDiscountBagPage()
        {
            // Returns true for a nonzero DiscountBagId, which tells OnClicked to skip the
            // purchase.
            bool isdiscountbagType = false;
            isdiscountbagType = !this.data.DiscountBagId.Equals(0u);
            if (isdiscountbagType)
            {
                // The dot is cleared locally so it disappears as soon as the bag is opened.
                if (this.mIsNewLock)
                {
                    this.mIsNewLock = false;
                    this.mSpritePoint.gameObject.SetActive(false);
                }
                BaseWndDiscountBag<WndDiscountBag_NormalItems>.ShowDiscountBagById(data.DiscountBagId);
            }
            return isdiscountbagType;
        }

        /// <summary>
        /// 点击购买
        /// </summary>
        private void ClickPurchaseGoods()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioManager.AUDIO_TYPE.AUDIOUI);
            // Every payment path below uses this cost as a uint, except Special, which casts it to
            // int.
            uint afterDiscountCost = (uint) this.data.Cost;
            switch (((EStroePurchaseType) this.data.PurchaseType))
            {
                case EStroePurchaseType.Gold:
                    if ((Singleton<GameDataManager>.Instance.PlayerGold - afterDiscountCost) >= 0)
                    {
                        // PurchaseSuccess is passed as the completion callback, so rewards are
                        // granted only through it once the cost is taken.
                        Singleton<GameDataManager>.Instance.CostGold(afterDiscountCost, new Action(this.PurchaseSuccess), null, null);
                    }
                    break;

                case EStroePurchaseType.Diamond:
                    if ((Singleton<GameDataManager>.Instance.PlayerDiamond - afterDiscountCost) >= 0)
                    {
                        Singleton<GameDataManager>.Instance.CostDiamond(afterDiscountCost, new Action(this.PurchaseSuccess), null, null, null);
                    }
                    break;

                case EStroePurchaseType.Money:
                    // The static success action is set before Billing starts, so a successful
                    // payment calls back into this entry. A later Money purchase replaces the
                    // action.
                    CmBillingManager.billingSucceed = new Action(this.PurchaseSuccess);
                    CmBillingManager.Billing(this.data.SDKnum, false);
                    break;

                case EStroePurchaseType.Special:
                    // CostSpecialCoin reports whether the coins were paid. On failure a prompt
                    // opens whose confirm and cancel both just hide it.
                    if (Singleton<GameDataManager>.Instance.CostSpecialCoin((int) afterDiscountCost))
                    {
                        this.PurchaseSuccess();
                    }
                    else
                    {
                        Action action = delegate {
                            Window<WndPromptBox>.Instance.Hide();
                        };
                        Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000069"), action, action, Localization.Get("1250024"));
                        Window<WndPromptBox>.Instance.Show();
                    }
                    break;  
            }
        }

        /// <summary>
        /// Adds the VIP bonus for the return type to a currency amount. With 1000: Num 500 gives
        /// 1500, and Percent 10 adds 1000 * 0.1 = 100, giving 1100. Fractions are cut by the uint
        /// cast, so 15 at 10 percent gives 16. Other types, or no privilege, return the amount
        /// unchanged.
        /// </summary>
        private uint AddVipRewardToTotal(uint curAmount, EStroePurchaseType retType)
        {
            uint totalRewardAmout = curAmount;
            VipConfig_Privilege addResult = null;
            switch (retType)
            {
                case EStroePurchaseType.Gold:
                    addResult = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyGold);
                    break;

                case EStroePurchaseType.Diamond:
                    addResult = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyDiamond);
                    break;
            }
            if (addResult != null)
            {
                switch (((EVipRewardType) addResult.AddType))
                {
                    case EVipRewardType.Num:
                        totalRewardAmout += addResult.AddAmount;
                        break;

                    case EVipRewardType.Percent:
                        totalRewardAmout += (uint) (totalRewardAmout * (((float) addResult.AddAmount) / 100f));
                        break;
                }
            }
            return totalRewardAmout;
        }

        public GoldDiamondStore Data
        {
            get
            {
                return this.data;
            }
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDiamondGoldStore";
            }
        }
    }
}
