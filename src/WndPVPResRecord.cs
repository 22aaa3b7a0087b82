/*
 * Window that lists the player's resource-PVP battle records in two tabs, attacks and defences.
 * Each time it is shown it requests the records from the server. On success each record is sorted
 * by comparing its user ids with the account's own id and becomes an ItemPvpResHistory under the
 * matching grid, then the tab chosen by isDefenselog is displayed. Closing destroys every created
 * item and resets both grids and scroll views, so the next show starts from empty lists.
 */
using UnityEngine;
using System.Collections.Generic;
using PB;

namespace BeldeVia {
	public class WndPVPResRecord : Window<WndPVPResRecord> {

		UIScrollView mScrollView_AttackRecord;
		UIScrollView mScrollView_DefenseRecord;

		UIGrid mGrid_AttackRecord;
		UIGrid mGrid_DefenseRecord;

		UILoopDrag mLoopDrag_AttackRecord;
		UILoopDrag mLoopDrag_DefenseRecord;

		UIWidget mWidget_AttackLog;
		UIWidget mWidget_DefenseLog;


		List<ItemPvpResHistory> mItemAttackLogs=new List<ItemPvpResHistory>();
		List<ItemPvpResHistory> mItemDefenseLogs = new List<ItemPvpResHistory> ();

		/// <summary>
		/// Which tab is visible; it starts on defences and the two tab buttons change it.
		/// </summary>
		private  bool isDefenselog=true;
		public override string PrefabName {
			get { return "WndPVPResRecord"; }
		}

		protected override bool OnOpen ()
		{
			mScrollView_AttackRecord = ScrollView ("ScrollView_AttackRecord");
			mScrollView_DefenseRecord = ScrollView ("ScrollView_DefenseRecord");
			mGrid_AttackRecord = Grid("Grid_AttackRecord");
			mGrid_DefenseRecord = Grid("Grid_DefenseRecord");
			mLoopDrag_AttackRecord = mGrid_AttackRecord.GetComponent<UILoopDrag>();
			mLoopDrag_DefenseRecord = mGrid_DefenseRecord.GetComponent<UILoopDrag>();
			mWidget_AttackLog = UWidget("Widget_AttackLog");
			mWidget_DefenseLog = UWidget("Widget_DefenseLog");

			return base.OnOpen ();
		}

		protected override bool OnShow ()
		{
			// Records are fetched again on every show, before the base handler runs.
			RequestLogData ();
			return base.OnShow ();
		}

		void RequestLogData()
		{
			Singleton<AccountDataManager>.Instance.RequestPVPResRecord (RequestLogDataSuccess, RequestLogDataFail);
		}
		void RequestLogDataSuccess(HC_GET_RESCOMBAT_RECORD data)
		{
			CreateItem (data.combat);
			// The active tab is reapplied once the items exist.
			ChangeLog (isDefenselog);
		}

		void ChangeLog(bool IsDefense)
		{
			if(IsDefense)
			{
				mWidget_DefenseLog.gameObject.SetActive(true);
				mWidget_AttackLog.gameObject.SetActive(false);
			}
			else
			{
				mWidget_DefenseLog.gameObject.SetActive(false);
				mWidget_AttackLog.gameObject.SetActive(true);
			}
		}
		void CreateItem(List<res_item_combat> items)
		{
			foreach(var k in items)
			{
				// Records where the player is user_id are attacks, those where the player is
				// enemy_user_id are defences; a record matching neither is skipped.
				if(k.user_id == Singleton<AccountDataManager>.Instance.User_id)
				{
					ItemPvpResHistory item = new ItemPvpResHistory(this , mGrid_AttackRecord.gameObject,null);
					item.InitInfo(true, k);
					mItemAttackLogs.Add(item);
				}
				else if(k.enemy_user_id == Singleton<AccountDataManager>.Instance.User_id)
				{
					ItemPvpResHistory item = new ItemPvpResHistory(this , mGrid_DefenseRecord.gameObject,null);
					item.InitInfo(false, k);
					mItemDefenseLogs.Add(item);
				}
			}
		}

		/// <summary>
		/// A failed request leaves both lists unchanged.
		/// </summary>
		void RequestLogDataFail()
		{
			
		}

		protected override bool OnClose ()
		{
			foreach(var k in mItemAttackLogs)
			{
				k.Destroy();
			}
			mItemAttackLogs.Clear();
			
			foreach(var k in mItemDefenseLogs)
			{
				k.Destroy();
			}
			mItemDefenseLogs.Clear();
			// Once the items are destroyed, both grids are flagged to reposition and both scroll
			// views return to their start.
			mGrid_AttackRecord.repositionNow=true;
			mGrid_DefenseRecord.repositionNow=true;
			mScrollView_AttackRecord.ResetPosition();
			mScrollView_DefenseRecord.ResetPosition();

			return base.OnClose ();
		}

		protected override void OnClicked(GameObject go)
		{
			switch (go.name)
			{
			case "Sprite_Close":
				Close ();
				break;
			case "Button_Defenselog":
				isDefenselog = true;
				ChangeLog(isDefenselog);
				break;
			case "Button_Attacklog":
				isDefenselog = false;
				ChangeLog(isDefenselog);
				break;
			}

		}
	}
}
