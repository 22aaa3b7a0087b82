/*
 * An item cell built from an item id and a count. The constructor looks up the item data, sets the
 * icon, count and quality frame, and classifies the id as gold, diamond or equipment. Pressing the
 * cell opens WndEquipDetail at the cell's position and releasing it hides the panel, so the detail
 * shows only while the cell is held.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemGoods : WindowItem
    {
        public override string PrefabName { get { return "Item_Goods"; } }

        UISprite mSprite_Icon;

        // 品质底框
        UISprite mSprite_Quality;
        UILabel mLabelNum;

        string mID;
        ELevelDropItemType mLevelDropItemType;
        Deploy.ITEM_MAP mItem;
        public ItemGoods(WindowBase owner, GameObject parent, string rename, string id, int num)
            : base(owner, parent, rename)
        {
            mLabelNum = Label("Label_Num");            
            mLabelNum.text = num.ToString();

            mSprite_Icon = Sprite("Sprite_Icon");

            mItem = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[id];

            mSprite_Icon.spriteName = mItem.IconValue;


            mSprite_Quality = Sprite("Sprite_Quality");
            // Only the quality sprite is null-checked, so prefabs without a quality frame still
            // build; the icon lookup has no such check.
            if (mSprite_Quality != null)
            {
                mSprite_Quality.spriteName = WndLuckDraw.GetQualitySpriteName(mItem);
                mSprite_Quality.gameObject.SetActive(true);
            }
            mID = id;

            // Ids "1" and "2" are reserved for gold and diamond, and every other id counts as
            // equipment.
            switch (mID)
            {
                case "1":
                    mLevelDropItemType = ELevelDropItemType.EDT_Gold;
                    break;
                case "2":
                    mLevelDropItemType = ELevelDropItemType.EDT_Diamond;
                    break;
                default:
                    mLevelDropItemType = ELevelDropItemType.EDT_Equipment;
                    break;
            }
            
        }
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
            WndEquipDetail.Instance.InitPanel(mItem, mWndObject.transform.position, new Vector2(86f, 78f), 0, false);
            WndEquipDetail.Instance.Show();
        }

        private void HideItemDetail()
        {
            // Hide is skipped when the panel is already hidden, for example on a release after
            // something else has closed it.
            if (WndEquipDetail.Instance.IsVisible)
            {
                WndEquipDetail.Instance.Hide();
            }
        }
    }
}
