/*
 * Shows one dropped item in a sweep result list and can be reused from a pool: the base is built
 * with no data, InitGoods later binds a DropMsg, and Reset clears it before the item goes back to
 * the pool.
 */
using System;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 扫荡结果物品
    /// </summary>
    public class ItemItemSweepResult : BaseGoods<DropMsg>
    {
        const string FORMATGOODSCOUNT = "x{0}";
        
        UISprite mSprite_Subscript;
        public ItemItemSweepResult(WindowBase owner, GameObject parent, string rename)
            : base(null, owner, parent, rename)
        {            
            mSprite_Subscript = Sprite("Sprite_Subscript");
            mSprite_Subscript.gameObject.SetActive(false);
        }
        protected override void RegisterControl() { }

        public override void UpdateGoodsCount(uint count)
        {            
           
        }
        
        public override void InitGoods(params object[] @params)
        {
            // Only the first parameter is used, and it must be a DropMsg.
            data = @params[0] as DropMsg;
            DataBinding();
        }
        private void DataBinding()
        {

            ITEM_MAP mitemmap = DataContainer<string,ITEM_MAP>.Instance[data.DropID];
            mSpriteGoodsIcon.spriteName = mitemmap.IconValue;
            mSpriteGoodsQuality.spriteName = WndLuckDraw.GetQualitySpriteName(mitemmap);
            // Counts above one show as e.g. "x3"; a count of one or less leaves the label empty.
            mLabelGoodsCount.text = data.Number > 1 ? string.Format(FORMATGOODSCOUNT, data.Number) : string.Empty;
            // The subscript shows only for item type value 1 whose Equipment entry has Type "3",
            // and is hidden in every other case so a reused item never keeps an old one.
            if (mitemmap.TypeValue.Equals(1u))
            {
                if (DataContainer<string,Equipment>.Instance.Items[mitemmap.BagItemResID].Type == "3")
                {
                 mSprite_Subscript.gameObject.SetActive(true);
                }
                else
                {
                 mSprite_Subscript.gameObject.SetActive(false);
                }
            }
            else
            {
               mSprite_Subscript.gameObject.SetActive(false);
            }
        }
        protected override void ClickGoods()
        {
            
        }
        public override string PrefabName
        {
            get { return "ItemGoodsSweepResult"; }
        }

        public void Reset()
        {
            data = null;
        }
    }
}
