/*
 * Builds a store window that shows one category of goods at a time (diamond, gold, discount or
 * special) as a horizontally scrolling row of item widgets. On open it reads every
 * GoldDiamondStore record, sorts each category by its Sort field and creates one hidden item
 * object per record, picking the item class from the discount-card flag and the linked DiscountBag
 * type. SetShowType chooses the category, shows the window and calls RefreshDiamondGoldStore,
 * which enables only items whose discount bag is absent or unlocked and rewinds the scroll. Update
 * eases the slider toward the target set by the arrow buttons and ticks the visible items, and
 * OnClose destroys every item.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 钻石商店界面类
    /// </summary>
    public class WndDiamondGoldStore : Window<WndDiamondGoldStore>
    {
        public override string PrefabName
        {
            get
            {
                return "WndDiamondGoldStore";
            }
        }

        #region Panel Data

        /// <summary>
        /// 物品列表整体显示
        /// </summary>
        private UIGrid mGridGoods;
        /// <summary>
        /// Parent object of every generated item widget; Reposition on it lays out the enabled
        /// items after each refresh.
        /// </summary>
        private UITable mTableGoods;

        /// <summary>
        /// 窗口标题
        /// </summary>
        private UILabel mLabelWindowTitle;

        /// <summary>
        /// 滚动区域
        /// </summary>
        private UIScrollView mScrollViewGoodsList;
        /// <summary>
        /// Its value, from 0 to 1, is what the arrow buttons move and what UpdateArrowBtn reads to
        /// hide an arrow at either end.
        /// </summary>
        private UISlider mSliderGoodsList;

        /// <summary>
        /// Static, so they are shared by all callers and can be recomputed by
        /// CheckHaveNewUnLockDiscountBag even while this window is closed.
        /// </summary>
        public static bool HaveNewUnLockDiscountBag = false;
        public static bool HaveNewUnLockSpecialStore = false;

        /// <summary>
        /// 各商店区域item
        /// </summary>
        private List<BaseItemDiamondGoldStore> mDiamondList;
        private List<BaseItemDiamondGoldStore> mGoldList;
        private List<BaseItemDiamondGoldStore> mDiscountList;
        private List<BaseItemDiamondGoldStore> mSpecialList;
        /// <summary>
        /// Points at one of the four lists above, chosen in RefreshDiamondGoldStore; Update
        /// iterates it, and ReleaseAll sets it back to null.
        /// </summary>
        private List<BaseItemDiamondGoldStore> curList;

        /// <summary>
        /// 道具分类图片精灵
        /// </summary>
        private UISprite mSpriteLeft;
        private UISprite mSpriteRight;

        /// <summary>
        /// 显示区域分类
        /// </summary>
        private UIWidget mWidgetNormalBlock;
        private UIWidget mWidgetSpecialBlock;

        /// <summary>
        /// 特惠币
        /// </summary>
        private UILabel mLabelSpecialCoin;
        /// <summary>
        /// Category used when the parameterless SetShowType is called before any category was
        /// chosen.
        /// </summary>
        private EStoreGoodsType mCurShowType = EStoreGoodsType.Discount;

        private int curItemIdx = 0;

        //点击左右按钮时，移动自建滚动组件的速度
        private float mScrollViewStepValScale = 0.2f;
        /// <summary>
        /// A step of 0.2 means five arrow clicks cross the whole slider range; the speed is the
        /// per-second Lerp factor used in Update.
        /// </summary>
        private float mScrollViewSpd = 10f;
        private float targetVal = 0f;
        /// <summary>
        /// True while an eased arrow move is in progress; further arrow clicks are ignored until
        /// Update settles it.
        /// </summary>
        private bool isClickArrowBtn = false;

        /// <summary>
        /// Number of items enabled by the last refresh; more than 3 turns the arrow buttons on.
        /// </summary>
        private int curShowCount = 0;
        #endregion

        #region SystemFunction
        protected override bool OnOpen()
        {
            // Controls must be looked up first, because InitPanel parents every item under
            // mTableGoods.
            RegisterControl();
            InitPanel();
            return base.OnOpen();
        }


        
        /// <summary>
        /// 生成子节点
        /// </summary>
        private void InitPanel()
        {
            mDiamondList = new List<BaseItemDiamondGoldStore>();
            mGoldList = new List<BaseItemDiamondGoldStore>();
            mDiscountList = new List<BaseItemDiamondGoldStore>();
            mSpecialList = new List<BaseItemDiamondGoldStore>();

            List<GoldDiamondStore> diamondList = new List<GoldDiamondStore>();
            List<GoldDiamondStore> goldList = new List<GoldDiamondStore>();
            List<GoldDiamondStore> giftList = new List<GoldDiamondStore>();
            List<GoldDiamondStore> specialList = new List<GoldDiamondStore>();

            // Records whose GoodsType matches none of the four categories get no item.
            foreach (var item in DataContainer<uint, GoldDiamondStore>.Instance.Items)
            {
                GoldDiamondStore gds = item.Value;
                // The local list a record lands in only decides the batch in which its item is
                // created; GenerateGoodsItem files each item into a member list by the record's
                // GoodsType again.
                if (gds.GoodsType == (uint)EStoreGoodsType.Diamond)
                {
                    goldList.Add(gds);
                    continue;
                }
                else if (gds.GoodsType == (uint)EStoreGoodsType.Gold)
                {
                    diamondList.Add(gds);
                    continue;
                }
                else if (gds.GoodsType == (uint)EStoreGoodsType.Discount)
                {
                    giftList.Add(gds);
                    continue;
                }
                else if (gds.GoodsType == (uint)EStoreGoodsType.Special)
                {
                    specialList.Add(gds);
                    continue;
                }
            }

            // Each category's records all sit in one local list, so after this sort each member
            // list ends up ordered by ascending Sort.
            diamondList.Sort(SortItem);
            goldList.Sort(SortItem);
            giftList.Sort(SortItem);
            specialList.Sort(SortItem);

            GenerateGoodsItem(diamondList);
            GenerateGoodsItem(goldList);
            GenerateGoodsItem(giftList);
            GenerateGoodsItem(specialList);
        }

        /// <summary>
        /// Class choice order: IsDiscountCard 1 wins first, then a nonzero DiscountBagId, and only
        /// then the normal-goods class; each item is hidden right after creation.
        /// </summary>
        private void GenerateGoodsItem(List<GoldDiamondStore> goodslist)
        {
            foreach (var good in goodslist)
            {
                BaseItemDiamondGoldStore item = null;
                //0-金币 1-钻石 2-礼包
                if (good.IsDiscountCard.Equals(1))//礼品卡
                {
                    item = new ItemDiamondGoldStore_DiscountCard(good, this, mTableGoods.gameObject);
                }
                else if (!good.DiscountBagId.Equals(0u))
                {
                    // The bag's DiscountBagType decides: 3 makes a lucky-draw item, any other
                    // value a discount-bag item.
                    DiscountBag db = DataContainer<uint, DiscountBag>.Instance[good.DiscountBagId];
                    if (!db.DiscountBagType.Equals(3u))
                    {
                        item = new ItemDiamondGoldStore_DiscountBag(good, this, mTableGoods.gameObject);
                    }
                    else
                    {
                        item = new ItemDiamondGoldStore_LuckdrawBag(good, this, mTableGoods.gameObject);
                    }
                }
                else  //普通商品
                {
                    item = new ItemDiamondGoldStore_NormalGoods(good, this, mTableGoods.gameObject);
                }

                if (item != null)
                {
                    item.EnableThis(false);
                    if (good.GoodsType == (uint)EStoreGoodsType.Diamond)
                    {
                        mDiamondList.Add(item);
                    }
                    else if (good.GoodsType == (uint)EStoreGoodsType.Gold)
                    {
                        mGoldList.Add(item);
                    }
                    else if (good.GoodsType == (uint)EStoreGoodsType.Discount)
                    {
                        mDiscountList.Add(item);
                    }
                    else if (good.GoodsType == (uint)EStoreGoodsType.Special)
                    {
                        mSpecialList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Ascending by Sort; List.Sort is not stable, so records with equal Sort values may come
        /// out in any order.
        /// </summary>
        private int SortItem(GoldDiamondStore item, GoldDiamondStore item1)
        {
            return item.Sort.CompareTo(item1.Sort);
        }
        /// <summary>
        /// 注册UI界面组件
        /// </summary>
        private void RegisterControl()
        {
            mGridGoods = Grid("Grid_Goods");
            mTableGoods = Table("Table_Goods");
            mScrollViewGoodsList = ScrollView("ScrollView_GoodsList");
            mSliderGoodsList = Slider("Slider_GoodsList");
            mSpriteLeft = Sprite("Sprite_Left");
            mSpriteRight = Sprite("Sprite_Right");
            mWidgetNormalBlock = UWidget("Widget_NormalBlock");
            mWidgetSpecialBlock = UWidget("Widget_SpecialBlock");
            mLabelSpecialCoin = Label("Label_SpecialCoin");
        }
        /// <summary>
        /// Dispatches on the clicked object's name; unknown names are ignored, and Sprite_Right
        /// passes false so the slider moves toward 1.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            string strObjName = go.name;
            switch (strObjName)
            {
                default:
                    break;
                case "Sprite_VipDiscount":
                    ClickVipDiscount();
                    break;
                case "Button_Return":
                    ClickReturn();
                    break;
                case "Sprite_Right":
                    ClickLeftRightBtn(false);
                    break;
                case "Sprite_Left":
                    ClickLeftRightBtn();
                    break;
            }
        }

        /// <summary>
        /// 点击左右按钮
        /// </summary>
        /// <param name="isLeft"></param>
        private void ClickLeftRightBtn(bool isLeft = true)
        {
            // The click sound plays even when the move is refused below.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)AudioValue.EAV_Button);
            // No move is started when the content fits without horizontal scrolling.
            if (!mScrollViewGoodsList.shouldMoveHorizontally)
                return;
            if (isClickArrowBtn)
                return;
            // Example: slider at 0.9 and a right click gives 1.1, clamped to 1.0; slider at 0.1
            // and a left click gives -0.1, clamped to 0.
            targetVal = mSliderGoodsList.value + mScrollViewStepValScale * (isLeft ? -1 : 1);
            targetVal = Mathf.Clamp01(targetVal);
            isClickArrowBtn = true;
        }

        /// <summary>
        /// 返回按钮点击处理函数
        /// </summary>
        private void ClickReturn()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", (int)AudioValue.EAV_Button);
            Hide();
            // Hides this window and returns to the store home window.
            Window<WndStoreHome>.Instance.Show();
        }

        /// <summary>
        /// 点击VIP折扣
        /// </summary>
        private void ClickVipDiscount()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)AudioValue.EAV_Button);
            Hide();
            WndVip.Instance.Open(true);
        }

        protected override bool OnShow()
        {
            return base.OnShow();
        }

        public void SetShowType(EStoreGoodsType showType)
        {
            // The store home window is hidden when visible; the category and block toggles are set
            // before Show and the content is refreshed after it.
            if (Window<WndStoreHome>.Exist && Window<WndStoreHome>.Instance.IsVisible)
            {
                Window<WndStoreHome>.Instance.Hide();
            }

            mCurShowType = showType;

            // The Special category swaps in the special block instead of the normal one.
            mWidgetNormalBlock.gameObject.SetActive(!mCurShowType.Equals(EStoreGoodsType.Special));
            mWidgetSpecialBlock.gameObject.SetActive(mCurShowType.Equals(EStoreGoodsType.Special));
            // Example: SpecialCoin 25 shows "x25"; the label is only written here, not in Update.
            mLabelSpecialCoin.text = string.Format("x{0}", Singleton<GameDataManager>.Instance.SpecialCoin);

            Show();

            RefreshDiamondGoldStore();
        }

        public void RefreshDiamondGoldStore()
        {
            // Hides every item of all categories so items of the previously shown category do not
            // stay visible.
            ResetPanel();

            curShowCount = 0;
            // Besides recomputing the static flags, this calls
            // GameDataManager.RefreshDiscountBagState before the DiscountBagState dictionary is
            // read below.
            CheckHaveNewUnLockDiscountBag();
            // Any type other than Diamond, Gold or Discount falls through to the special list.
            curList = mCurShowType.Equals(EStoreGoodsType.Diamond) ? mDiamondList
                    : (mCurShowType.Equals(EStoreGoodsType.Gold) ? mGoldList
                    : (mCurShowType.Equals(EStoreGoodsType.Discount) ? mDiscountList : mSpecialList));

            foreach (var item in curList)
            {
                uint discountbagid = item.Data.DiscountBagId;
                // An item shows when it has no bag (id 0) or its bag's state entry exists and is
                // true; a missing key hides it, and RefreshDynamicData runs only for shown items.
                if (discountbagid.Equals(0u) || (Singleton<GameDataManager>.Instance.DiscountBagState.ContainsKey(discountbagid)
                    && Singleton<GameDataManager>.Instance.DiscountBagState[discountbagid] == true))
                {
                    item.RefreshDynamicData();
                    item.EnableThis(true);
                    ++curShowCount;
                    continue;
                }
                item.EnableThis(false);
            }

            // Rewinds the scroll: target and slider go to 0, any pending arrow move is cancelled,
            // the table is laid out again before the scroll view is reset, and arrows are
            // recomputed from the start.
            targetVal = 0f;
            mSliderGoodsList.value = 0f;
            isClickArrowBtn = false;
            mTableGoods.Reposition();
            mScrollViewGoodsList.ResetPosition();
            UpdateArrowBtn();
        }

        /// <summary>
        /// 更新左右按钮
        /// </summary>
        private void UpdateArrowBtn()
        {
            // Thresholds 0.01 and 0.99 hide the left arrow at the start and the right one at the
            // end; example: value 0.5 shows both, 1.0 shows only the left. SetActive is called
            // only when the state actually differs.
            bool IsShowArrowBtn = curShowCount > 3;
            if (IsShowArrowBtn)
            {
                bool showLeft = mSliderGoodsList.value > 0.01f;
                if (!mSpriteLeft.gameObject.activeSelf.Equals(showLeft))
                {
                    mSpriteLeft.gameObject.SetActive(showLeft);
                }

                bool showRight = mSliderGoodsList.value < 0.99f;
                if (!mSpriteRight.gameObject.activeSelf.Equals(showRight))
                {
                    mSpriteRight.gameObject.SetActive(showRight);
                }
            }
            else
            {
                if (!(mSpriteLeft.gameObject.activeSelf.Equals(false) && mSpriteRight.gameObject.activeSelf.Equals(false)))
                {
                    mSpriteLeft.gameObject.SetActive(false);
                    mSpriteRight.gameObject.SetActive(false);
                }
            }
        }

        protected override bool OnHide()
        {
            // Hiding the store also hides any of the three discount-bag detail windows that is
            // visible.
            if (Window<WndDiscountBag_NormalItems>.Exist && Window<WndDiscountBag_NormalItems>.Instance.IsVisible)
            {
                Window<WndDiscountBag_NormalItems>.Instance.Hide();
            }
            if (Window<WndDiscountBag_WeaponRole>.Exist && Window<WndDiscountBag_WeaponRole>.Instance.IsVisible)
            {
                Window<WndDiscountBag_WeaponRole>.Instance.Hide();
            }
            if (Window<WndDiscountBag_LuckdrawBag>.Exist && Window<WndDiscountBag_LuckdrawBag>.Instance.IsVisible)
            {
                Window<WndDiscountBag_LuckdrawBag>.Instance.Hide();
            }
            return base.OnHide();
        }

        /// <summary>
        /// 重置panel数据（界面显示之前需要调用）
        /// </summary>
        private void ResetPanel()
        {
            // Hides every item in all four lists; items are kept for reuse, not destroyed.
            foreach (var item in mDiamondList)
            {
                item.EnableThis(false);
            }
            foreach (var item in mGoldList)
            {
                item.EnableThis(false);
            }
            foreach (var item in mDiscountList)
            {
                item.EnableThis(false);
            }
            foreach (var item in mSpecialList)
            {
                item.EnableThis(false);
            }
        }
        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }
        private void ReleaseAll()
        {
            // Items are destroyed and the lists emptied, so the next OnOpen rebuilds everything
            // through InitPanel.
            curList = null;
            foreach (var item in mDiamondList)
            {
                item.Destroy();
            }
            foreach (var item in mGoldList)
            {
                item.Destroy();
            }
            foreach (var item in mDiscountList)
            {
                item.Destroy();
            }
            foreach (var item in mSpecialList)
            {
                item.Destroy();
            }
            mGoldList.Clear();
            mDiamondList.Clear();
            mDiscountList.Clear();
            mSpecialList.Clear();
        }
        #endregion

        /// <summary>
        /// Callers are pointed to SetShowType, which also refreshes the content; a plain Show
        /// leaves the list as it was last refreshed.
        /// </summary>
        [System.ObsoleteAttribute("use SetShowType!!")]
        public override void Show()
        {
            base.Show();
        }

        public void Update(float fTick)
        {
            // Not an override: it takes its tick from the caller, passes fTick on to the items and
            // uses Time.deltaTime for the slider easing.
            if (!IsVisible)
                return;

            if (isClickArrowBtn)
            {
                // Example: value 0, target 0.2, speed 10 and deltaTime 0.02 give t = 0.2, so the
                // value becomes 0.04, then 0.072, closing a fifth of the remaining gap each frame.
                mSliderGoodsList.value = Mathf.Lerp(mSliderGoodsList.value, targetVal, mScrollViewSpd * Time.deltaTime);
                // Once within 0.01 the value snaps to the target and arrow clicks are accepted
                // again.
                if (Mathf.Abs(mSliderGoodsList.value - targetVal) < 0.01f)
                {
                    isClickArrowBtn = false;
                    mSliderGoodsList.value = targetVal;
                }
            }

            UpdateArrowBtn();

            // Only items whose widget is active are ticked.
            foreach (var item in curList)
            {
                if (item.WndObject.activeSelf)
                {
                    item.Update(fTick);
                }
            }
        }

        /// <summary>
        /// 检查是否有新开启礼包
        /// </summary>
        public static void CheckHaveNewUnLockDiscountBag()
        {
            // Both flags are cleared first, so a bag that is no longer new stops raising them.
            HaveNewUnLockDiscountBag = false;
            HaveNewUnLockSpecialStore = false;

            Singleton<GameDataManager>.Instance.RefreshDiscountBagState();

            var DiamondGoldStore = DataContainer<uint, GoldDiamondStore>.Instance.Items;
            // For each bag marked 1 as newly unlocked, the store records are scanned for that bag
            // id; the first match of type Discount or Special sets its flag, and the break leaves
            // only the inner loop.
            foreach (var item in Singleton<GameDataManager>.Instance.DiscountBagIsNewUnLock)
            {
                uint id = item.Key;
                if (item.Value.Equals(1))//true
                {
                    foreach (var stroe in DiamondGoldStore)
                    {
                        GoldDiamondStore d = stroe.Value;
                        if (d.DiscountBagId.Equals(id))
                        {
                            EStoreGoodsType storeType = (EStoreGoodsType)d.GoodsType;
                            if (storeType.Equals(EStoreGoodsType.Discount))
                            {
                                HaveNewUnLockDiscountBag = true;
                                break;
                            }
                            else if (storeType.Equals(EStoreGoodsType.Special))
                            {
                                HaveNewUnLockSpecialStore = true;
                                break;
                            }
                        }
                    }
                }
            }
            // Once both flags are final, calls ShowPayPoint on the menu and ShowDiscountBagPoint
            // on the store home window when those windows exist.
            if (WndMenu.Exist)
            {
                WndMenu.Instance.ShowPayPoint();
            }
            if (Window<WndStoreHome>.Exist)
            {
                Window<WndStoreHome>.Instance.ShowDiscountBagPoint();
            }
        }

        /// <summary>
        /// Reuses the current mCurShowType and leaves the block toggles and the coin label as they
        /// were last set.
        /// </summary>
        public void SetShowType()
        {
            if (Window<WndStoreHome>.Exist && Window<WndStoreHome>.Instance.IsVisible)
            {
                Window<WndStoreHome>.Instance.Hide();
            }

            Show();
            RefreshDiamondGoldStore();
        }
    }
}
