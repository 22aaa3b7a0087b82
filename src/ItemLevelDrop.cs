/*
 * Builds a drop-item cell from an ITEM_MAP id: its icon, an optional quality frame, and a
 * subscript shown only for equipment of family CH. While the cell is held down, the shared
 * WndEquipDetail panel is shown beside it, and releasing the cell hides it. The id is also sorted
 * into gold, diamond or equipment.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 关卡掉落Item类。
    /// </summary>
    public class ItemLevelDrop : WindowItem
    {
        #region 构造函数...

        public ItemLevelDrop(WindowBase owner, GameObject parent, string rename, string id)
            : base(owner, parent, rename)
        {
            this.mSprite_Icon = Sprite("Sprite_Icon");
            this.mSprite_Subscript = Sprite("Sprite_Subscript");
            this.mItem = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[id];
            this.mSprite_Icon.spriteName = mItem.IconValue;
            this.mSprite_Subscript.gameObject.SetActive(false);

            this.mSprite_Quality = Sprite("Sprite_Quality");
            // The quality sprite may be absent from the prefab. When it is found, its name comes
            // from WndLuckDraw.GetQualitySpriteName for this item.
            if (this.mSprite_Quality != null)
            {
                this.mSprite_Quality.spriteName = WndLuckDraw.GetQualitySpriteName(mItem);
                this.mSprite_Quality.gameObject.SetActive(true);
            }

            // The subscript, hidden above, comes back only when two things hold. The item's type
            // must be Equipment, and the Equipment record under its BagItemResID must have a Type
            // string equal to the number of Equipment_Family.CH.
            if ((mItem.TypeValue.Equals((uint)ItemType.Equipment))
                && DataContainer<string, Deploy.Equipment>.Instance.Items[mItem.BagItemResID].Type == ((int)Equipment_Family.CH).ToString())
            {
                this.mSprite_Subscript.gameObject.SetActive(true);
            }

            this.mID = id;
            // Ids "1" and "2" map to gold and diamond; any other id counts as equipment.
            switch (mID)
            {
                case "1":
                    this.mLevelDropItemType = ELevelDropItemType.EDT_Gold;
                    break;
                case "2":
                    this.mLevelDropItemType = ELevelDropItemType.EDT_Diamond;
                    break;
                default:
                    this.mLevelDropItemType = ELevelDropItemType.EDT_Equipment;
                    break;
            }
        }

        #endregion

        #region Method

        public override string PrefabName
        {
            get { return "ItemLevelDrop"; }
        }
        /// <summary>
        /// state is true on press and false on release, so the detail panel stays up only while the
        /// cell is held.
        /// </summary>
        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                ShowItemDetail();
            }
            else
            {
                HideItemDetail();
            }
        }
        private void ShowItemDetail()
        {
            // The cell's world position is passed so that the panel is placed relative to this
            // cell.
            WndEquipDetail.Instance.InitPanel(mItem, this.mWndObject.transform.position, new Vector2(86, 78), 0, false);
            WndEquipDetail.Instance.Show();
        }

        private void HideItemDetail()
        {
            // On release the panel is hidden only if it is currently visible.
            if (WndEquipDetail.Instance.IsVisible)
            {
                WndEquipDetail.Instance.Hide();
            }
        }
        #endregion

        #region Field
        private UISprite mSprite_Icon;
        private UISprite mSprite_Quality;
        private UISprite mSprite_Subscript;
        private string mID;
        private ELevelDropItemType mLevelDropItemType;
        private Deploy.ITEM_MAP mItem;
        #endregion
    }
}
