/*
 * Lists the drops of a sweep together with a times label, drawing each drop with a pooled
 * ItemItemSweepResult. Ten items are made up front and parked, hidden, under the ItemCacheList
 * object; Init takes items from that stack or makes new ones, moves them into the grid and records
 * them as used, and Reset moves every used item back to the cache. Destroying this item first
 * resets it, then destroys everything in the stack.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class ItemSweepResult : WindowItem
    {
        private UILabel mLabelTimes;
        private UIScrollView mScrollViewItemSweepResult;
        private UIGrid mGridItemSweepResult;

        /// <summary>
        /// Items created on demand past this count also join the stack after Reset, so the pool can
        /// grow beyond ten.
        /// </summary>
        private const int mCacheCount = 10;
        private int mTimes;
        private List<DropMsg> mDropMsgList;

        private Transform mCacheList;
        private Stack<ItemItemSweepResult> mItemItemSweepResultCacheStack = new Stack<ItemItemSweepResult>();
        private List<ItemItemSweepResult> mUseItemItemSweepResultList = new List<ItemItemSweepResult>();
        public ItemSweepResult(WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            // RegisterControl must run first, since InitItem parents the pooled items under
            // mCacheList.
            RegisterControl();
            InitItem();
        }

        public override string PrefabName
        {
            get
            {
                return "ItemSweepResult";
            }
        }
        private void InitItem()
        {
            mUseItemItemSweepResultList = new List<ItemItemSweepResult>();
            mItemItemSweepResultCacheStack = new Stack<ItemItemSweepResult>();
            for (int i = 0; i < mCacheCount; i++)
            {
                ItemItemSweepResult item = new ItemItemSweepResult(this, mCacheList.gameObject, null);
                item.WndObject.SetActive(false);                
                mItemItemSweepResultCacheStack.Push(item);
            }
        }
        private void RegisterControl()
        {
            mLabelTimes = Label("Label_Times");
            mScrollViewItemSweepResult = ScrollView("ScrollView_ItemSweepResult");
            mGridItemSweepResult = Grid("Grid_ItemSweepResult");
            mCacheList = Helper.Find(mScrollViewItemSweepResult.transform, "ItemCacheList");
        }
        public void Reset()
        {
            mTimes = 0;
            if(null != mDropMsgList)
            {
                // Clearing empties the very list passed to Init, not a copy.
                mDropMsgList.Clear();
            }
            ResetItemItemSweepResult();
        }
        private void ResetItemItemSweepResult()
        {
            // Each item loses its drop data, moves back under the cache object, leaves the grid
            // and is hidden before being pushed, so a later pop finds it detached and inactive.
            foreach(ItemItemSweepResult item in mUseItemItemSweepResultList)
            {
                item.Reset();
                Helper.AddChild(item.WndObject, mCacheList.gameObject);
                mGridItemSweepResult.RemoveChild(item.WndObject.transform);
                item.WndObject.SetActive(false);              
                mItemItemSweepResultCacheStack.Push(item);                
            }
            mUseItemItemSweepResultList.Clear();
            ScorllViewRePosition();
        }
        /// <summary>
        /// Init appends to whatever items are already shown, so calling it twice without Reset in
        /// between lists both sets.
        /// </summary>
        public void Init(int times,List<DropMsg> dropmsglist)
        {
            mTimes = times;
            mDropMsgList = dropmsglist;
            BindingData();
        }
        private void BindingData()
        { 
            // The localized text is a format string that receives mTimes as its first argument.
            mLabelTimes.text= string.Format(Localization.Get("1220024"), mTimes);
            ShowDropList();
        }
        private void ShowDropList()
        {
            foreach (DropMsg dropmsg in mDropMsgList)
            {
                ItemItemSweepResult item = GenerateItemItemSweepResult();
                item.InitGoods(dropmsg);
                Helper.AddChild(item.WndObject, mGridItemSweepResult.gameObject);
                mGridItemSweepResult.AddChild(item.WndObject.transform);
                item.WndObject.SetActive(true);
                mUseItemItemSweepResultList.Add(item);
            }
            ScorllViewRePosition();
        }
        private void ScorllViewRePosition()
        {
            // Smooth animation is turned off so the grid snaps into place at once, then turned
            // back on; the scroll view is then returned to its start.
            mGridItemSweepResult.animateSmoothly = false;
            mGridItemSweepResult.repositionNow = true;
            mGridItemSweepResult.Reposition();
            mGridItemSweepResult.animateSmoothly = true;
            mScrollViewItemSweepResult.ResetPosition();
        }
        private ItemItemSweepResult GenerateItemItemSweepResult()
        {
            ItemItemSweepResult item = null;
            if (mItemItemSweepResultCacheStack.Count > 0)
            {
                item = mItemItemSweepResultCacheStack.Pop();
            }
            else
            {
                item = new ItemItemSweepResult(this, mCacheList.gameObject, null);
            }
            return item;
        }
        protected override void OnDestroy()
        {
            DestroyItemItemSweepResult();
            base.OnDestroy();
        }
        private void DestroyItemItemSweepResult()
        {
            // Reset first returns every used item to the stack, so the loop below destroys all
            // items ever made, not just the idle ones.
            Reset();
            foreach (ItemItemSweepResult item in mItemItemSweepResultCacheStack)
            {
                item.Destroy();
            }
        }
    }
}
