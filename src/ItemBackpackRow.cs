/*
 * Builds one row of backpack slots. It creates a constant count of ItemBackpack items under its
 * grid and binds a list of equipment entities or "id|amount" strings to them. Slots are filled in
 * order, the rest are hidden, and the grid is then repositioned.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia.Deploy;
namespace BeldeVia
{
    public class ItemBackpackRow : WindowItem
    {
        public ItemBackpackRow(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            // Must run before InitItem, which parents each slot to mGrid's game object.
            RegisterControl();
             
            InitItem();
        }

        public override string PrefabName
        {
            get
            {
                return "ItemBackpackRow";
            }
        }

        private UIGrid mGrid;

        void RegisterControl()
        {
            mGrid = Grid("Grid_ItemBackpackRow");
        }


        private List<WindowItem> mItemList = new List<WindowItem>();
        void InitItem()
        {
            // Creates exactly BACKPACKAMOUNTPERROW slots once; BindingData reuses them and never
            // adds more.
            for (int item = 0; item < WndBackpack.BACKPACKAMOUNTPERROW; ++item)
            {
                ItemBackpack itemEntoy = new ItemBackpack(this, mGrid.gameObject, null);
                mItemList.Add(itemEntoy);
            }
        }
        public void BindingData(List<EquipmentDataEntity> equipdata)
        {
            for (int item = 0; item < WndBackpack.BACKPACKAMOUNTPERROW; ++item)
            {
                ItemBackpack bp = mItemList[item] as ItemBackpack;
                // With 3 entries, slots 0 to 2 are filled and shown and the rest hidden. Entries
                // past the slot count are ignored, and an empty list hides every slot.
                if (equipdata.Count > item)
                {
                    bp.SetItemData(equipdata[item]);
                    bp.SetVisible(true);
                }
                else
                {
                    bp.SetVisible(false);
                }

            }
            // Reposition runs after all visibility changes, so the grid lays out the final set.
            mGrid.Reposition();
        }

        /// <summary>
        /// string data = "itemId|Amount"
        /// </summary>
        /// <param name="items"></param>
        public void BindingData(List<string> items)
        {
            for (int item = 0; item < WndBackpack.BACKPACKAMOUNTPERROW; ++item)
            {
                ItemBackpack bp = mItemList[item] as ItemBackpack;
                if (items.Count > item)
                {
                    bp.SetItemData(items[item]);
                    bp.SetVisible(true);
                }
                else
                {
                    bp.SetVisible(false);
                }

            }
            mGrid.Reposition();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The slots are destroyed explicitly, after the base teardown.
            ReleaseAll();
        }

        void ReleaseAll()
        {
            foreach (WindowItem item in mItemList)
            {
                item.Destroy();
            }
        }

        public WindowItem GetFirstItem()
        {
            // Returns null when no slots exist; otherwise returns the first slot, even if it is
            // hidden.
            if (mItemList != null && mItemList.Count > 0)
            {
                return mItemList[0];
            }
            return null;
        }


    }
}
