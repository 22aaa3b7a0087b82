/*
 * Shows sweep results as a list with one entry per team, reusing entry objects from a pool. OnOpen
 * finds the scroll view, the grid and a CacheList holder, then builds ten hidden entries and parks
 * them under CacheList. Show(droplists) takes an entry for each drop list, adds that list's items
 * to GameDataManager, fills the entry and moves it into the grid, then opens the window and resets
 * the scroll. Hiding returns the used entries to the pool, and closing also destroys the pooled
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class WndSweepResult : Window<WndSweepResult>
    {
        public override string PrefabName
        {
            get
            {
                return "WndSweepResult";
            }
        }

        private UIScrollView mScrollViewSweepResult;

        private UIGrid mGridSweepResultList;

        /// <summary>
        /// Idle entries waiting to be reused. Reset moves entries from mUseItemSweepResultList back
        /// onto this stack.
        /// </summary>
        private Stack<ItemSweepResult> mItemSweepResultStack = new Stack<ItemSweepResult>();
        private List<ItemSweepResult> mUseItemSweepResultList = new List<ItemSweepResult>();
        /// <summary>
        /// Number of entries InitPanel builds in advance. Show still creates more when there are
        /// more teams than pooled entries, and Reset pushes those extras here too, so the pool can
        /// grow past this count.
        /// </summary>
        private int mCacheCount = 10;
        private Transform mCachaList;

        protected override bool OnOpen()
        {
            RegisterControl();
            InitPanel();
            return base.OnOpen();
        }

        private void RegisterControl()
        {
            mScrollViewSweepResult = ScrollView("ScrollView_SweepResult");
            mGridSweepResultList = Grid("Grid_SweepResult");

            // Idle entries are parked under this CacheList child rather than under the grid.
            mCachaList = Helper.Find(mScrollViewSweepResult.transform, "CacheList");
        }

        private void InitPanel()
        {
            // The stack is replaced here, so each open starts from a fresh pool of mCacheCount
            // entries.
            mItemSweepResultStack = new Stack<ItemSweepResult>();
            for (int i = 0; i < mCacheCount; i++)
            {
                ItemSweepResult temp = new ItemSweepResult(this, mCachaList.gameObject);
                temp.WndObject.SetActive(false);
                mItemSweepResultStack.Push(temp);
            }
        }

        protected override void OnClicked(GameObject go)
        {
            string strName = go.name;

            switch (strName)
            {
                case "Button_Sure":
                    ClickSure();
                    break;

                case "Button_Close":
                    ClickClose();
                    break;
            }
        }

        void ClickClose()
        {
            AudioManager.Instance.Play("Audio_Button_Rreturn",3);
            Hide(); 
        }

        void ClickSure()
        {
            AudioManager.Instance.Play("Audio_Button_True",3);
            Hide();
        }

        protected override bool OnHide()
        {
            Reset();
            return base.OnHide();
        }

        void Reset()
        {
            // Each used entry is cleared, hidden, pushed back to the pool and reparented to
            // CacheList before the list is emptied.
            foreach (ItemSweepResult item in mUseItemSweepResultList)
            {
                item.Reset();
                item.WndObject.SetActive(false);
                mItemSweepResultStack.Push(item);
                Helper.AddChild(item.WndObject, mCachaList.gameObject);

            }
            mUseItemSweepResultList.Clear();
            
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        void ReleaseAll()
        {
            // Reset first moves the used entries onto the stack, so the loop below also destroys
            // entries that were on display.
            Reset();
            foreach (ItemSweepResult item in mItemSweepResultStack)
            {
                item.Destroy();
            }
        }

        public void Show(List<List<BeldeVia.Deploy.DropMsg>> droplists)
        {
            // teamId counts from 1: the first drop list is shown as team 1 and the third as team
            // 3.
            int teamId = 0;
            foreach (var curDropList in droplists)
            {
                teamId++;
                var temp = curDropList;
                // The raw list is replaced by the result of Helper.GetDropItems, and that same
                // list is both credited and displayed.
                temp = Helper.GetDropItems(temp);
                // The drops are added to the player's item map when they are displayed, so calling
                // Show twice with the same lists adds the items twice.
                GetGoods(temp);
                ItemSweepResult temp1 = GenerateASweepResultItem();
                temp1.WndObject.SetActive(true);
                temp1.Init(teamId, temp);
                Helper.AddChild(temp1.WndObject, mGridSweepResultList.gameObject);
                mUseItemSweepResultList.Add(temp1);
            }
            // The base Show runs only after all entries are placed; then the grid is laid out and
            // the scroll is reset.
            Show();
            ScorllViewRePosition();
        }

        void GetGoods(List<BeldeVia.Deploy.DropMsg> curdroplist)
        {
            foreach (var item in curdroplist)
            {
                GameDataManager.Instance.AddItemMap(item.DropID, item.Number);
            }
        }

        void ScorllViewRePosition()
        {
            // The grid is repositioned without smooth animation so the entries are in place before
            // ResetPosition measures the content.
            mGridSweepResultList.animateSmoothly = false;
            mGridSweepResultList.Reposition();
            mGridSweepResultList.animateSmoothly = false;

            mScrollViewSweepResult.ResetPosition();
        }

        /// <summary>
        /// Pops a pooled entry if one is left; otherwise builds a new one under CacheList, which
        /// joins the pool on the next Reset.
        /// </summary>
        ItemSweepResult GenerateASweepResultItem()
        {
            ItemSweepResult temp = null;
            if (mItemSweepResultStack.Count > 0)
            {
                temp = mItemSweepResultStack.Pop();
            }
            else
            {
                temp = new ItemSweepResult(this, mCachaList.gameObject);
            }

            return temp;
        }

    }
}
