/*
 * Collects rewards that other code pushes in, sorts them into per-category queues and shows them
 * one popup at a time through child windows. The Push overloads classify item ids by the type of
 * their ITEM_MAP record and add up counts per id. Update, called each tick, does nothing while any
 * child panel is visible. Otherwise it takes the next entry in priority order: VIP level-up, month
 * card, weapon, role, money, then equipment. When every queue is empty and a pause was requested,
 * it clears the request and runs OnGamePlay once.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;
using VALLANIA;

namespace BeldeVia {
	public class WndGetGoods : Window<WndGetGoods> {

		/// <summary>
		/// Pending items per category, keyed by item id with the summed count, so one id pushed
		/// twice gives a single popup.
		/// </summary>
		Dictionary<string, int> mMapItemIds_Role = new Dictionary<string, int>();
		Dictionary<string, int> mMapItemIds_Weapon = new Dictionary<string, int>();
		Dictionary<string, int> mMapItemIds_Money = new Dictionary<string, int>();
		Dictionary<string, int> mMapItemIds_Equip = new Dictionary<string, int>();
		/// <summary>
		/// VIP level ids are kept in push order without merging, so the same id pushed twice is
		/// shown twice.
		/// </summary>
		List<uint> mMapItemIds_VipLevelId = new List<uint>();
		List<GoldDiamondStore> mMapItemIds_MonthCard = new List<GoldDiamondStore>();

		public delegate void OnGamePlayHandle();
		/// <summary>
		/// Invoked once when the queues drain after a pausing push, then set to null, so a handler
		/// must be attached again for the next pause.
		/// </summary>
		public OnGamePlayHandle OnGamePlay;


		bool mShowVipLevelUp;
		/// <summary>
		/// Once any Push asks for a pause this stays true until Update finds all queues empty, or
		/// until OnOpen resets it.
		/// </summary>
		bool mPauseGame;//是否暂停游戏

		public bool PauseGame {
			get { return mPauseGame; }
			set { mPauseGame = value; }
		}

		public override string PrefabName {
			get {
				return "WndGetGoods";
			}
		}

		protected override bool OnOpen ()
		{
			// Clears any pause request left over from an earlier session before the window opens.
			mPauseGame = false;
			return base.OnOpen ();
		}

		protected override bool OnClose ()
		{
			//close children window anyway!
			if (Window<WndGetGoods_Money>.Exist) {
				Window<WndGetGoods_Money>.Instance.Close ();
			}
			if (Window<WndGetGoods_Role>.Exist) {
				Window<WndGetGoods_Role>.Instance.Close ();
			}
			if (Window<WndGetGoods_Weapon>.Exist) {
				Window<WndGetGoods_Weapon>.Instance.Close ();
			}
			if (Window<WndGetGoods_Equip>.Exist) {
				Window<WndGetGoods_Equip>.Instance.Close ();
			}
			if (Window<WndGetGoods_VipLevelUp>.Exist) {
				Window<WndGetGoods_VipLevelUp>.Instance.Close ();
			}
			if (Window<WndGetGoods_MonthCard>.Exist) {
				Window<WndGetGoods_MonthCard>.Instance.Close ();
			}
			return base.OnClose ();
		}

		/// <summary>
		/// Shows at most one popup per call, and the else-if chain fixes the priority between
		/// categories.
		/// </summary>
		public void Update(float fTick) {
			if(!HavePanelIsVisible()) {
				if (ShowVipLevelUp()) {
					PauseGameHandle();
				} else if (ShowMonthCard()) {
					PauseGameHandle();
				} else if (ShowWeapon()) {
					PauseGameHandle();
				} else if (ShowRole()) {
					PauseGameHandle();
				} else if (ShowMoney()) {
					PauseGameHandle();
				} else if (ShowEquip()) {
					PauseGameHandle();
				} else {
					// Example: Push(id, 1, true) for a weapon sets the flag. The next Update shows
					// the weapon and freezes time. After that panel hides, Update finds nothing
					// queued, clears the flag and fires OnGamePlay.
					if (mPauseGame) {
						mPauseGame = false;
						if(OnGamePlay!=null){
							OnGamePlay();
							OnGamePlay=null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Time is frozen only when a push requested it; otherwise the popup shows while the game
		/// keeps running.
		/// </summary>
		void PauseGameHandle() {
			if (mPauseGame) {
				Time.timeScale = 0;
			}
		}

		/// <summary>
		/// Returns true on the first child that exists and is visible. Update relies on this to
		/// avoid stacking popups.
		/// </summary>
		public bool HavePanelIsVisible() {
			//不会有两个panel同时存在
			if (Window<WndGetGoods_Money>.Exist && Window<WndGetGoods_Money>.Instance.IsVisible ) {
				return true;
			}
			if (Window<WndGetGoods_Role>.Exist && Window<WndGetGoods_Role>.Instance.IsVisible ) {
				return true;
			}
			if (Window<WndGetGoods_Weapon>.Exist && Window<WndGetGoods_Weapon>.Instance.IsVisible ) {
				return true;
			}
			if (Window<WndGetGoods_Equip>.Exist && Window<WndGetGoods_Equip>.Instance.IsVisible ) {
				return true;
			}
			if (Window<WndGetGoods_VipLevelUp>.Exist && Window<WndGetGoods_VipLevelUp>.Instance.IsVisible ) {
				return true;
			}
			if (Window<WndGetGoods_MonthCard>.Exist && Window<WndGetGoods_MonthCard>.Instance.IsVisible ) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The break limits the loop to the first queued card. Its child window is created on
		/// demand, and the card is removed after the loop. Returns true only if a card was shown.
		/// </summary>
		bool ShowMonthCard() {
			List<GoldDiamondStore> remove = new List<GoldDiamondStore>();

			foreach (GoldDiamondStore monthcarddata in mMapItemIds_MonthCard) {
				if (!Window<WndGetGoods_MonthCard>.Exist) {
					WndGetGoods_MonthCard.Instance.Open(false);
				}
				WndGetGoods_MonthCard.Instance.Show(monthcarddata);
				remove.Add(monthcarddata);
				break;
			}

			if (remove.Count > 0) {
				foreach(GoldDiamondStore monthcarddata in remove){
					mMapItemIds_MonthCard.Remove(monthcarddata);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same one-at-a-time pattern as the month card: show the first id, then drop it from the
		/// list.
		/// </summary>
		bool ShowVipLevelUp() {
			List<uint> remove = new List<uint>();

			foreach (uint viplevelid in mMapItemIds_VipLevelId) {
				if (!Window<WndGetGoods_VipLevelUp>.Exist) {
					WndGetGoods_VipLevelUp.Instance.Open(false);
				}
				WndGetGoods_VipLevelUp.Instance.Show(viplevelid);
				remove.Add(viplevelid);
				break;
			}

			if (remove.Count > 0) {
				foreach(uint viplevelid in remove){
					mMapItemIds_VipLevelId.Remove(viplevelid);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keys are removed after the loop because changing a Dictionary inside its own foreach
		/// throws. Dictionary enumeration order is not specified, so the first pair taken may not
		/// be the first pushed.
		/// </summary>
		bool ShowRole() {
			List<string> remove = new List<string>();

			foreach (KeyValuePair<string, int> pair in mMapItemIds_Role) {
				string itemmapid = pair.Key;
				int num = pair.Value;
				if (!Window<WndGetGoods_Role>.Exist) {
					WndGetGoods_Role.Instance.Open(false);
				}
				WndGetGoods_Role.Instance.Show (itemmapid, num);
				remove.Add (itemmapid);
				break;
			}
			if (remove.Count > 0) {
				foreach(string itemmapid in remove){
					mMapItemIds_Role.Remove(itemmapid);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shows one weapon entry per call and removes it after enumeration, as in ShowRole.
		/// </summary>
		bool ShowWeapon() {
			List<string> remove = new List<string>();

			foreach (KeyValuePair<string, int> pair in mMapItemIds_Weapon) {
				string itemmapid = pair.Key;
				int num = pair.Value;
				if (!Window<WndGetGoods_Weapon>.Exist) {
					WndGetGoods_Weapon.Instance.Open(false);
				}
				WndGetGoods_Weapon.Instance.Show (itemmapid, num);
				remove.Add (itemmapid);
				break;
			}
			if (remove.Count > 0) {
				foreach(string itemmapid in remove){
					mMapItemIds_Weapon.Remove(itemmapid);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shows one money entry per call. This queue also holds the strategic-prop and non-bag
		/// items.
		/// </summary>
		bool ShowMoney() {
			List<string> remove = new List<string>();

			foreach (KeyValuePair<string, int> pair in mMapItemIds_Money) {
				string itemmapid = pair.Key;
				int num = pair.Value;
				if (!Window<WndGetGoods_Money>.Exist) {
					WndGetGoods_Money.Instance.Open(false);
				}
				WndGetGoods_Money.Instance.Show (itemmapid, num);
				remove.Add (itemmapid);
				break;
			}
			if (remove.Count > 0) {
				foreach(string itemmapid in remove){
					mMapItemIds_Money.Remove(itemmapid);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 可一次性显示最多5个，超出则使用多个wnd
		/// </summary>
		/// <returns><c>true</c>, if equip was shown, <c>false</c> otherwise.</returns>
		bool ShowEquip() {
			// Batches up to five equipment entries into one window. Example: with seven queued,
			// this call shows five and removes them. A later Update, run once that panel is
			// hidden, shows the remaining two.
			List<string> remove = new List<string>();
			List<string> list_itemmapid = new List<string>();
			List<int> list_num = new List<int>();
			int maxnum = 0;

			foreach (KeyValuePair<string, int> pair in mMapItemIds_Equip) {
				if (maxnum == 5)
					break;
				string itemmapid = pair.Key;
				int num = pair.Value;
				list_itemmapid.Add (itemmapid);
				list_num.Add (num);
				remove.Add (itemmapid);
				++maxnum;
			}
			if (remove.Count > 0) {
				if (!Window<WndGetGoods_Equip>.Exist) {
					WndGetGoods_Equip.Instance.Open(false);
				}
				WndGetGoods_Equip.Instance.Show (list_itemmapid, list_num);
				foreach(string itemmapid in remove){
					mMapItemIds_Equip.Remove(itemmapid);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 推出显示获取物品窗口
		/// </summary>
		public void Push(List<string> itemmapids, List<int> itemmapnums, bool pauseGame = false) {
			// If the two lists differ in length, the whole batch is dropped before the pause flag
			// is touched.
			if (itemmapids.Count != itemmapnums.Count) {
				return;
			}

			// The OR means a non-pausing push never cancels an earlier pause request.
			mPauseGame |= pauseGame;

			int count = itemmapids.Count;
			for (int i = 0; i < count; ++i) {
				string itemmapid = itemmapids [i];
				int num = itemmapnums [i];

				ITEM_MAP _item_map = DataContainer<string,ITEM_MAP>.Instance.Items[itemmapid];
				// Ids whose lookup yields null are skipped without a popup.
				if (_item_map != null) {
					switch ((ITEM_TYPE)_item_map.TypeValue) {
						case ITEM_TYPE.ITEM_TYPE_WEAPON:
						InsertItemMap (mMapItemIds_Weapon, itemmapid, num);
						break;
						case ITEM_TYPE.ITEM_TYPE_EQUIPMENT:
						InsertItemMap (mMapItemIds_Equip, itemmapid, num);
						break;
						// Materials and props are not queued, so they produce no popup.
						case ITEM_TYPE.ITEM_TYPE_MATERIAL:
						
						break;
						case ITEM_TYPE.ITEM_TYPE_HERO:
						InsertItemMap (mMapItemIds_Role, itemmapid, num);
						break;
						case ITEM_TYPE.ITEM_TYPE_PROP:
						
						break;
						case ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP:
						InsertItemMap (mMapItemIds_Money, itemmapid, num);
						break;
						// Non-bag items share the money queue and window with strategic props.
						case ITEM_TYPE.ITEM_TYPE_NONBAG:
						InsertItemMap (mMapItemIds_Money, itemmapid, num);
						break;
						default:
						break;
					}
				}
			}
		}

		public void Push(string itemmapid, int itemmapnum, bool pauseGame = false) {
			// A null or empty id is ignored before the pause flag changes.
			if (string.IsNullOrEmpty (itemmapid)) {
				return;
			}

			mPauseGame |= pauseGame;

			ITEM_MAP _item_map = DataContainer<string,ITEM_MAP>.Instance.Items[itemmapid];
			if (_item_map != null) {
				switch ((ITEM_TYPE)_item_map.TypeValue) {
				case ITEM_TYPE.ITEM_TYPE_WEAPON:
					InsertItemMap (mMapItemIds_Weapon, itemmapid, itemmapnum);
					break;
				case ITEM_TYPE.ITEM_TYPE_EQUIPMENT:
					InsertItemMap (mMapItemIds_Equip, itemmapid, itemmapnum);
					break;
				case ITEM_TYPE.ITEM_TYPE_MATERIAL:
					break;
				case ITEM_TYPE.ITEM_TYPE_HERO:
					InsertItemMap (mMapItemIds_Role, itemmapid, itemmapnum);
					break;
				case ITEM_TYPE.ITEM_TYPE_PROP:
					break;
				case ITEM_TYPE.ITEM_TYPE_STRATEGIC_PROP:
					InsertItemMap (mMapItemIds_Money, itemmapid, itemmapnum);
					break;
				case ITEM_TYPE.ITEM_TYPE_NONBAG:
					InsertItemMap (mMapItemIds_Money, itemmapid, itemmapnum);
					break;
				default:
					break;
				}
			}
		}

		public void Push(uint viplevelid, bool pauseGame = false) {
			// Appended without checking for duplicates; see the VIP list field.
			mMapItemIds_VipLevelId.Add (viplevelid);
			mPauseGame |= pauseGame;
		}

		public void Push(GoldDiamondStore monthcarddata, bool pauseGame = false) {
			// Month cards are likewise queued in push order, one popup each.
			mMapItemIds_MonthCard.Add (monthcarddata);
			mPauseGame |= pauseGame;
		}

		/// <summary>
		/// Inserts the item map.
		/// </summary>
		/// <param name="dir">Dir.</param>
		/// <param name="itemmapid">Itemmapid.</param>
		/// <param name="num">Number.</param>
		void InsertItemMap(Dictionary<string, int> dir, string itemmapid, int num) {
			// Merges counts per id. Example: pushing "a" with 2 and then "a" with 3 leaves one
			// entry of 5.
			if (dir.ContainsKey (itemmapid)) 
				dir [itemmapid] += num;
			else
				dir.Add (itemmapid, num);
		}
	}
}
