/*
 * Runs a paid-gift event window. Each time it is shown, it logs in to the local server and then
 * requests the event data. The data callback works out how long is left until the end of the
 * event's last day and sums a purchase score from store costs. It then builds one ItemPayGift row
 * under the grid for each pay entry. The rows are held in a list that ClearItemList destroys on
 * refresh, hide and close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PB;

namespace BeldeVia
{
	public class WndActivityPayGift : Window<WndActivityPayGift>
	{
		UIScrollView mScrollView_GiftList;
		UILabel mLabeltime;
		UILabel mLabelDescript;
		UILabel mCurScore;
		UIGrid mGridGiftList;

		string datetime = string.Empty;
		public string Datetime { get { return datetime; } }

		float score = 0;
		public float Score { get { return score; } }

		List<ItemPayGift> items = new List<ItemPayGift>();

		public override string PrefabName { get { return "WndActivityPayGift"; } }

		protected override bool OnOpen()
		{
			mScrollView_GiftList = ScrollView("ScrollView_GiftList");
			mLabeltime = Label("Label_Time");
			mLabelDescript = Label("Label_Descript");
			mCurScore = Label("Label_CurScore");
			mGridGiftList = Grid("Grid_GiftList");
			return true;
		}
		protected override bool OnShow()
		{
			AccountDataManager.Instance.RequestLoginLocalServer(() =>
			{
				AccountDataManagerHelper.Instance.RequestPayGiftData((msg) =>
				{
					score = 0;

					// Takes the text after the first dash of msg.date, up to any next dash, as the
					// end day, and appends the day's last second so the whole final day counts.
					string datell = msg.date.Split('-')[1];
					datell += " 23:59:59";

					DateTime dtll = DateTime.Parse(datell);
					DateTime dtNow = GameTimeManager.Instance.Now;

					TimeSpan cha = dtll - dtNow;

					// Once the end time has passed, the callback stops here; score is already
					// reset, but the labels and existing rows keep their earlier content.
					if (cha.TotalSeconds < 0)
					{
						return;
					}

					ClearItemList();

					List<item_purchase> items = msg.purchase;

					// Shows whole days and leftover hours and drops minutes, so 3 days 5 hours 40
					// minutes reads 3D5H.
					mLabeltime.text = string.Format("{0}{1}", Localization.Get("1480015"), string.Format("{0}D{1}H", cha.Days, cha.Hours));

					mLabelDescript.text = string.Format("{0}{1}", Localization.Get("1480016"), Localization.Get(msg.desc));


					datetime = msg.date;


					// Maps each store entry's SDKnum to its Cost; entries without SDKnum are
					// skipped, and when two entries share an SDKnum the first in ID order wins.
					Dictionary<string, float> sdknum = new Dictionary<string, float>();
					for (int i = 0; i < DataContainer<uint, Deploy.GoldDiamondStore>.Instance.IDs.Count; i++)
					{
						uint id = DataContainer<uint, Deploy.GoldDiamondStore>.Instance.IDs[i];
						if (DataContainer<uint, Deploy.GoldDiamondStore>.Instance.Items[id].SDKnum != null)
						{
							if (!sdknum.ContainsKey(DataContainer<uint, Deploy.GoldDiamondStore>.Instance.Items[id].SDKnum))
							{
								sdknum.Add(DataContainer<uint, Deploy.GoldDiamondStore>.Instance.Items[id].SDKnum, DataContainer<uint, Deploy.GoldDiamondStore>.Instance.Items[id].Cost);
							}
						}
					}

					// Here items is the local purchase list, not the field of rows; FindAll's
					// result is not kept, and the predicate adds cost times count to score for
					// each purchase whose id is in the map, so a cost of 4.99 bought twice adds
					// 9.98.
					items.FindAll(item =>
					{
						string elem = Helper.ConvertByteArrayToStringForProtocolBuffer(item.id);

						if (sdknum.ContainsKey(elem))
						{
							score += sdknum[elem] * item.num;

							return true;
						}
						return false;
					});

					mCurScore.text = string.Format("{0}{1}", Localization.Get("1480018"), score);

					foreach (item_pay item in msg.pay)
					{
						ItemPayGift payItem = new ItemPayGift(this, mGridGiftList.gameObject);
						payItem.SetPayData(item);

						this.items.Add(payItem);
					}

					mGridGiftList.Reposition();
				}, () =>
				{
				}, () =>
				{
				});
			});

			return base.OnShow();
		}

		private void GetDataFail()
		{
		}

		protected override bool OnClose()
		{
			ClearItemList();

			return base.OnClose();
		}

		protected override bool OnHide()
		{
			ClearItemList();

			return base.OnHide();
		}

		/// <summary>
		/// Destroys every row, empties the list and repositions the grid; it runs before new rows
		/// are added and when the window hides or closes.
		/// </summary>
		private void ClearItemList()
		{
			foreach (ItemPayGift item in this.items)
			{
				item.Destroy();
			}

			this.items.Clear();
			mGridGiftList.Reposition();
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
				case "Button_Ok":
					break;

				case "Button_Cancel":
					break;
			}
		}
	}
}
