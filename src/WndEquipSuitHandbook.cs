/*
 * Shows a handbook window listing equipment suits and a label counting completed suits out of all
 * suit definitions. On open, GetAllEquipSuit groups every equipment record by its SuitId into a
 * static dictionary. Suits are then sorted, and a small set of reusable item views is handed to
 * the UILoopDrag on the grid, which calls OnItemDragChange to rebind a view to the suit at a given
 * data index. On show, the views refresh and the completion label is recomputed, and closing
 * destroys the views and empties the shared dictionary. The static HaveCanGetRewardEquipSuit uses
 * the same grouping to set a reward flag and refresh markers in other windows.
 */
using System.Collections.Generic;
using System.Linq;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndEquipSuitHandbook : Window<WndEquipSuitHandbook>
    {
        private UILabel                                        mLabelEquipSuitAmount;
        private UIScrollView                                   mScrollViewEquipSuitHandbook;
        private UIGrid                                         mGridEquipSuitHandbook;
        private UILoopDrag                                     mUILoopDrah;
        /// <summary>
        /// Filled as completed/total, e.g. 3 completed of 10 suits gives "3/10".
        /// </summary>
        private readonly string                                FORMATCOMPLETESUITAMOUNT = "{0}/{1}";
        /// <summary>
        /// Counts every suit definition, including suits with no equipment, so it can exceed the
        /// number of rows shown.
        /// </summary>
        private          int                                   mEquipSuitTotal;
        private          List<WindowItem>                      mItemEquipSuitHandbookList                 = new List<WindowItem>();
        /// <summary>
        /// Maps consecutive display indexes 0..n-1 to suits that have at least one equipment piece;
        /// OnItemDragChange looks rows up here.
        /// </summary>
        private          Dictionary<int, Suit>                 mEquipSuitSortDir;
        /// <summary>
        /// Set by HaveCanGetRewardEquipSuit; true once any suit is both marked obtainable and fully
        /// owned.
        /// </summary>
        public           static bool                           HaveCanGetEquipSuit;
        /// <summary>
        /// Shared by the window and the static reward check, keyed by SuitId; built lazily by
        /// GetAllEquipSuit and emptied by ReleaseAll.
        /// </summary>
        private static   Dictionary<string, List<Equipment>>   mEquipSuitDir                              = null;
        public override  string                                PrefabName => "WndEquipSuitHandbook";

        protected override void OnClicked(GameObject go)
        {
            var goName = go.name;
            switch (goName)
            {
                    case "Button_Close":
                        OnCloseClick();
                        break;
            }
        }

        private void OnCloseClick()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
            Hide();
        }

        protected override bool OnOpen()
        {
            RegisterControl();
            InitPanel();
            return base.OnOpen();
        }

        private void RegisterControl()
        {
            mLabelEquipSuitAmount = Label("Label_EquipSuitAmount");
            mScrollViewEquipSuitHandbook = ScrollView("ScrollView_EquipSuitHandbook");
            mGridEquipSuitHandbook = Grid("Grid_EquipSuitHandbook");
            mUILoopDrah = mGridEquipSuitHandbook.GetComponent<UILoopDrag>();
        }
        
        private void InitPanel()
        {
            // Must run before the loop below, which looks suits up in mEquipSuitDir.
            GetAllEquipSuit();
            List<Suit> suits = SortSuit();
            mItemEquipSuitHandbookList = new List<WindowItem>();
            mEquipSuitSortDir = new Dictionary<int, Suit>();
            mEquipSuitTotal = suits.Count;
            int showCount = 0;
            int addCount = 0;
            foreach (var suit in suits)
            {
                string suitId = suit.ID;
                List<Equipment> equipments = null;
                if (mEquipSuitDir.TryGetValue(suitId, out equipments))
                {
                    // Creates views only while addCount <= mDisplayCount, so with mDisplayCount 5
                    // at most 6 views exist; later suits are only indexed and shown by rebinding.
                    if (addCount <= mUILoopDrah.mDisplayCount)
                    {
                        ItemEquipSuitHandbook itemEquipSuitHandbook = new ItemEquipSuitHandbook(new KeyValuePair<Suit, List<Equipment>>(suit, equipments), this, mGridEquipSuitHandbook.gameObject);
                        mItemEquipSuitHandbookList.Add(itemEquipSuitHandbook);
                        addCount++;
                    }
                    // Runs for every suit with equipment, so indexes stay contiguous even when
                    // suits without equipment are skipped.
                    mEquipSuitSortDir.Add(showCount++, suit);
                }
            }
            // Passes the pooled views and the total data count so the loop drag knows how many
            // rows to scroll through.
            mUILoopDrah.Init(mItemEquipSuitHandbookList, mEquipSuitSortDir.Count);
            mUILoopDrah.onItemDragChange = OnItemDragChange;
            mGridEquipSuitHandbook.Reposition();
            mScrollViewEquipSuitHandbook.ResetPosition();
        }

        private void OnItemDragChange(GameObject parent, WindowItem item, int dataIndex)
        {
            ItemEquipSuitHandbook itemEquipSuitHandbook = item as ItemEquipSuitHandbook;
            if (itemEquipSuitHandbook == null)
            {
                return;
            }
            // dataIndex is expected to lie within 0..Count-1 as given to Init; the indexer throws
            // for any other key.
            Suit suit = mEquipSuitSortDir[dataIndex];
            itemEquipSuitHandbook.InitItem(new KeyValuePair<Suit, List<Equipment>>(suit, mEquipSuitDir[suit.ID]));
        }

        /// <summary>
        /// 装备套装排序
        /// </summary>
        private List<Suit> SortSuit()
        {
            // Copies the suit values into a new list that is then sorted in place.
            List<Suit> clonesuitlist = new List<Suit>();
            foreach (var v in DataContainer<string, Suit>.Instance.Items)
            {
                clonesuitlist.Add(v.Value);
            }
            // Ascending by Sort; List.Sort is unstable, so suits with equal Sort values may come
            // out in any order.
            clonesuitlist.Sort((suit1, suit2) =>
                             {
                                 return suit1.Sort.CompareTo(suit2.Sort);
                             });
            return clonesuitlist;
        }
        /// <summary>
        /// 获取ALL装备
        /// </summary>
        private static void GetAllEquipSuit()
        {
            // Rebuilds only when missing or empty, which is the case after ReleaseAll has cleared
            // it on close.
            if (mEquipSuitDir == null || mEquipSuitDir.Count.Equals(0))
            {
                mEquipSuitDir = new Dictionary<string, List<Equipment>>();
                foreach (var v in DataContainer<string, Equipment>.Instance.Items)
                {
                    Equipment equipment = v.Value;
                    // Equipment without a suit is left out of the grouping.
                    if (string.IsNullOrEmpty(equipment.SuitId))
                    {
                        continue;
                    }
                    if (!mEquipSuitDir.ContainsKey(equipment.SuitId))
                    {
                        mEquipSuitDir.Add(equipment.SuitId, new List<Equipment>());
                    }
                    // Each piece of a suit is appended in the order the container yields it.
                    mEquipSuitDir[equipment.SuitId].Add(equipment);
                }
            }
        }

        protected override bool OnShow()
        {
            RefreshItem();
            return base.OnShow();
        }

        private void RefreshItem()
        {
            int completeSuitAmount = 0;
            foreach (var item in mItemEquipSuitHandbookList)
            {
                ItemEquipSuitHandbook itemEquipSuitHandbook = item as ItemEquipSuitHandbook;
                // Refreshes the data shown by each pooled view.
                itemEquipSuitHandbook.RefreshData();
            }
            foreach (var suit in mEquipSuitSortDir.Values)
            {
                // A suit counts as complete when its entry in EquipSuitCanGetDir is false or every
                // piece is owned; a suit ID missing from that dictionary makes the indexer throw.
                if (!Singleton<GameDataManager>.Instance.EquipSuitCanGetDir[suit.ID] || ExitsFullSuit(mEquipSuitDir[suit.ID]))
                {
                    completeSuitAmount++;
                }
            }
            mLabelEquipSuitAmount.text = string.Format(FORMATCOMPLETESUITAMOUNT, completeSuitAmount, mEquipSuitTotal);
        }

        protected override bool OnClose()
        {
            ReleaseAll();
            return base.OnClose();
        }

        private void ReleaseAll()
        {
            foreach (var itemEquipSuitHandbook in mItemEquipSuitHandbookList)
            {
                itemEquipSuitHandbook.Destroy();
            }
            mItemEquipSuitHandbookList.Clear();
            mEquipSuitTotal = 0;
            // Emptying the static grouping makes the next open or reward check rebuild it from the
            // equipment container.
            mEquipSuitDir.Clear();
            mEquipSuitSortDir.Clear();
        }
        
        /// <summary>
        /// 是否有可获得SUIT奖励:有True, 没有Flase;
        /// </summary>
        public static void HaveCanGetRewardEquipSuit()
        {
            // Reset first so the result reflects only this scan.
            HaveCanGetEquipSuit = false;
            GetAllEquipSuit();
            foreach (var kv in DataContainer<string,Suit>.Instance.Items)
            {
                var suitId = kv.Key;
                List<Equipment> equipments = null;
                // Suits with no equipment pieces are skipped and cannot set the flag.
                if (mEquipSuitDir.TryGetValue(suitId, out equipments))
                {
                    // The flag is overwritten on each suit, but the break below stops at the first
                    // true value, so it ends true if any suit qualifies.
                    HaveCanGetEquipSuit = Singleton<GameDataManager>.Instance.EquipSuitCanGetDir[suitId] && ExitsFullSuit(equipments);
                    
                    if (HaveCanGetEquipSuit)
                    {
                        break;
                    }
                }
            }
            // Each window is refreshed only if it currently exists, so that its marker matches the
            // new flag.
            if (WndMain.Exist)
            {
                WndMain.Instance.ShowEquipPoint();
            }
            if (WndEquipment.Exist)
            {
                WndEquipment.Instance.ShowEquipSuitPoint();
            }
        }

        /// <summary>
        /// Returns true only if every piece is found in the backpack or among equipped items; an
        /// empty list returns true.
        /// </summary>
        private static bool ExitsFullSuit(List<Equipment> equipments)
        {
            foreach (var item in equipments)
            {
                var flag = false;
                foreach (var key in Singleton<GameDataManager>.Instance.EquipmentBackpack.Keys)
                {
                    // Backpack keys carry the equipment ID before the first '|', e.g. a key
                    // "1001|3" matches item ID "1001".
                    var keyarr = key.Split('|');
                    var keyId = keyarr[0];
                    if (keyId.Equals(item.ID))
                    {
                        flag = true;
                        break;
                    }
                }
                if(!flag)
                {
                    // Searched only when the backpack has no match; the break leaves just the
                    // inner loop, so the remaining equipped groups are still visited.
                    foreach (var v in Singleton<GameDataManager>.Instance.CurEquiped)
                    {
                        var lit = v.Value;
                        foreach (var kvv in lit)
                        {
                            if (kvv.Value._Equipment.ID.Equals(item.ID))
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                }
                if (!flag)
                {
                    // One missing piece is enough to make the suit incomplete.
                    return false;
                }
            }
            return true;
        }
    } //WndEquipSuitHandbook
}
