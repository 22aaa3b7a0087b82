/*
 * Shows a confirmation dialog for one of five purchases chosen by an index: SetContext picks the
 * message text, and the purchase button runs the matching purchase path and then closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class WndAdsFaile : Window<WndAdsFaile>
	{
		UILabel mLabelContext;
		UIButton mButtonPurchase;
		UIButton m_Cancel;
		int index = 1;
		/// <summary>
		/// Source of the gold deal: BuyGold[0].Value is the diamond cost charged, and its
		/// TargetType is the gold amount granted on success.
		/// </summary>
		PlayerDataEntity p = new PlayerDataEntity("normal", 0);
		public override string PrefabName
		{
			get { return "WndAdsFaile"; }
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
				case "Button_Close":
					Close();
					break;

				case "Button_Cancel":
					Close();
					break;

				case "Button_Purchase":
					Purchase();

					break;
			}
		}

		protected override bool OnOpen()
		{
			mLabelContext = Label("Label_Context");
			return true;
		}
		/// <summary>
		/// Needs OnOpen to have run first, since the label is looked up there; an index outside 1
		/// to 5 is stored but leaves the text unchanged and makes Purchase only close.
		/// </summary>
		public void SetContext(int i)
		{
			index = i;
			switch (index)
			{
				case 1:
					mLabelContext.text = string.Format("{0}", "Still pay 5 diamond and get 5000 gold?");
					break;
				case 2:
					mLabelContext.text = string.Format("{0}", "Still pay 0.99$ and get 20 diamond?");
					break;
				case 3:
					mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 2 medical kits?");
					break;
				case 4:
					mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 3 ammo?");
					break;
				case 5:
					mLabelContext.text = string.Format("{0}", "Still pay 20 diamond and get 2 air strikes?");
					break;
				default:
					break;
			}
		}
		void Purchase()
		{
			switch (index)
			{
				case 1:
					// Passes Purchase itself as CostDiamond's second callback and tags the spend
					// with id "1" and the gold amount.
					GameDataManager.Instance.CostDiamond(p.BuyGold[0].Value, new Action(BuyGoldSucceed), new Action(Purchase), new List<string> { "1" }, new List<int> { (int)p.BuyGold[0].TargetType });
					break;
				case 2:
					PayDiamond();
					break;

				case 3:
					// Indexes 3 to 5 do not buy here; they press WndLevelReady's buy buttons for
					// slots 0, 1 and 2, and do nothing if that window does not exist.
					if (WndLevelReady.Exist)
					{
						WndLevelReady.Instance.TriggerOnClick("Button_Buy#0");
					}
					break;

				case 4:
					if (WndLevelReady.Exist)
					{
						WndLevelReady.Instance.TriggerOnClick("Button_Buy#1");
					}
					break;

				case 5:
					if (WndLevelReady.Exist)
					{
						WndLevelReady.Instance.TriggerOnClick("Button_Buy#2");
					}
					break;
			}
			
			// Runs for every index right after the purchase starts, so success callbacks run with
			// the dialog already closed.
			Close();
			
		}
		void BuyGoldSucceed()
		{
			GameDataManager.Instance.AddGold(p.BuyGold[0].TargetType);


			if (WndMain.Exist)
			{
				WndMain.Instance.SetPlayerDiamond();
				WndMain.Instance.SetPlayerGold();
			}
		}
		void PayDiamond()
		{
			// After a successful bill, only the main window's diamond count is refreshed.
			CmBillingManager.billingSucceed = WndMain.Instance.SetPlayerDiamond;
			CmBillingManager.Billing(GameDataManager.DiamondPaySDKNum[0], false);
		}
	}
}
