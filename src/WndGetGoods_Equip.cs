/*
 * Shows up to five obtained reward items in fixed table slots, each with its localized name,
 * quality frame and icon, plus a quantity when it is above one. Slot controls are found once by
 * index suffix, and every slot starts hidden. Each Show call hides the slots again and fills one
 * slot per entry. Pressing a slot's quality frame opens the equipment detail window at that slot,
 * and releasing the press hides it.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndGetGoods_Equip : BaseWndGetGoods<WndGetGoods_Equip>
    {
        public override string PrefabName { get { return "WndGetGoods_Equip"; } }

        private const string mFormatItemNum = "X{0}";

        private UITable mTableGoodsList;
        /// <summary>
        /// Each array holds one entry per slot 0 to 4, and the table's first five children are
        /// those slots.
        /// </summary>
        private Transform[] mGoodsListChilds = new Transform[5];

        private UILabel[] mLabelGoodsNames = new UILabel[5];
        private UISprite[] mSpriteGoodsQualitys = new UISprite[5];
        private UISprite[] mSpriteGoodsIcons = new UISprite[5];
        private UILabel[] mLabelGoodsNums = new UILabel[5];
        /// <summary>
        /// Item data shown in each slot, read back when that slot is pressed.
        /// </summary>
        private ITEM_MAP[] mItemMaps = new ITEM_MAP[5];

        public override void RegisterControl()
        {
            mTableGoodsList = Table("Table_GoodsList");
            for (int i = 0; i < 5; i++)
            {
                mGoodsListChilds[i] = mTableGoodsList.transform.GetChild(i);
                mLabelGoodsNames[i] = Label("Label_ItemName_" + i);
                mSpriteGoodsQualitys[i] = Sprite("Sprite_Quality_" + i);
                mSpriteGoodsIcons[i] = Sprite("Sprite_Icon_" + i);
                mLabelGoodsNums[i] = Label("Label_ItemCount_" + i);
            }
            ResetAllItem();
        }

        private void ResetAllItem()
        {
            for (int i = 0; i < 5; i++)
            {
                mGoodsListChilds[i].gameObject.SetActive(false);
                mLabelGoodsNames[i].text = string.Empty;
                mLabelGoodsNums[i].text = string.Empty;
            }
        }

        public override void Show(List<string> itemmapids, List<int> itemnums)
        {
            // Names and counts are paired by index, so lists of different length show nothing;
            // each list must hold at most five entries, one per slot.
            if (!itemmapids.Count.Equals(itemnums.Count))
            {
                return;
            }
            ResetAllItem();
            for (int i = 0; i < itemmapids.Count; i++)
            {
                var item = DataContainer<string, ITEM_MAP>.Instance.Items[itemmapids[i]];
                int itemnum = itemnums[i];
                // A null entry leaves its slot hidden, and later entries still use their own slot
                // index.
                if (item == null)
                {
                    continue;
                }
                mGoodsListChilds[i].gameObject.SetActive(true);
                mLabelGoodsNames[i].text = Localization.Get(item.Name);
                mSpriteGoodsQualitys[i].spriteName = WndLuckDraw.GetQualitySpriteName(item);
                mSpriteGoodsIcons[i].spriteName = item.IconValue;
                // A count of 3 shows "X3"; a count of 0 or 1 leaves the label empty.
                mLabelGoodsNums[i].text = itemnum > 1 ? string.Format(mFormatItemNum, itemnum) : string.Empty;
                mItemMaps[i] = item;
            }
            Show();
            // Reposition runs after the slots are toggled so the table lays out the final set.
            mTableGoodsList.Reposition();
        }
        public override void Show(string itemmapid, int num = 0)
        {
            // Only the list form of Show is supported by this window.
            throw new System.NotSupportedException();
        }
        public override void ResetPanel()
        {
        }

        public override void OnButtonOkClick()
        {
            Hide();
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                // Finds the slot whose quality sprite was pressed; a press elsewhere gives -1 and
                // opens nothing.
                var index = new List<UISprite>(mSpriteGoodsQualitys).FindIndex(sprite => sprite.gameObject.Equals(go));
                if (index != -1)
                {
                    WndEquipDetail.Instance.InitPanel(mItemMaps[index], go.transform.position, new Vector2(86, 78), 0, false);
                    WndEquipDetail.Instance.Show();
                }
            }
            else
            {
                // Any release hides the detail window, even one that began outside a slot.
                WndEquipDetail.Instance.Hide();
            }
        }
    }
}
