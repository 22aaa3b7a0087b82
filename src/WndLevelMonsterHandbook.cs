/*
 * Shows the monster handbook as a paged book. The handbook's monster IDs and lock flags are cut
 * into pages of twelve, and each page is an ItemMonsterHandbook built under the book grid with its
 * own title copied from a template. The page that UICenterOnChild centers becomes the selected
 * page. The arrow buttons move a page index and ask the centering script to center that page, so
 * both paths keep the index and the selection in step. Opening builds the pages once, every show
 * refreshes only the lock flags and the unlocked count, and closing unsubscribes and destroys the
 * pages. A static check tells other code whether any unlocked monster has an unclaimed kill
 * reward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeVia.Deploy;
using BeldeVia.Data;

namespace BeldeVia
{
    /// <summary>
    /// 怪物图鉴界面
    /// </summary>
    public class WndLevelMonsterHandbook : Window<WndLevelMonsterHandbook>
    {
        #region 常量定义
        /// <summary>
        /// Two-digit zero-padded counts, e.g. 5 unlocked out of 25 gives "05/25".
        /// </summary>
        private const string FORMATMONSTERCOUNT = "{0:d2}/{1:d2}";
        /// <summary>
        /// Number of monsters per page; every page slice in InitPanel and RefreshMonsterBook is cut
        /// with this size.
        /// </summary>
        private const int mPageSize = 12;
        #endregion

        #region 成员变量
        /// <summary>
        /// 怪物ItemList
        /// </summary>
        private List<ItemMonsterHandbook> mItemMonsterHandbookList = new List<ItemMonsterHandbook>();
        /// <summary>
        /// 左右箭头
        /// </summary>
        private UIButton mButton_Forward;
        private UIButton mButton_Backward;
        /// <summary>
        /// 怪物显示ScrollView
        /// </summary>
        private UIScrollView mScrollViewBookList;
        /// <summary>
        /// 怪物显示grid(内部动态生成item)
        /// </summary>
        private UIGrid mGridBookList;
        /// <summary>
        /// 页面标题grid
        /// </summary>
        private UIGrid mGridPageTitle;
        /// <summary>
        ///  管理页面跳转中心的脚本
        /// </summary>
        private UICenterOnChild center;
        /// <summary>
        /// 怪物数量
        /// </summary>
        private UILabel mLabelMonsterCount;
        /// <summary>
        /// pageTitle
        /// </summary>
        private Transform mPageTitlePrefab;
        /// <summary>
        /// 书本页数
        /// </summary>
        private int mTotalPage;
        /// <summary>
        /// 总共的怪物数量
        /// </summary>
        private int mTotalMonsterCount;
        /// <summary>
        /// 选中项
        /// </summary>
        private ItemMonsterHandbook mCurSelectItem = null;
        /// <summary>
        /// Index of the selected page in mItemMonsterHandbookList; centering and the arrows both
        /// set it, and MoveToCurrentIdx reads it.
        /// </summary>
        private int mCurSelectItemIndex;
        #endregion

        #region Window必须函数
        public WndLevelMonsterHandbook() { }
        public override string PrefabName { get { return "WndLevelMonsterHandbook"; } }
        protected override bool OnOpen()
        {
            // Controls must be looked up first, because InitPanel uses the centering script and
            // both grids.
            RegisterControl();
            InitPanel();
            return true;
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitPanel()
        {
            // Subscribed on every open and removed in ReleaseAll, so each open adds exactly one
            // handler.
            center.onCenter += OnCenter;
            mItemMonsterHandbookList = new List<ItemMonsterHandbook>();
            mTotalMonsterCount = Singleton<GameDataManager>.Instance.MonsterHandbook.Count;
            // Ceiling division: 25 monsters give 25 / 12 = 2, plus 1 for the remainder, so 3
            // pages; 24 monsters give exactly 2; zero monsters give zero pages.
            mTotalPage = mTotalMonsterCount % mPageSize != 0 ? mTotalMonsterCount / mPageSize + 1 : mTotalMonsterCount / mPageSize;
            for (int i = 0; i < mTotalPage; i++)
            {
                int startIndex = i * mPageSize;
                int leftCount = mPageSize;
                // The last page is shortened to what is left: on page index 2 of 25 monsters,
                // startIndex is 24 and 24 + 12 > 25, so leftCount becomes 1.
                leftCount = startIndex + leftCount > mTotalMonsterCount ? mTotalMonsterCount - startIndex : leftCount;
                List<string> monsterRecodIDList = Singleton<GameDataManager>.Instance.MonsterHandbook.GetRange(startIndex, leftCount);
                // The lock list is cut with the same start and count, so it must run parallel to
                // the monster ID list, entry for entry.
                List<bool> monsterRecordLock = Singleton<GameDataManager>.Instance.MonsterHandbookLock.GetRange(startIndex, leftCount);
                ItemMonsterHandbook item = new ItemMonsterHandbook(monsterRecodIDList, monsterRecordLock, this, mGridBookList.gameObject);
                Transform pageTitle = GeneratePageTitle();
                item.BindPageTitle(pageTitle.gameObject);
                mItemMonsterHandbookList.Add(item);
                if (mCurSelectItem == null)//默认选中第一项
                {
                    mCurSelectItem = item;
                }
            }
            // With smooth animation off for one Reposition, the titles are placed at once instead
            // of sliding in; animation is then turned back on for later moves.
            mGridPageTitle.animateSmoothly = false;
            mGridPageTitle.Reposition();
            mGridPageTitle.animateSmoothly = true;
        }
        /// <summary>
        /// 生成一个pageTitle
        /// </summary>
        /// <returns></returns>
        private Transform GeneratePageTitle()
        {
            // The template is a child of the title grid found in RegisterControl; each copy is
            // activated and parented to that same grid.
            Transform pageTitle = GameObject.Instantiate(mPageTitlePrefab) as Transform;
            pageTitle.gameObject.SetActive(true);
            Helper.AddChild(pageTitle.gameObject, mGridPageTitle.gameObject);
            return pageTitle;
        }
        /// <summary>
        /// Called by UICenterOnChild whenever a page is centered, whether by dragging or through
        /// MoveToCurrentIdx.
        /// </summary>
        private void OnCenter(GameObject centeredObject)
        {
            ItemMonsterHandbook itemMonsterHandbook = null;
            foreach (var item in mItemMonsterHandbookList)
            {
                // Pages are matched by their WndObject; an object that belongs to no page leaves
                // both the index and the selection unchanged.
                if (item.WndObject.Equals(centeredObject))
                {
                    itemMonsterHandbook = item;
                    mCurSelectItemIndex = mItemMonsterHandbookList.IndexOf(item);
                    break;
                }
            }
            if (itemMonsterHandbook != null)
            {
                // The previous page is deselected before the new one is selected, so only one page
                // carries Selected at a time.
                mCurSelectItem.Selected = false;
                mCurSelectItem = itemMonsterHandbook;
                mCurSelectItem.Selected = true;
            }
        }
        private void RegisterControl()
        {
            mButton_Forward = UButton("Button_Forward");
            mButton_Backward = UButton("Button_Backward");
            mScrollViewBookList = ScrollView("ScrollView_BookList");
            mGridBookList = Grid("Grid_BookList");
            center = mGridBookList.GetComponent<UICenterOnChild>();
            mLabelMonsterCount = Label("Label_MonsterCount");
            mGridPageTitle = Grid("Grid_PageTitleGroup");
            // The title template is looked up inside the title grid itself.
            mPageTitlePrefab = Helper.Find(mGridPageTitle.transform, "Sprite_ItemPageTitle");
        }
        protected override bool OnClose()
        {
            ReleaseAll();
            return true;
        }
        private void ReleaseAll()
        {
            // Removing the handler keeps the next OnOpen from adding a second one.
            center.onCenter -= OnCenter;
            foreach (var item in mItemMonsterHandbookList)
            {
                item.Destroy();
            }
            mItemMonsterHandbookList.Clear();
        }
        #endregion

        #region 事件
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Forward":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True");
                    // Forward passes true, which moves toward a lower page index.
                    OnArrowBtnClick(true);
                    break;
                case "Button_Backward":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True");
                    OnArrowBtnClick(false);
                    break;
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn");
                    // Hides this window and returns to the level window; OnHide then refreshes
                    // that window.
                    Hide();
                    Window<WndLevel>.Instance.Show();
                    break;
                default:
                    break;
            }
        }
        private void OnArrowBtnClick(bool isforward = true)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True");
            // Forward steps the index down by one and backward steps it up by one.
            mCurSelectItemIndex += isforward ? -1 : 1;
            // The clamp keeps the index between 0 and mTotalPage; MoveToCurrentIdx centers only
            // when the index is below the page count.
            mCurSelectItemIndex = Mathf.Clamp(mCurSelectItemIndex, 0, mTotalPage);
            MoveToCurrentIdx();
        }
        private void MoveToCurrentIdx()
        {
            // The arrow that would leave the book is hidden: with 3 pages, index 0 hides Forward
            // and index 2 hides Backward.
            bool isFirstPage = mCurSelectItemIndex.Equals(0);
            bool isLastPage = mCurSelectItemIndex.Equals(mTotalPage - 1);
            mButton_Forward.gameObject.SetActive(!isFirstPage);
            mButton_Backward.gameObject.SetActive(!isLastPage);
            if (mItemMonsterHandbookList != null && mCurSelectItemIndex < mItemMonsterHandbookList.Count)
            {
                // Centering fires OnCenter, which moves the selection to this page.
                center.CenterOn(mItemMonsterHandbookList[mCurSelectItemIndex].WndObject.transform);
            }
        }
        #endregion

        #region 数据处理
        protected override bool OnShow()
        {
            // Each show reloads the lock flags from GameDataManager before the base show runs.
            RefreshMonsterBook();
            return base.OnShow();
        }
        /// <summary>
        /// 刷新怪物图鉴
        /// </summary>
        /// <param name="reset">true表示将页面置顶</param>
        public void Show(bool reset)
        {
            base.Show();
            // With reset, the index returns to page 0 and the book is recentered there; without
            // it, the current page is kept.
            if (reset)
            {
                mCurSelectItemIndex = 0;//重置为起始页
                MoveToCurrentIdx();
            }
        }

        private void RefreshMonsterBook()
        {
            // A false lock flag counts as unlocked; e.g. 7 false flags out of 25 give "07/25".
            int showCount = Singleton<GameDataManager>.Instance.MonsterHandbookLock.FindAll(@lock => @lock.Equals(false)).Count;//计算已解锁怪物数量
            mLabelMonsterCount.text = string.Format(FORMATMONSTERCOUNT, showCount, mTotalMonsterCount);
            for (int i = 0; i < mItemMonsterHandbookList.Count; i++)
            {
                int startIndex = i * mPageSize;
                int leftCount = mPageSize;
                leftCount = startIndex + leftCount > mTotalMonsterCount ? mTotalMonsterCount - startIndex : leftCount;
                // Uses the same slicing as InitPanel, but passes only lock flags; the monster IDs
                // of each page stay as they were built on open.
                List<bool> monsterRecordLock = Singleton<GameDataManager>.Instance.MonsterHandbookLock.GetRange(startIndex, leftCount);
                mItemMonsterHandbookList[i].RefreshData(monsterRecordLock);
            }
        }
        #endregion

        protected override bool OnHide()
        {
            // The level window is refreshed only if it exists, so hiding this window never creates
            // it.
            if (Window<WndLevel>.Exist)
            {
                Window<WndLevel>.Instance.RefreshPanel();
            }
            return base.OnHide();
        }
        /// <summary>
        /// Static, so it needs no window instance. It scans every handbook entry and returns true
        /// at the first unlocked monster whose kill bonus is unclaimed and whose kill count has
        /// reached that monster's KillBonusAmount. It returns false otherwise, including for an
        /// empty handbook.
        /// </summary>
        public static bool HaveCanGetRewardMonster()
        {
            bool haveCanGetReward = false;
            for (int i = 0; i < Singleton<GameDataManager>.Instance.MonsterHandbook.Count; i++)
            {
                string id = Singleton<GameDataManager>.Instance.MonsterHandbook[i];
                bool LockState = Singleton<GameDataManager>.Instance.MonsterHandbookLock[i];
                if (!LockState)
                {
                    // The kill count is read at the first position of this ID, while the bonus
                    // flag is read at position i.
                    int index = Singleton<GameDataManager>.Instance.MonsterHandbook.IndexOf(id);
                    MONSTER monster = DataContainer<string, MONSTER>.Instance[id];
                    if(!Singleton<GameDataManager>.Instance.MonsterHandbookKillBonus[i] &&
                       Singleton<GameDataManager>.Instance.MonsterHandbookKillAmount[index] >= monster.KillBonusAmount)
                    {
                        haveCanGetReward = true;
                        break;
                    }
                }
            }
            return haveCanGetReward;
        }
    }
}
