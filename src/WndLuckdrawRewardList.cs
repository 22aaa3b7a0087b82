using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    /// <summary>
    /// 抽奖获得物品列表.
    /// </summary>
    public class WndLuckdrawRewardList : Window<WndLuckdrawRewardList>
    {

        /// <summary>
        /// The M grid luckdraw reward list.
        /// </summary>
        private UIGrid mGridLuckdrawRewardList;

        /// <summary>
        /// The M scroll view luckdraw reward list.
        /// </summary>
        private UIScrollView mScrollViewLuckdrawRewardList;

        /// <summary>
        /// The M U ILoop drah.
        /// </summary>
        private UILoopDrag mUILoopDrah;

        /// <summary>
        /// 奖励列表.
        /// </summary>
        private List<DropMsg> mLuckdrawRewardList;

        /// <summary>
        /// The M unique list.
        /// </summary>
        private List<string> mUniqueList;

        /// <summary>
        /// The m window item list.
        /// </summary>
        private List<WindowItem> mWindowItemList;

        /// <summary>
        /// The m item data list.
        /// </summary>
        private List<List<DropMsg>> mItemDataList;


        /// <summary>
        /// Gets the name of the prefab.
        /// </summary>
        /// <value>The name of the prefab.</value>
        public override string PrefabName
        {
            get { return "WndLuckdrawRewardList"; }
        }

        /// <summary>
        /// Open the specified luckdrawrewardlist and uniquelist.
        /// </summary>
        /// <param name="luckdrawrewardlist">Luckdrawrewardlist.</param>
        /// <param name="uniquelist">Uniquelist.</param>
        public void Open(List<DropMsg> luckdrawrewardlist, List<string> uniquelist)
        {
            this.mLuckdrawRewardList = luckdrawrewardlist;

            this.mUniqueList = uniquelist;

            // Both lists must be set before Open, because OnOpen runs InitPanel, which reads
            // mLuckdrawRewardList.Count and passes mUniqueList to every row.
            Open();
        }



        /// <summary>
        /// Raises the open event.
        /// </summary>
        protected override bool OnOpen()
        {
            this.RegisterControl();

            this.InitPanel();

            return base.OnOpen();
        }

        /// <summary>
        /// Registers the control.
        /// </summary>
        private void RegisterControl()
        {
            this.mScrollViewLuckdrawRewardList = this.ScrollView("ScrollView_LuckdrawRewardList");

            this.mGridLuckdrawRewardList = this.Grid("Grid_LuckdrawRewardList");

            this.mUILoopDrah = this.mGridLuckdrawRewardList.GetComponent<UILoopDrag>();
        }

        /// <summary>
        /// Inits the panel.
        /// </summary>
        private void InitPanel()
        {
            this.mItemDataList = new List<List<DropMsg>>();

            this.mWindowItemList = new List<WindowItem>();

            // Rewards are laid out three per row, so the row count rounds up. For example, 7
            // rewards give 7 / 3 + 1 = 3 rows, and an empty list gives 0 rows.
            int total = this.mLuckdrawRewardList.Count % 3 == 0 ? this.mLuckdrawRewardList.Count / 3 : (this.mLuckdrawRewardList.Count / 3 + 1);

            int itemIndex = 0;
            for (int i = 0; i < total; i++)
            {
                List<DropMsg> drop = null;
                if (i < total - 1)
                {
                    drop = this.mLuckdrawRewardList.GetRange(i * 3, 3);
                }
                else
                {
                    // The last row takes the remainder. For example, 7 rewards leave 7 % 3 = 1
                    // item in row 3, while an exact multiple of three fills it with 3.
                    drop = this.mLuckdrawRewardList.GetRange(i * 3, this.mLuckdrawRewardList.Count % 3 == 0 ? 3 : this.mLuckdrawRewardList.Count % 3);
                }

                // Row objects are built only while itemIndex <= mDisplayCount, so at most
                // mDisplayCount + 1 rows exist. Later rows keep only their data and are shown by
                // reusing built rows through OnItemDragChange.
                if (itemIndex <= this.mUILoopDrah.mDisplayCount)
                {
                    ItemLuckdrawRewardList itemLuckdrawRewardList = new ItemLuckdrawRewardList(this, this.mGridLuckdrawRewardList.gameObject);
                    itemLuckdrawRewardList.Init(drop, this.mUniqueList);
                    this.mWindowItemList.Add(itemLuckdrawRewardList);
                }

                this.mItemDataList.Add(drop);
                itemIndex++;
            }

            this.mUILoopDrah.Init(this.mWindowItemList, total);
            this.mUILoopDrah.onItemDragChange = this.OnItemDragChange;

            this.mGridLuckdrawRewardList.Reposition();
            this.mScrollViewLuckdrawRewardList.ResetPosition();
        }

        /// <summary>
        /// Raises the item drag change event.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="item">Item.</param>
        /// <param name="dataIndex">Data index.</param>
        private void OnItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemLuckdrawRewardList itemLuckdrawRewardList = item as ItemLuckdrawRewardList;
            if (itemLuckdrawRewardList == null)
            {
                return;
            }

            // dataIndex is a row index into mItemDataList and must be below the total passed to
            // mUILoopDrah.Init.
            List<DropMsg> drop = this.mItemDataList[dataIndex];
            itemLuckdrawRewardList.Init(drop, this.mUniqueList);
        }

        /// <summary>
        /// Raises the close event.
        /// </summary>
        protected override bool OnClose()
        {
            this.ReleaseAll();

            return base.OnClose();
        }

        /// <summary>
        /// Releases all.
        /// </summary>
        private void ReleaseAll()
        {
            // The drag callback is detached before the row data is set to null, so a late drag
            // event cannot index a null mItemDataList.
            this.mUILoopDrah.onItemDragChange = null;

            this.mLuckdrawRewardList = null;

            this.mUniqueList = null;

            this.mItemDataList = null;

            foreach (WindowItem info in this.mWindowItemList)
            {
                info.Destroy();
            }
            // Rows are destroyed first and then the list is emptied, so a later close does not
            // destroy them twice.
            this.mWindowItemList.Clear();
        }

        /// <summary>
        /// Raises the clicked event.
        /// </summary>
        /// <param name="go">Go.</param>
        protected override void OnClicked(GameObject go)
        {
            string str = go.name;
            switch (str)
            {
                    //关闭.
                    case "Button_Close":

                    this.OnCloseClick();

                        break;
            }
        }

        /// <summary>
        /// Raises the close click event.
        /// </summary>
        private void OnCloseClick()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.kUISound);

            this.Close();
        }
    }
}
