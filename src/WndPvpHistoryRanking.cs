/*
 * Window listing past PVP combats, one ItemPvpHistory per item_combat, named Combat_0, Combat_1
 * and so on in list order. InitWndPvpHistoryRanking must be called after the window is open,
 * because the items are created under the grid found in OnOpen; closing destroys them.
 * Button_Close also refreshes PVP data outside the settlement period, and any other click during
 * settlement only shows a notice.
 */
using System;
using System.Collections.Generic;
using PB;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class WndPvpHistoryRanking : Window<WndPvpHistoryRanking>
	{
		UIScrollView mScrollView_Players;
		UIGrid mGrid_Players;
		
		List<ItemPvpHistory> mItemHistorys = new List<ItemPvpHistory>();
		
		public WndPvpHistoryRanking()
		{
		}
		public override string PrefabName
		{
			get
			{
				return "WndPvpHistoryRanking";
			}
		}
		
		protected override bool OnOpen()
		{
			mScrollView_Players = ScrollView("ScrollView_Players");
			mGrid_Players = Grid("Grid_Players");
			
			return true;
		}

		public void InitWndPvpHistoryRanking(List<item_combat> combatInfos)
		{
			CreateRankingPlayer(combatInfos);
		}

		private void CreateRankingPlayer(List<item_combat> combatInfos)
		{
			mItemHistorys.Clear();

			for (int i = 0; i < combatInfos.Count; i++)
			{
				// Each item is named after its index in the combat list.
				ItemPvpHistory playerItem = new ItemPvpHistory(this, mGrid_Players.gameObject, "Combat_" + i);
				mItemHistorys.Add(playerItem);
				playerItem.InitInfo(combatInfos[i]);
			}
		}
		private void DestroyRankingPlayer()
		{
			for (int i = 0; i < mItemHistorys.Count; ++i)
			{
				mItemHistorys[i].Destroy();
			}
			mItemHistorys.Clear();
		}

		protected override bool OnClose()
		{
			DestroyRankingPlayer();
			return true;
		}
		
		protected override void OnClicked(UnityEngine.GameObject go)
		{
			if (go.name.Equals("Button_Close"))
			{
				// Button_Close plays the return sound and closes; PVP data is refreshed only when
				// it is not settlement time.
				Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
				Close();

				if(!Singleton<GameDataManager>.Instance.CheckIsPvpSettlementTime())
				{
					Singleton<AccountDataManagerHelper>.Instance.UpDataPvpDataForWnd();
				}


				return;
			}

			// During settlement, any other click shows a notice whose buttons only hide it.
			if(Singleton<GameDataManager>.Instance.CheckIsPvpSettlementTime())
			{
				Action callback_two = ()=>
				{
					Window<WndPromptBox>.Instance.Hide();
				};
				
				Window<WndPromptBox>.Instance.SettingPanel(string.Empty,Localization.Get("1140021"),
				                                           callback_two,callback_two,"确定");
				Window<WndPromptBox>.Instance.Show();
				return;
			}

			switch (go.name)
			{

			case "Button_Refresh":
				break;
			default:
				break;
			}
		}
	}
}
