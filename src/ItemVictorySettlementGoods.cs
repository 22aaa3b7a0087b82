/*
 * Shows one item map entry on the victory settlement screen, with its icon, quality frame, an
 * optional count and a subscript for certain equipment. The data comes in through the constructor,
 * so InitGoods ignores its parameters, and holding the item opens the shared equipment detail
 * window until release.
 */
using System;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 胜利结算界面物品
    /// </summary>
    public class ItemVictorySettlementGoods : BaseGoods<ITEM_MAP>
    {
        private UISprite mSprite_Subscript;       

        private string mFormatItemAmount = "x{0}";

        public ItemVictorySettlementGoods(ITEM_MAP data, WindowBase owner, GameObject parent, string rename = null)
            : base(data, owner, parent, rename)
        {            
            mSprite_Subscript = Sprite("Sprite_Subscript");
            mSprite_Subscript.gameObject.SetActive(false);
        }
        public override string PrefabName
        {
            get
            {
                return "ItemVictorySettlementGoods";
            }
        }
        public override void UpdateGoodsCount(uint count)
        {
            // Any positive count is shown, e.g. 1 as "x1" and 5 as "x5"; zero clears the label.
            if (count > 0)
            {
                mLabelGoodsCount.text = string.Format(mFormatItemAmount, count);
            }
            else
            {
                mLabelGoodsCount.text = string.Empty;
            }
        }
        
        public override void InitGoods(params object[] @params)
        {
            // Only type values 1 and 6 set the icon and quality; any other type keeps whatever the
            // prefab shows.
            if (data.TypeValue.Equals(1u))
            {
                InitGoodsByEquipData();
            }
            else if (data.TypeValue.Equals(6u))
            {
                InitGoodsByNotBagGoods();
            }
        }
        private void InitGoodsByNotBagGoods()
        {
            // Sub types 0 to 12 all take the item map's own icon and quality; others are left
            // unchanged.
            switch (data.SubTypeValue)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    {
                        mSpriteGoodsIcon.spriteName = data.IconValue;
                        mSpriteGoodsQuality.spriteName = WndLuckDraw.GetQualitySpriteName(data);
                        break;
                    }
                    
                default:
                    break;
            }
        }
        private void InitGoodsByEquipData()
        {
            // Icon and quality come from the equipment table entry named by BagItemResID.
            Equipment mequipment = DataContainer<string,Equipment>.Instance.Items[data.BagItemResID];
            if(null != mequipment)
            {
                mSpriteGoodsIcon.spriteName = mequipment.BagIcon;
                mSpriteGoodsQuality.spriteName = WndLuckDraw.GetQualitySpriteName(mequipment);
            }
            // Equipment of Type "3" also lights the subscript that the constructor hid; nothing
            // here hides it again.
            if (null != mequipment && mequipment.Type == "3")
            {
            mSprite_Subscript.gameObject.SetActive(true);
            }
        }
        protected override void ClickGoods()
        {
            
        }
        protected override void RegisterControl()
        {
           
        }
        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                // The panel opens at the pressed object's position with an 84 by 82 size.
                WndEquipDetail.Instance.InitPanel(data, go.transform.position, new Vector2(84, 82));
                WndEquipDetail.Instance.Show();
            }
            else
            {
                WndEquipDetail.Instance.Hide();
            }
        }
    }
}
