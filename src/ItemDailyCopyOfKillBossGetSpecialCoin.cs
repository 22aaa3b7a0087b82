/*
 * Shows one boss special-coin drop slot whose goods data is an ITEM_MAP entry looked up by the
 * given ID. The slot binds the icon and quality from that entry and clears the count. Pressing
 * opens the detail window for the same entry, and releasing closes it.
 */
namespace BeldeVia
{
    using BeldeVia.Deploy;
	using UnityEngine;

	public class ItemDailyCopyOfKillBossGetSpecialCoin : BaseGoods<BeldeVia.Deploy.ITEM_MAP>
	{
		private string mFormatItemCount = "x{0}";

        public ItemDailyCopyOfKillBossGetSpecialCoin(BeldeVia.Deploy.ITEM_MAP data, WindowBase owner, GameObject parent, string rename)
			: base(data, owner, parent, rename)
		{

		}

		public override void InitGoods(params object[] @params)
		{
            string id = @params[0].ToString();
		    // Unlike the equipment slot, the ITEM_MAP entry itself is the goods data, so no
		    // TypeValue check or second lookup is made.
		    data = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[id];
			if (data != null)
			{
				DataBinding();
			}
		}

	    private void DataBinding()
	    {
	        mSpriteGoodsIcon.spriteName = data.IconValue;
	        mSpriteGoodsQuality.spriteName = WndLuckDraw.GetQualitySpriteName(data);

	        // Zero clears the count text; only a positive count is shown, as "x{count}".
	        UpdateGoodsCount(0);
	    }

		protected override void RegisterControl()
		{
           
		}

		public override void UpdateGoodsCount(uint count)
		{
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
				return "ItemDailyCopyOfKillBossGetSpecialCoin";
			}
		}

        public void EnanleThis(bool enable)
        {
            mWndObject.SetActive(enable);
        }

        protected override void OnPressed(GameObject go, bool state)
        {
            if (state)
            {
                WndEquipDetail.Instance.Show();
                // The ITEM_MAP entry is passed directly, with the same fixed 86 by 78 size that
                // the equipment slot uses.
                WndEquipDetail.Instance.InitPanel(data, mWndObject.transform.position, new Vector2(86, 78), 0, false);
            }
            else
            {
                WndEquipDetail.Instance.Hide();
            }
        }
	}
}
