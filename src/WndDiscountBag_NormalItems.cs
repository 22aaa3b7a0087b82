/*
 * Bag detail window for bags of plain items, laid out as six fixed slots, each with a quality
 * frame, an icon and an amount. RegisterControl looks up the slots by index suffix, Reset hides
 * them all, and DataBinding fills them in ItemList order.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndDiscountBag_NormalItems : BaseWndDiscountBag<WndDiscountBag_NormalItems>
    {
        public override string PrefabName
        {
            get
            {
                return "WndDiscountBag_NormalItems";
            }
        }

        private UIWidget[] mWidgetsItem;
        private UISprite[] mSpritesItemQuality;
        private UISprite[] mSpritesItemIcon;
        private UILabel[] mLabelItemAmount;
        
        /// <summary>
        /// Slot count; the prefab needs children suffixed _0 to _5 for each of the four control
        /// kinds.
        /// </summary>
        private readonly int mitemcount = 6;
        private readonly string mFormatItemAmount = "X {0}";

        protected override void RegisterControl()
        {
            base.RegisterControl();

            mSpritesItemQuality = new UISprite[mitemcount];
            mSpritesItemIcon = new UISprite[mitemcount];
            mLabelItemAmount = new UILabel[mitemcount];
            mWidgetsItem = new UIWidget[mitemcount];
            for (int i = 0; i < mitemcount; ++i)
            {
                mWidgetsItem[i] = UWidget("Widget_SuitItem_" + i);
                mSpritesItemQuality[i] = Sprite("Sprite_ItemQuality_" + i);
                mSpritesItemIcon[i] = Sprite("Sprite_ItemIcon_" + i);
                mLabelItemAmount[i] = Label("Label_ItemAmount_" + i);
            }
        }
        protected override void Reset()
        {
            base.Reset();
            for (int i = 0; i < mitemcount; i++)
            {
                mWidgetsItem[i].gameObject.SetActive(false);
            }
        }

        protected override void DataBinding()
        {
            base.DataBinding();
            // Slots are filled by position, so ItemList must hold at most mitemcount entries for
            // the array indexing to stay in range; slots past the last entry are not touched here.
            int itemidx = 0;
            foreach (var item in mDiscountBag.ItemList)
            {
                string itemDropId = item.DropID;
                uint itemCount = item.Number;
                ITEM_MAP curItemMap = DataContainer<string, ITEM_MAP>.Instance[itemDropId];
                mWidgetsItem[itemidx].gameObject.SetActive(true);
                mSpritesItemQuality[itemidx].spriteName = WndLuckDraw.GetQualitySpriteName(curItemMap);
                mSpritesItemIcon[itemidx].spriteName = curItemMap.IconValue;
                // An item count of 3 shows as "X 3".
                mLabelItemAmount[itemidx].text = string.Format(mFormatItemAmount, itemCount);
                ++itemidx;
            }
        }
    }
}
