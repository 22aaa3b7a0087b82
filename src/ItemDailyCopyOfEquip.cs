/*
 * Shows one equipment drop slot. InitGoods resolves the given ID to an ITEM_MAP entry and, only
 * when its TypeValue is 1, looks up the Equipment by BagItemResID and binds the icon, quality and
 * subscript. Pressing the slot opens the equipment detail window for the ITEM_MAP entry, and
 * releasing it hides the window again.
 */
namespace BeldeVia
{
	using BeldeVia.Deploy;
	using UnityEngine;

	public class ItemDailyCopyOfEquip : BaseGoods<BeldeVia.Deploy.Equipment>
	{
		private string mFormatItemCount = "x{0}";
		private BeldeVia.Deploy.ITEM_MAP itemmap;
        private UISprite mSprite_Subscript;
		public ItemDailyCopyOfEquip(BeldeVia.Deploy.Equipment data, WindowBase owner, GameObject parent, string rename)
			: base(data, owner, parent, rename)
		{
            // The subscript starts hidden; DataBinding only ever turns it on, for equipment whose
            // Type is "3".
            mSprite_Subscript = Sprite("Sprite_Subscript");
            mSprite_Subscript.gameObject.SetActive(false);
		}

        public override void InitGoods(params object[] @params)
		{
            // The first parameter is converted with ToString, so a uint drop ID such as 1001
            // becomes the key "1001".
            string id = @params[0].ToString();
            // 构建物品的时候，数据类型必须是itemmap


            itemmap = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[id];
		    if (itemmap != null)
		    {
                // Any other TypeValue leaves data unset and skips binding, so the slot keeps its
                // prefab look.
                if (itemmap.TypeValue.Equals(1u))
		        {
                    data = DataContainer<string, BeldeVia.Deploy.Equipment>.Instance.Items[itemmap.BagItemResID];
                    if (data != null)
		            {
		                DataBinding();
		            }
		        }
		    }
		}

		private void DataBinding()
		{
			mSpriteGoodsIcon.spriteName = data.BagIcon;
			mSpriteGoodsQuality.spriteName = WndLuckDraw.GetQualitySpriteName(data);

            if (data.Type == "3")
            {
                mSprite_Subscript.gameObject.SetActive(true);
            }
			// Passing 0 clears the count label, because a count is only shown when it is above
			// zero.
			UpdateGoodsCount(0);
		}
		
		protected override void RegisterControl()
		{
           
		}

		public override void UpdateGoodsCount(uint count)
		{
			// For example, 3 renders as "x3" and 0 gives an empty label.
			if (count > 0)
			{
				mLabelGoodsCount.text = string.Format(mFormatItemCount, count);
			}
			else
			{
				mLabelGoodsCount.text = string.Empty;
			}
		}

		protected override void ClickGoods()
		{
		}

		public override string PrefabName
		{
			get
			{
				return "ItemDailyCopyOfEquip";
			}
		}

		public void EnanleThis(bool enable)
		{
			mWndObject.SetActive(enable);
		}

		protected override void OnPressed (GameObject go, bool state)
		{
			if(state)
			{
                // Show runs before InitPanel, which receives the ITEM_MAP entry, this slot's world
                // position and a fixed 86 by 78 size.
                WndEquipDetail.Instance.Show();
                WndEquipDetail.Instance.InitPanel(itemmap, mWndObject.transform.position, new Vector2(86, 78), 0, false);
			}
			else
			{
				WndEquipDetail.Instance.Hide();
			}
		}
	}
}
