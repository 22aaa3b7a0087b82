/*
 * Keeps the player's owned roles, weapons, equipment, props, currencies, level progress and
 * tutorial step inside the GameDataManager singleton. Each change updates an in-memory field,
 * writes it to PlayerPrefs at once, may report local and Google achievements, and refreshes
 * whichever window (WndMain, WndMenu, WndBackpack, WndWeapon) exists. AddItemMap routes an
 * ITEM_MAP entry by TypeValue to weapon or role unlocking, AddEquipment, piece counting,
 * AddPropByID or the currency adders. Cost methods check the balance and either deduct and run a
 * callback or open a prompt box. mRoleLocks and mWeaponLocks run parallel to mRoles and mWeapons
 * by index; unlocking only lowers a lock value, and 0 means owned.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia;
using BeldeVia.Deploy;
using BeldeVia.Data;

namespace BeldeVia
{
	//游戏客户端数据单例类
	//本类存储游戏客户端全局静态数据
	public sealed partial class GameDataManager : Singleton<GameDataManager>
	{
		//是否已拥有角色
		public bool AreadyHaveRoleByBagId(string roleid)
		{
			// roleid is an item-map id, not a role id. The lookup turns it into the role resource
			// id (BagItemResID), which is then matched against mRoles.
			ITEM_MAP map = DataContainer<string,ITEM_MAP>.Instance.Items[roleid];
			bool ret = false;
			
			// Only lock value 0 counts as owned, so a role lowered only to state 1 still returns
			// false.
			for(int i = 0; i < mRoles.Count; i++)
			{
				if(mRoles[i].ResID.Equals(map.BagItemResID) && mRoleLocks[i] == 0)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}
		//是否已拥有枪械
		public bool AreadyHaveWeaponByBagId(string weaponid)
		{
			ITEM_MAP map = DataContainer<string,ITEM_MAP>.Instance.Items[weaponid];
			bool ret = false;
			
			// Same rule as for roles: the weapon must match BagItemResID and have lock value 0 in
			// the parallel mWeaponLocks list.
			for(int i = 0; i < mWeapons.Count; i++)
			{
				if(mWeapons[i].ResID.Equals(map.BagItemResID) && mWeaponLocks[i] == 0)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		//更新抽奖次数
		public void UpdateLotteryData(string key,bool forceUpdate=false,int forceUpdateVal=0)
		{
			// Only keys already in lotteryTimesDir are updated; an unknown key is silently ignored
			// and nothing is saved.
			if(lotteryTimesDir.ContainsKey(key))
			{
				// Example: with a stored count of 3, a normal call gives 4, and forceUpdate with
				// forceUpdateVal 0 resets it to 0.
				lotteryTimesDir[key]=forceUpdate?forceUpdateVal:lotteryTimesDir[key]+1;
				PlayerPrefs.SetInt("Lottery_"+key, lotteryTimesDir[key]);
			}
		}
		
		/// <summary>
		/// Saves the new-equipment flag as 1 or 0 so it survives restarts, then redraws the main
		/// window's equipment marker.
		/// </summary>
		public void SetNewEquipment(bool getsuccess){
			getNewEquipment=getsuccess;
			PlayerPrefs.SetInt(mGetNewEquipmentKey, getsuccess?1:0);
			if(WndMain.Exist)
			{
				WndMain.Instance.ShowEquipPoint();
			}
		}
		
		/// <summary>
		/// The chip flag has its own PlayerPrefs key but uses the same ShowEquipPoint refresh as
		/// equipment.
		/// </summary>
		public void SetNewChip(bool getsuccess){
			getNewChip=getsuccess;
			PlayerPrefs.SetInt(mGetNewChipKey, getsuccess?1:0);
			if(WndMain.Exist)
			{
				WndMain.Instance.ShowEquipPoint();
			}
		}
		
		//增加装备
		public void AddEquipment(string resid, int num)
		{
			Equipment equipment = DataContainer<string,Equipment>.Instance[resid];
			
			// The key has the form id|growthIndex|intensifyRate, with the rate fixed to 0 here;
			// for example ID "E01" and growth index 2 give "E01|2|0".
			string key = equipment.ID + "|" + equipment.LevelGrowthIndex + "|" + 0;
			
			if(!equipmentBackpack.ContainsKey(key))
			{
				equipmentBackpack.Add(key, 0);
			}
			
			// num may be negative to remove items. A count that drops to 0 or below deletes the
			// entry, so the backpack holds only positive counts. Example: stored 1 plus num -1
			// gives 0, and the key is removed.
			equipmentBackpack[key] += num;
			
			if(equipmentBackpack[key] <= 0)
			{
				equipmentBackpack.Remove(key);
			}
			
			SaveEquipmentBackpackData();
			if(WndBackpack.Exist)
			{
				WndBackpack.Instance.UpdateEquipment(resid, equipment.LevelGrowthIndex, num);
			}
			
			// The new-equipment flag is raised on every call, including removals with negative
			// num.
			if(!mHaveNewEquip)
			{
				mHaveNewEquip = true;
				
				PlayerPrefs.SetInt("HaveNewEquip", 1);
			}
			
			// Quality 3 and 4 report achievements whatever the sign of num. The Google call gets
			// num as its amount, while each local call gets 1.
			if(equipment.QualityValue == 3)
			{
				UnLockGoogleAchievement("10", num);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstGetPurEquipment, 1);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_GetPurEquipment, 1);
			}
			
			if(equipment.QualityValue == 4)
			{
				UnLockGoogleAchievement("11", num);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstGetOraEquipment, 1);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_GetOraEquipment, 1);
			}
		}
		
		//增加装备
		public void AddEquipment(string resid, uint lvid, int num, int addintensifyrate = 0, bool save = true, bool getnewequipment = false)
		{
			Equipment equipment = DataContainer<string,Equipment>.Instance[resid];
			
			// Every part of the key comes from the arguments, so one resid at different levels or
			// intensify rates fills separate stacks.
			string key = resid + "|" + lvid + "|" + addintensifyrate;
			
			if(!equipmentBackpack.ContainsKey(key))
			{
				equipmentBackpack.Add(key, 0);
			}
			
			equipmentBackpack[key] += num;
			
			if(equipmentBackpack[key] <= 0)
			{
				equipmentBackpack.Remove(key);
			}
			
			// save false lets a caller add several items and persist the backpack once afterwards.
			if(save) SaveEquipmentBackpackData();
			
			if(WndBackpack.Exist)
			{
				WndBackpack.Instance.UpdateEquipment(resid, lvid, num);
			}

			if(!mHaveNewEquip)
			{
				mHaveNewEquip = true;
			
				PlayerPrefs.SetInt("HaveNewEquip", 1);
			}
			
			// This local achievement is reported on every call, even when num is zero or negative.
			UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstEquipmentLevel, 1);
			
			// Quality achievements fire only when the caller marks the item as newly obtained, num
			// is positive, and the equipment Type is "1"; AddItemMap passes getnewequipment as
			// true.
			if(getnewequipment && num > 0 && equipment.Type == "1")
			{
				if(equipment.QualityValue == 3)
				{
					UnLockGoogleAchievement("10", num);
					UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstGetPurEquipment, 1);
					UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_GetPurEquipment, 1);
				}
			
				if(equipment.QualityValue == 4)
				{
					UnLockGoogleAchievement("11", num);
					UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstGetOraEquipment, 1);
					UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_GetOraEquipment, 1);
				}
			}
		}
		
		//获得钻石
		public void AddDiamond(uint num){
			// The balance is a uint but is stored as int, so totals above int.MaxValue are saved
			// as negative numbers.
			mPlayerDiamond += num;
			
			PlayerPrefs.SetInt("PlayerDiamond", (int)mPlayerDiamond);
			
			UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstDiamondLevel, 1);

			// Adding zero still saves and reports the first-diamond achievement, but skips the
			// collect achievements.
			if(num > 0) 
			{
				UnLockGoogleAchievement("2", (int)num);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_CollectDiamond, (int)num);
			}
			
			if(WndMenu.Exist)
				WndMenu.Instance.UpdatePlayerDiamond();
		}
		
		/// <summary>
		/// Credits the amount from DiamondPayNums at index, which must be a valid index. Unlike
		/// AddDiamond, it does not refresh WndMenu.
		/// </summary>
		public void PayDiamond(int index){
			mPlayerDiamond += DiamondPayNums[index];
			
			PlayerPrefs.SetInt("PlayerDiamond", (int)mPlayerDiamond);		
			
			if(DiamondPayNums[index] > 0)
			{
				UnLockGoogleAchievement("2", (int)DiamondPayNums[index]);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_CollectDiamond, (int)DiamondPayNums[index]);
			}
		}
		
		//消耗钻石
		public void CostDiamond(uint cost, System.Action costSucceedAction = null, System.Action billingSucceedAction = null, List<string> ids = null, List<int> nums = null){
			// When the balance is enough, the order is: deduct, save, run costSucceedAction, show
			// WndGetGoods if both ids and nums are given, then refresh the menu.
			if(mPlayerDiamond >= cost){
				mPlayerDiamond -= cost;
				
				PlayerPrefs.SetInt("PlayerDiamond", (int)mPlayerDiamond);
				
				if(costSucceedAction != null)
					costSucceedAction();
				
				if(ids != null && nums != null)
				{
					Window<WndGetGoods>.Instance.Push(ids, nums, false);
				}
				
				if(WndMenu.Exist)
					WndMenu.Instance.UpdatePlayerDiamond();
			}else{
				// With too few diamonds, a two-button prompt opens the diamond store tab, but only
				// when both the prompt box and the main menu exist. Otherwise a single-button
				// notice is shown.
				if(Window<WndPromptBox>.Exist && WndMenu.Exist){
					System.Action buyGold = () => {
						if(Window<WndDiamondGoldStore>.Exist)
						{
							Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Diamond);
						}
						Window<WndPromptBox>.Instance.Hide();
					};
					
					System.Action cancelFunc = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					// The fourth and fifth callbacks are both cancelFunc, so either way of
					// dismissing only hides the prompt.
					Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1000026"), Localization.Get("1000027"), buyGold, cancelFunc
						, cancelFunc, Localization.Get("1250024"), Localization.Get("1250025"));
					
					Window<WndPromptBox>.Instance.Show();
				}else{
					// Here Show is called before SettingPanel, the reverse of the branch above.
					Window<WndPromptBox>.Instance.Show();
					
					Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000007"),() => 
					{
						Window<WndPromptBox>.Instance.Hide();
					}, ()=>
					{
						Window<WndPromptBox>.Instance.Hide();
					}, "确定");
				}
			}
		}
		
		//获得金币
		public void AddGold(uint num){
			// Adding zero gold still saves and refreshes the menu, but reports no achievement.
			mPlayerGold += num;
			
			PlayerPrefs.SetInt("PlayerGold", (int)mPlayerGold);
			if(num > 0) 
			{
				UnLockGoogleAchievement("1", (int)num);
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_CollectGold, (int)num);
			}
			if(WndMenu.Exist)
				WndMenu.Instance.UpdatePlayerGold();
		}
		
		//消耗金币
		public void CostGold(uint cost, System.Action action = null, List<string> ids = null, List<int> nums = null){
			// With too little gold and no prompt box or main menu, the call does nothing: no
			// callback and no message.
			if(mPlayerGold >= cost){
				mPlayerGold -= cost;
				
				PlayerPrefs.SetInt("PlayerGold", (int)mPlayerGold);
				
				if(action != null)
					action();
				
				if(ids != null && nums != null)
				{
					Window<WndGetGoods>.Instance.Push(ids, nums, false);
				}
				
				if(WndMenu.Exist)
					WndMenu.Instance.UpdatePlayerGold();
			}else{
				if(Window<WndPromptBox>.Exist && WndMenu.Exist){
					// The buy button switches an open store window to its gold tab, then hides the
					// prompt.
					System.Action buyGold = () => {
						if(Window<WndDiamondGoldStore>.Exist)
						{
							Window<WndDiamondGoldStore>.Instance.SetShowType(EStoreGoodsType.Gold);
						}
						Window<WndPromptBox>.Instance.Hide();
					};
					
					System.Action cancelFunc = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1040016"), Localization.Get("1040017"), buyGold, cancelFunc
						, cancelFunc, Localization.Get("1250024"), Localization.Get("1250025"));
					
					Window<WndPromptBox>.Instance.Show();
				}
			}
		}

		//获得成就币
		public void AddAchievementCoin(uint num){
			// Achievement coins report no achievements; they are only saved and shown in the menu.
			mPlayerAchievementCoin += num;
			
			PlayerPrefs.SetInt("PlayerAchievementCoin", (int)mPlayerAchievementCoin);
			
			if(WndMenu.Exist)
				WndMenu.Instance.UpdatePlayerAchievementCoin();
		}
		
		//消耗成就币
		public void CostAchievementCoin(uint cost, System.Action action = null) {
			// The callback runs only after the deduction has been saved and before the menu shows
			// the new balance.
			if(mPlayerAchievementCoin >= cost){
				mPlayerAchievementCoin -= cost;
				
				PlayerPrefs.SetInt("PlayerAchievementCoin", (int)mPlayerAchievementCoin);
				
				if(action != null)
					action();
				
				if(WndMenu.Exist)
					WndMenu.Instance.UpdatePlayerAchievementCoin();
			}else{
				if(Window<WndPromptBox>.Exist && WndMenu.Exist){
					// Closes the role and weapon list windows if they are open, then shows the
					// account window on secondary tab 2.
					System.Action gotoAchievement = () => {
						if(Window<WndRole>.Exist)
						{
							Window<WndRole>.Instance.Close();
						}
						
						if(Window<WndWeaponList>.Exist)
						{
							Window<WndWeaponList>.Instance.Close();
						}
						
						if(WndAccount.Exist)
						{
							WndAccount.Instance.Show();
							WndAccount.Instance.SelectSecondaryWnd(2);
						}
						Window<WndPromptBox>.Instance.Hide();
					};
					
					System.Action cancelFunc = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1000028"), Localization.Get("1000029"), gotoAchievement, cancelFunc
						, cancelFunc, Localization.Get("1250024"), Localization.Get("1250025"));
					
					Window<WndPromptBox>.Instance.Show();
				}
			}
		}
		
		//获得荣耀币
		public void AddPvpCoin(uint num){
			// Only a positive num counts toward the arena-currency local achievement.
			mPlayerPvpCoin += num;
			
			PlayerPrefs.SetInt("PlayerPvpCoin", (int)mPlayerPvpCoin);
			
			if(num > 0)
			{
				UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_CollectArenaGold, (int)num);
			}
			if(WndMenu.Exist)
				WndMenu.Instance.UpdatePlayerPvpCoin();
		}
		
		//消耗荣耀币
		public void CostPvpCoin(uint cost, System.Action action = null) {
			if(mPlayerPvpCoin >= cost){
				mPlayerPvpCoin -= cost;
				
				PlayerPrefs.SetInt("PlayerPvpCoin", (int)mPlayerPvpCoin);
				
				if(action != null)
					action();
				
				if(WndMenu.Exist)
					WndMenu.Instance.UpdatePlayerPvpCoin();
			}else{
				if(Window<WndPromptBox>.Exist && WndMenu.Exist){
					// Sends the UI_ShowRole message, closes the role and weapon list windows, and
					// opens the PVP main window.
					System.Action gotoPvp = () => {
						Message msg=new Message("UI_ShowRole");
						Singleton<MsgManager>.Instance.SendMessage(msg);
						if(Window<WndRole>.Exist)
						{
							Window<WndRole>.Instance.Close();
						}
						
						if(Window<WndWeaponList>.Exist)
						{
							Window<WndWeaponList>.Instance.Close();
						}
						
						WndPvpMain.Instance.Open(true);
						Window<WndPromptBox>.Instance.Hide();
					};
					
					System.Action cancelFunc = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1000030"), Localization.Get("1000031"), gotoPvp, cancelFunc
						, cancelFunc, Localization.Get("1250024"), Localization.Get("1250025"));
					
					Window<WndPromptBox>.Instance.Show();
				}
			}
		}
		
		//检查VIP等级
		public void CostVip(uint cost, System.Action action = null) {
			// Despite the name, nothing is deducted; cost is the minimum VIP level the action
			// needs.
			if(mCurVipLevel >= cost){
				if(action != null)
					action();
			}else{
				if(Window<WndPromptBox>.Exist && WndMenu.Exist){
					// Both buttons only hide the prompt, so no upgrade path is offered here.
					System.Action gotoAchievement = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					System.Action cancelFunc = () => {
						Window<WndPromptBox>.Instance.Hide();
					};
					
					Window<WndPromptBox>.Instance.SettingPanel("VIP等级不足", "你的VIP等级不足,你想提升VIP等级吗?", gotoAchievement, cancelFunc
						, cancelFunc, Localization.Get("1250024"), Localization.Get("1250025"));
					
					Window<WndPromptBox>.Instance.Show();
				}
			}
		}
		
		//获得道具
		public void AddProp(int index, uint num){
			// Stock is capped at 999 after adding. Example: 995 plus 10 is stored as 999.
			mPlayerPropNums[index] += num;
			
			if(mPlayerPropNums[index] > 999)
				mPlayerPropNums[index] = 999;
			
			PlayerPrefs.SetInt("PlayerPropNums_" + index, (int)mPlayerPropNums[index]);
			
			// Listeners refresh their prop counts through the RefreshPlayerPropNums message, not
			// through a direct window call.
			Message msg = new Message("RefreshPlayerPropNums");
			Singleton<MsgManager>.Instance.SendMessage(msg);
		}
		
		//按ID获得道具
		public void AddPropByID(string id, uint num)
		{
			// Linear search of PlayerPropIDs where the first match wins; an unknown id adds
			// nothing and sends no message.
			for(int i = 0; i < PlayerPropIDs.Length; i++)
			{
				if(PlayerPropIDs[i].Equals(id))
				{
					AddProp(i, num);
					break;
				}
			}
		}
		
		//消耗道具
		public bool CostProp(int index, uint num = 1){
			// Only an empty stock is rejected; num is not compared with the stock, so callers must
			// pass at most the amount held.
			if(mPlayerPropNums[index] <= 0)
				return false;
			
			mPlayerPropNums[index] -= num;
			
			PlayerPrefs.SetInt("PlayerPropNums_" + index, (int)mPlayerPropNums[index]);
			
			Message msg = new Message("RefreshPlayerPropNums");
			Singleton<MsgManager>.Instance.SendMessage(msg);
			
			return true;
		}
		
		//解锁角色
		public bool UnLockRole(string id, int unlock){
			// Lock values only move downward. Example: current 2 and unlock 1 stores 1 and returns
			// true; current 1 or 0 with unlock 1 leaves the value and returns false.
			for(int i = 0; i < mRoles.Count; i++)
				if(mRoles[i].ResID == id)
				{
					if(mRoleLocks[i] != unlock)
					{
						if(mRoleLocks[i] <= unlock)
						{
							return false;
						}
					
						mRoleLocks[i] = unlock;
						PlayerPrefs.SetInt(mRoles[i].ResID + "_Lock", unlock);
						
						// Only reaching state 0 counts as a real unlock and reports achievements;
						// state 1 only stores the new value.
						if(unlock == 0)
						{
							UnLockGoogleAchievement("4", 1);
							
							UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_UnLockRole, 1);
						}
						
						return true;
					}
				}

			return false;	
		}
		
		/// <summary>
		/// Ad and gift bookkeeping runs only if the unlock changed the lock value. "999" for adID
		/// and 999 for giftID mean none, and both can be set in one call.
		/// </summary>
		public void UnLockRole(string id, int unlock, string adID, int giftID)
		{
			if(UnLockRole(id, unlock))
			{
				if(adID != "999")//是广告
				{
					AD ad = DataContainer<string, AD>.Instance[adID];
					BugAdvertisement(ad);
					
					int giftType = -1;
					
					// Ad ids "0" and "7" map to main-window gift type 2 and "1" to type 0; any
					// other ad id records the ad purchase but buys no gift bag.
					switch(adID)
					{
					case "0":
					case "7":
						giftType = 2;
						break;

					case "1":
						giftType = 0;
						break;
					}
					
					if(giftType != -1)
					{
						BuyWndMianGiftBag(giftType);
						
						if(WndMain.Exist)
						{
							WndMain.Instance.InitGiftButton();
						}
					}
				}
				
				if(giftID != 999)//是礼包
				{
					BugGiftBag(giftID);
					
					// Gift 5 also marks main-window gift bag 2 and gift 0 marks bag 1; other gift
					// ids only record the gift purchase.
					if(giftID == 5)
					{
						Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(2);
					}
					else if(giftID == 0)
					{
						Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(1);
					}
					
					if(WndMain.Exist)
					{
						WndMain.Instance.InitGiftButton();
					}
				}
			}
		}
		
		//测试角色是否解锁
		public bool RoleIsUnLock(string id){
			// The first role with a matching id and lock 0 or 1 decides the result; other lock
			// values keep the search going, and an unknown id returns false.
			bool ret = false;
			for(int i = 0; i < mRoles.Count; i++)
				if(mRoles[i].ResID.Equals(id) && mRoleLocks[i] == 0)
				{
					ret = true;
					break;
				}else if(mRoles[i].ResID.Equals(id) && mRoleLocks[i] == 1)
				{
					ret = false;
					break;
				}
			
			return ret;
		}
		
		//装备角色
		public void EquipRole(RoleDataEntity entity){
			// Sets the current role and saves its id under CurRoleID so the choice survives a
			// restart.
			mCurRole = entity;
			
			mCurRoleID = entity.ResID;
			
			PlayerPrefs.SetString("CurRoleID", mCurRoleID);
			
			int index = mRoles.IndexOf(entity);
			
			int lockState = mRoleLocks[index];
		}
		
		/// <summary>
		/// Clears the new-unlock flag on every weapon with this ResID, then redraws the weapon
		/// markers in the main and weapon windows.
		/// </summary>
		public void SetWeaponIsNotNewLock(string id){
			for(int i = 0; i < mWeapons.Count; i++)
				if(mWeapons[i].ResID == id)
				{
					PlayerPrefs.SetInt(mWeapons[i].ResID + "_IsNewUnLock", 0);
					
					mWeaponIsNewUnLock[i] = 0;
				}
			
			if(WndMain.Exist)
			{
				WndMain.Instance.ShowWeaponPoint();
			}
			
			if(WndWeapon.Exist)
			{
				WndWeapon.Instance.ShowPoint();
			}
		}
		
		/// <summary>
		/// Walks Outline entries in enumeration order. Keys that are not numbers are skipped, and
		/// the loop stops at the first id at or above WaitPassLevelIDIndex, so it depends on
		/// entries coming in ascending level order.
		/// </summary>
		private void CheckAndUnLockWeaponAndRole()
		{
			//关卡解锁武器
			foreach(KeyValuePair<string, Outline> keyValue in DataContainer<string, Outline>.Instance.Items)
			{
				int id;
				
				if(!int.TryParse(keyValue.Key, out id))
				{
					continue;
				}
				
				if(id >= Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex)
				{
					break;
				}
				
				Outline outline = keyValue.Value;
				
				// Unlocks only to state 1. Items already at 0 keep their lock value, but the
				// new-weapon and new-role marks are set again on every pass.
				foreach(string unLockKey in outline.OverLevelWeapons)
				{
					Singleton<GameDataManager>.Instance.UnLockWeapon(unLockKey, 1);
					Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewWeapon, unLockKey, true);
				}
				
				foreach(string unLockKey in outline.OverLevelRoles)//攻略关卡解锁角色
				{
					Singleton<GameDataManager>.Instance.UnLockRole(unLockKey, 1);
					Singleton<GameDataManager>.Instance.SetNewRoleOrWeaponMark(GameDataManager.NewMarkType.NewRole, unLockKey, true);
				}
			}
		}
		
		//解锁武器
		public bool UnLockWeapon(string id, int unlock){
			// Follows the same downward-only rule as UnLockRole and returns true only when the
			// stored lock value changed.
			for(int i = 0; i < mWeapons.Count; i++)
				if(mWeapons[i].ResID == id)
				{
					if(mWeaponLocks[i] != unlock)
					{
						if(mWeaponLocks[i] <= unlock)
						{
							return false;
						}
						
						mWeaponLocks[i] = unlock;
						
						PlayerPrefs.SetInt(mWeapons[i].ResID + "_Lock", unlock);
						
						if(unlock == 0)//真正解锁
						{
							UnLockGoogleAchievement("5", 1);
							UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_UnLockWeapon, 1);
						}
						
						// State 1 raises the weapon's new-unlock flag and its red-dot markers;
						// SetWeaponIsNotNewLock clears them later.
						if(unlock == 1)//未真正解锁
						{
							PlayerPrefs.SetInt(mWeapons[i].ResID + "_IsNewUnLock", 1);
							
							mWeaponIsNewUnLock[i] = 1;
							
							if(WndMain.Exist)
							{
								WndMain.Instance.ShowWeaponPoint();
							}
							
							if(WndWeapon.Exist)
							{
								WndWeapon.Instance.ShowPoint();
							}
						}
						
						return true;
					}
				}
			
			return false;
		}
		
		//解锁枪械
		public void UnLockWeapon(string id, int unlock, string adID, int giftID){
			// Same ad and gift handling as the role overload, run only after a successful weapon
			// unlock.
			if(UnLockWeapon(id, unlock)) 
			{
				if(adID != "999")//是广告
				{
					AD ad = DataContainer<string, AD>.Instance[adID];
					BugAdvertisement(ad);
					
					int giftType = -1;
					
					switch(adID)
					{
					case "0":
					case "7":
						giftType = 2;
						break;
					
					case "1":
						giftType = 0;
						break;
					}
					
					if(giftType != -1)
					{
						BuyWndMianGiftBag(giftType);
						
						if(WndMain.Exist)
						{
							WndMain.Instance.InitGiftButton();
						}
					}
				}
				
				if(giftID != 999)//是礼包
				{
					BugGiftBag(giftID);
					
					if(giftID == 5)
					{
						Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(2);
					}
					else if(giftID == 0)
					{
						Singleton<GameDataManager>.Instance.BuyWndMianGiftBag(1);
					}
					
					if(WndMain.Exist)
					{
						WndMain.Instance.InitGiftButton();
					}
				}
			}
		}

		//装备枪械
		public void EquipWeapon(WeaponDataEntity entity){		
			// If the defend weapon is the same as the current weapon, it follows the newly
			// equipped weapon.
			if(mDefendWeaponId.Equals(mCurWeaponID))
			{
				PlayerPrefs.SetString("DefendWeaponId", entity.ResID);
				
				mDefendWeaponId = entity.ResID;
			}
			
			mCurWeapon = entity;
					
			mCurWeaponID = entity.ResID;
			
			PlayerPrefs.SetString("CurWeaponID", mCurWeaponID);
					
			// entity must be an instance held in mWeapons; IndexOf finds by reference, and
			// equipping forces that weapon's lock to 0.
			int index = mWeapons.IndexOf(entity);
			
			mWeaponLocks[index] = 0;		
			// Each weapon type keeps its own last-equipped slot with its own PlayerPrefs key, so
			// switching types restores the previous choice.
			switch(mCurWeapon.Type)
			{
			case WeaponType.EWT_Speed:
				mCurSpeedWeapon = mCurWeapon;
				
				PlayerPrefs.SetString("CurSpeedWeaponID", mCurSpeedWeapon.ResID);
				
				break;
			case WeaponType.EWT_Scope:
				mCurScopeWeapon = mCurWeapon;
				
				PlayerPrefs.SetString("CurScopeWeaponID", mCurScopeWeapon.ResID);
				
				break;
			case WeaponType.EWT_Snipe:
				mCurSnipeWeapon = mCurWeapon;
				
				PlayerPrefs.SetString("CurSnipeWeaponID", mCurSnipeWeapon.ResID);
				
				break;
			case WeaponType.EWT_Near:
				mCurNearWeapon = mCurWeapon;

				PlayerPrefs.SetString("CurNearWeaponID", mCurNearWeapon.ResID);
				
				break;
			}
		}
		
		/// <summary>
		/// Finds the weapon by ResID; an unknown id changes nothing.
		/// </summary>
		public void EquipWeapon(string weaponId)
		{
			WeaponDataEntity entity = null;
			
			foreach(WeaponDataEntity weaponEntity in mWeapons)
			{
				if(weaponId == weaponEntity.ResID)
				{
					entity = weaponEntity;
					break;
				}
			}
			
			if(entity != null)
			{
				EquipWeapon(entity);
			}
		}
		
		public void UnLockLevel(){
			// Advances only when the level just played is exactly the next one. Example: index 4
			// and LevelID 5 give index 5 and unlock mLevelLocks[5]; replaying an earlier level
			// changes nothing.
			if(BeldeVia.Data.Global.LevelID == mWaitPassLevelIDIndex + 1)
			{
				if(mWaitPassLevelIDIndex < mLevelLocks.Length)
				{
					mWaitPassLevelIDIndex ++;
					
					GoogleAnalyticsV4.getInstance().LogEvent("UnLockLevel", "UnLockLevel_0" + mWaitPassLevelIDIndex.ToString(), "UnLockLevelID", (long)mWaitPassLevelIDIndex);
					
					PlayerPrefs.SetInt("WaitPassLevelIDIndex", mWaitPassLevelIDIndex);
					
					// After the last level the index can equal mLevelLocks.Length; this check
					// skips the array write in that case.
					if(mWaitPassLevelIDIndex < mLevelLocks.Length)
					{
						mLevelLocks[mWaitPassLevelIDIndex] = 0;

						PlayerPrefs.SetInt("LevelLock_" + mWaitPassLevelIDIndex, 0);
					}
				}
			}
		}
		
		//TeachStep的增加（教学步骤）
		public void TeachStepIncrease(){
			// The step is capped at MaxTeachStep, so extra calls after that change nothing.
			if(mTeachStep >= MaxTeachStep)
				return;
			
			mTeachStep += 1;
			
			PlayerPrefs.SetInt("TeachStep", mTeachStep);
		}
		
		/// <summary>
		/// Looks up the ITEM_MAP entry and branches on TypeValue. For weapon and role types num is
		/// ignored: one grant unlocks fully.
		/// </summary>
		public void AddItemMap(string id, uint num){		
			ITEM_MAP im = DataContainer<string, ITEM_MAP>.Instance.Items[id];		
			switch(im.TypeValue)
			{
			case 0://枪械
				{					
					// The full unlock to 0 passes the entity's HideAdd ad and gift ids to the
					// overload and resets the piece counter.
					if(!WeaponIsUnLockByBagId(im.BagItemResID))
					{
						Debug.LogError("lock");
						WeaponDataEntity weaponDataEntity = new WeaponDataEntity(im.BagItemResID);
						UnLockWeapon(im.BagItemResID, 0, weaponDataEntity.HideAdd.ID, (int)weaponDataEntity.HideAdd.Number);
						PlayerPrefs.SetInt(im.BagItemResID + "_Piece", 0);
						SetNewRoleOrWeaponMark(NewMarkType.NewWeapon, im.BagItemResID, true);
					}
					else
					{
						Debug.LogError("unlock");
					}
				}
				break;
			case 1://装备
				{
					Equipment heq = DataContainer<string, Equipment>.Instance[im.BagItemResID];
						
					// Passes getnewequipment as true so quality achievements can fire, then raises
					// the equipment or chip flag by Type.
					AddEquipment(im.BagItemResID, heq.LevelGrowthIndex, (int)num, 0, true, true);
					
					if(heq.Type == "1")//有新装备
					{
						SetNewEquipment(true);
					}
					else if(heq.Type == "3")//有新芯片
					{
						SetNewChip(true);
					}
					
					WndEquipSuitHandbook.HaveCanGetRewardEquipSuit();
				}
				break;
			case 3://角色
				{					
					if(!RoleIsUnLock(im.BagItemResID))
					{
						RoleDataEntity roleDataEntity = new RoleDataEntity(im.BagItemResID);
						
						UnLockRole(im.BagItemResID, 0, roleDataEntity.HideAdd.ID, (int)roleDataEntity.HideAdd.Number);
						
						PlayerPrefs.SetInt(im.BagItemResID + "_Piece", 0);
						
						SetNewRoleOrWeaponMark(NewMarkType.NewRole, im.BagItemResID, true);
						
						if(WndMain.Exist)
						{
							WndMain.Instance.ShowRolePoint();
						}
					}
				}
				break;
			case 4://解锁碎片
				{
					// Pieces for a target that is already owned are dropped: the method returns
					// before counting them.
					switch(im.UnlockType)
					{
					case "0":
						if(WeaponIsUnLockByBagId(im.UnlockId))
						{
						
							return;
						}
						break;
					case "3":
						if(RoleIsUnLock(im.UnlockId))
						{

							return;
						}
						break;
					}
					
					// Example: PieceNum 10, stored 7 and num 5 give 12, so the target unlocks and
					// the counter resets to 0, dropping the extra 2; with num 2 the count 9 is
					// stored instead.
					int curPieceNum = PlayerPrefs.GetInt(im.UnlockId + "_Piece", 0);
				
					curPieceNum += (int)num;			
					if(curPieceNum >= im.PieceNum)
					{			
						// For any other UnlockType that reaches the threshold, nothing is unlocked
						// and the new count is not stored.
						switch(im.UnlockType)
						{
						case "0":
							WeaponDataEntity weaponDataEntity = new WeaponDataEntity(im.UnlockId);
							
							UnLockWeapon(im.UnlockId, 0, weaponDataEntity.HideAdd.ID, (int)weaponDataEntity.HideAdd.Number);
							
							PlayerPrefs.SetInt(im.UnlockId + "_Piece", 0);
							
							SetNewRoleOrWeaponMark(NewMarkType.NewWeapon, im.UnlockId, true);
							break;
						case "3":
							RoleDataEntity roleDataEntity = new RoleDataEntity(im.UnlockId);
							
							UnLockRole(im.UnlockId, 0, roleDataEntity.HideAdd.ID, (int)roleDataEntity.HideAdd.Number);
							
							PlayerPrefs.SetInt(im.UnlockId + "_Piece", 0);
							
							SetNewRoleOrWeaponMark(NewMarkType.NewRole, im.UnlockId, true);
							break;
						}
					}
					else
					{
						PlayerPrefs.SetInt(im.UnlockId + "_Piece", curPieceNum);
					}
				}
				break;
			case 5://道具
				AddPropByID(im.BagItemResID, num);			
				break;
			case 6://其他物品            
				// Subtypes without a case here (such as 4 to 8) add nothing.
				switch(im.SubTypeValue)
				{
					case 0://金币
					  AddGold(num);
					  break;
					case 1://钻石
						AddDiamond(num);
						break;
					case 2://体力值
						// Stamina is added to the power manager directly, without the save or
						// refresh done for the currencies.
						PlayerPowerManager.Instance.PlayerPower += (int)num;
						break;
					case 3://玩家经验
						AddPlayerExp(num);
						break;
					case 9://关卡扫荡
						{
							AddSweepTimes((int)num);
				
							if(WndLevelReady.Exist && WndLevelReady.Instance.IsVisible)
							{
								WndLevelReady.Instance.UpdateSweepInfo();
							}
						}
						break;
					case 10://成就币
						AddAchievementCoin(num);
					  break;
					case 11://荣誉值
						AddPvpCoin(num);
					  break;
					case 12://团队点
						AddSpecialCoin((int)num);
						break;
				}
				break;
			}
		}
		
		/// <summary>
		/// Adds experience, then rebuilds the Player entity from the total so its level can be
		/// compared with the level before.
		/// </summary>
		private void AddPlayerExp(uint num)
		{
			Singleton<GameDataManager>.Instance.PlayerExp += num;
			
			int oldLevel = (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;

			Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
			
			int newLevel = (int)Singleton<GameDataManager>.Instance.Player.ID__PLAYER_GROWTH_LV;
			
			if(WndMenu.Exist)
				WndMenu.Instance.UpdatePlayerLevelInfo();
			
			//升级之后上传数据到服务器
			if(newLevel > oldLevel && Singleton<GameDataManager>.Instance.PvpRank > 0)
			{
				// With no server connection this returns early, so SaveAccountData at the end is
				// not reached on this path.
				if(!Singleton<AccountDataManager>.Instance.CheckGameServerConnected())
				{
					return;
				}
				
				PB.item_role roleInfo = new PB.item_role();
				PB.item_weapon weaponInfo = new PB.item_weapon();
				
				RoleDataEntity entity = Singleton<GameDataManager>.Instance.GetRoleById(Singleton<GameDataManager>.Instance.DefendRoleId);
				
				roleInfo.id = Helper.ConvertStringToByteArrayForProtocolBuffer(entity.ResID);
				// The level string has the form roleLevel-skillLevel, for example "5-2".
				roleInfo.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(entity.CurrentRoleLevel + "-" + entity.CurrentSkillLevel);
				// CurEquiped must hold an entry for the defend role's id.
				roleInfo.equip = Helper.ConvertStringToByteArrayForProtocolBuffer(Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(Singleton<GameDataManager>.Instance.CurEquiped[entity.ResID]));
				
				WeaponDataEntity weaponEntity = Singleton<GameDataManager>.Instance.GetWeaponById(Singleton<GameDataManager>.Instance.DefendWeaponId);
				
				weaponInfo.id = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponEntity.ResID);
				// Four weapon levels are joined with dashes: attack, magazine, shoot distance,
				// buff; for example "3-1-2-0".
				weaponInfo.lv = Helper.ConvertStringToByteArrayForProtocolBuffer(weaponEntity.CurrentAttackLv + "-" + 
					weaponEntity.CurrentMaxMagazineNumLv + "-" + weaponEntity.CurrentShootDistLv + "-" + weaponEntity.CurrentBuffLv);
				
				weaponInfo.get = true;

				Singleton<AccountDataManagerHelper>.Instance.UpDatePvpData(Singleton<GameDataManager>.Instance.PlayerName, Singleton<GameDataManager>.Instance.CountryName, 
																			(int)newLevel, 0, roleInfo, weaponInfo, null);
			}
			
			// Saves account data, including the new experience, on every path except the early
			// return above.
			Singleton<GameDataManager>.Instance.SaveAccountData();	
		}
	}
}
