// 游戏数据管理器： 包含一些游戏过程中变化的数据
using UnityEngine;
using System.Collections.Generic;
using System;
using PB;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public sealed partial class GameDataManager : Singleton<GameDataManager> {
		//获取玩家防守队伍
		public List<res_item_role> GetDefenceRoles()
		{
			// Builds the defence team from the four PVP slots in the fixed order speed, scope,
			// snipe, near, skipping any slot whose role is null, so the list holds zero to four
			// entries. Each slot's weapon is read without a null check, so a weapon must be set
			// whenever its role is set; InitPvpResroles always assigns both together. curEquiped
			// is expected to hold an entry for each present role's ResID.
			List<res_item_role> roles = new List<res_item_role>();
			
			if(SpeedRole != null)
			{
				res_item_role resrole = new res_item_role();
				resrole.role_id = SpeedRole.ResID;
				// Role and skill levels go into the message as strings, while the four weapon
				// upgrade levels are cast to int.
				resrole.role_lv = SpeedRole.CurrentRoleLevel.ToString();
				resrole.skill_lv = SpeedRole.CurrentSkillLevel.ToString();
				resrole.weapon_id = SpeedRoleWeapon.ResID;
				resrole.weapon_lv_attack = (int)SpeedRoleWeapon.CurrentAttackLv;
				resrole.weapon_lv_maxmagazine = (int)SpeedRoleWeapon.CurrentMaxMagazineNumLv;
				resrole.weapon_lv_shootdist = (int)SpeedRoleWeapon.CurrentShootDistLv;
				resrole.weapon_lv_buff = (int)SpeedRoleWeapon.CurrentBuffLv;
				// The equipment list for the role is serialized by
				// AccountDataManagerHelper.CurEquipToString from the curEquiped entry keyed by the
				// role's ResID.
				resrole.equipment = Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(curEquiped[SpeedRole.ResID]);
				roles.Add(resrole);
			}
			if(ScopeRole != null)
			{
				res_item_role resrole = new res_item_role();
				resrole.role_id = ScopeRole.ResID;
				resrole.role_lv = ScopeRole.CurrentRoleLevel.ToString();
				resrole.skill_lv = ScopeRole.CurrentSkillLevel.ToString();
				resrole.weapon_id = ScopeRoleWeapon.ResID;
				resrole.weapon_lv_attack = (int)ScopeRoleWeapon.CurrentAttackLv;
				resrole.weapon_lv_maxmagazine = (int)ScopeRoleWeapon.CurrentMaxMagazineNumLv;
				resrole.weapon_lv_shootdist = (int)ScopeRoleWeapon.CurrentShootDistLv;
				resrole.weapon_lv_buff = (int)ScopeRoleWeapon.CurrentBuffLv;
				resrole.equipment = Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(curEquiped[ScopeRole.ResID]);
				roles.Add(resrole);
			}
			if(SnipeRole != null)
			{
				res_item_role resrole = new res_item_role();
				resrole.role_id = SnipeRole.ResID;
				resrole.role_lv = SnipeRole.CurrentRoleLevel.ToString();
				resrole.skill_lv = SnipeRole.CurrentSkillLevel.ToString();
				resrole.weapon_id = SnipeRoleWeapon.ResID;
				resrole.weapon_lv_attack = (int)SnipeRoleWeapon.CurrentAttackLv;
				resrole.weapon_lv_maxmagazine = (int)SnipeRoleWeapon.CurrentMaxMagazineNumLv;
				resrole.weapon_lv_shootdist = (int)SnipeRoleWeapon.CurrentShootDistLv;
				resrole.weapon_lv_buff = (int)SnipeRoleWeapon.CurrentBuffLv;
				resrole.equipment = Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(curEquiped[SnipeRole.ResID]);
				roles.Add(resrole);
			}
			if(NearRole != null)
			{
				res_item_role resrole = new res_item_role();
				resrole.role_id = NearRole.ResID;
				resrole.role_lv = NearRole.CurrentRoleLevel.ToString();
				resrole.skill_lv = NearRole.CurrentSkillLevel.ToString();
				resrole.weapon_id = NearRoleWeapon.ResID;
				resrole.weapon_lv_attack = (int)NearRoleWeapon.CurrentAttackLv;
				resrole.weapon_lv_maxmagazine = (int)NearRoleWeapon.CurrentMaxMagazineNumLv;
				resrole.weapon_lv_shootdist = (int)NearRoleWeapon.CurrentShootDistLv;
				resrole.weapon_lv_buff = (int)NearRoleWeapon.CurrentBuffLv;
				resrole.equipment = Singleton<AccountDataManagerHelper>.Instance.CurEquipToString(curEquiped[NearRole.ResID]);
				roles.Add(resrole);
			}
			
			return roles;
		}
		
		//获取PVP段位（生产环境）
		public string GetPvpResDuanWei(int winnum, int rank)
		{
			string res_pvp_bg = "ui_pvpresmain_block";
			return res_pvp_bg;
		}
		
		//获取PVP段位（生产环境）
		public int PVPResDuanwei(int winnum, int rank)
		{
			int dw = 0;
			return dw;
		}
		
		//获取PVP段位（策划本地测试）
		public string GetPvpResDuanWei(int duanwei)
		{
			string res_pvp_bg = "ui_pvpresmain_block";
			return res_pvp_bg;
		}
		
		//获取PVP金币间隔时间
		public System.DateTime GetPvpResGetGoldTime(string resid)
		{
			// Each resource id has its own PlayerPrefs key, "PvpResTime_" plus the id. The first
			// call for an id stores the current game time, so its first result is roughly now.
			if(!PlayerPrefs.HasKey("PvpResTime_" + resid))
			{
				SetPvpResGetGoldTime(resid, GameTimeManager.Instance.Now.ToString());
			}
			// The stored text is read back with DateTime.Parse under the current culture.
			// SetPvpResGetGoldTime writes it with DateTime.ToString(), so both sides must run
			// under the same culture. The default argument is only reached if the key vanished
			// after the check above.
			return System.DateTime.Parse(PlayerPrefs.GetString("PvpResTime_"+resid, GameTimeManager.Instance.Now.ToString()));
		}
		//设置PVP金币间隔时间
		public void SetPvpResGetGoldTime(string resid, string timestring)
		{
			// Whatever is stored here must be parseable by DateTime.Parse, or the next
			// GetPvpResGetGoldTime call throws.
			PlayerPrefs.SetString("PvpResTime_" + resid, timestring);
		}
		
		/// <summary>
		/// Restores the four PVP slots from PlayerPrefs strings split on '-'. Field 0 is the role
		/// res id, fields 1 and 2 are converted to uint for RoleDataEntity, and field 3 is the
		/// weapon res id; for example "r1-5-3-w2" gives RoleDataEntity("r1", 5, 3) and
		/// WeaponDataEntity("w2"). An empty or missing key leaves that slot as it was. A string
		/// with fewer than four parts throws IndexOutOfRangeException, and a non-numeric field 1 or
		/// 2 throws FormatException.
		/// </summary>
		private void InitPvpResroles()
		{
			//从本地读取pvp_res_roleid
			string pvp_res_speedroleid = PlayerPrefs.GetString("PVPRESspeedroleID", string.Empty);
			if(pvp_res_speedroleid != string.Empty)
			{
				string[] infos = pvp_res_speedroleid.Split(new char[]{'-'});
				SpeedRole = new RoleDataEntity(infos[0], System.Convert.ToUInt32(infos[1]), System.Convert.ToUInt32(infos[2]));
				SpeedRoleWeapon = new WeaponDataEntity(infos[3]);
			}
			string pvp_res_nearroleid = PlayerPrefs.GetString("PVPRESnearroleID", string.Empty);
			if(pvp_res_nearroleid != string.Empty)
			{
				string[] infos = pvp_res_nearroleid.Split(new char[]{'-'});
				NearRole = new RoleDataEntity(infos[0], System.Convert.ToUInt32(infos[1]), System.Convert.ToUInt32(infos[2]));
				NearRoleWeapon = new WeaponDataEntity(infos[3]);
			}
			string pvp_res_scoperoleid = PlayerPrefs.GetString("PVPRESscoperoleID", string.Empty);
			if(pvp_res_scoperoleid != string.Empty)
			{
				string[] infos = pvp_res_scoperoleid.Split(new char[]{'-'});
				ScopeRole = new RoleDataEntity(infos[0], System.Convert.ToUInt32(infos[1]), System.Convert.ToUInt32(infos[2]));
				ScopeRoleWeapon = new WeaponDataEntity(infos[3]);
			}
			string pvp_res_sniperoleid = PlayerPrefs.GetString("PVPRESsniperoleID", string.Empty);
			if(pvp_res_sniperoleid != string.Empty)
			{
				string[] infos = pvp_res_sniperoleid.Split(new char[]{'-'});
				SnipeRole = new RoleDataEntity(infos[0], System.Convert.ToUInt32(infos[1]), System.Convert.ToUInt32(infos[2]));
				SnipeRoleWeapon = new WeaponDataEntity(infos[3]);
			}
		}
		
		public void TestEquip()
		{
			// Adds one of each equipment config id from 1 to 140 to the backpack, so every id in
			// that range must exist in the Equipment container.
			for( int i = 0; i < 140; i++ )
			{
				int _equipid = i + 1;
				Equipment equipCofig = DataContainer<string, BeldeVia.Deploy.Equipment>.Instance[""+_equipid];
				// Backpack keys take the form "id|LevelGrowthIndex|0". For example, id 7 with
				// growth index 2 becomes "7|2|0".
				string _key = _equipid+"|"+equipCofig.LevelGrowthIndex + "|" + 0;
				int _delta = 1;
				// An existing key has its count raised by one, and a new key is added with count
				// 1, so repeated calls stack counts rather than duplicating keys.
				if(equipmentBackpack.ContainsKey(_key))
				{
					equipmentBackpack[_key] += _delta;
				}
				else
				{
					equipmentBackpack.Add(_key, _delta);
				}
			}
		}
		
		
		#region 功能方法	
		/// <summary>
		/// 重新计算总游戏时间
		/// </summary>
		private void ReCaculateTotalGameTime ()
		{
			// On entry lastSaveTimeAmount holds a Time.time reading. This line turns it into the
			// seconds elapsed since that reading, overwriting the stored value.
			lastSaveTimeAmount = Time.time - lastSaveTimeAmount;
			// With a lower bound of zero, a negative elapsed value, such as one caused by
			// Time.time restarting, does not subtract from the total.
			lastSaveTimeAmount = Mathf.Clamp(lastSaveTimeAmount, 0, lastSaveTimeAmount);
			// Only whole minutes are added because of the division and the truncating cast. For
			// example, 150 seconds adds 2, and the remaining 30 seconds are lost.
			mTotalGameTime += (uint)(lastSaveTimeAmount / 60);
		}
		#endregion


		#region VIP
		/// <summary>
		/// 重置玩家VIP数据
		/// </summary>
		private void ResetVipData()
		{
			// Puts the VIP state back at level 1 with score 0, and a zero level-up flag means no
			// level-up reward is pending.
			PlayerPrefs.SetInt(mFormatCurVipLevel, 1);
			PlayerPrefs.SetInt(mFormatCurVipScore, 0);
			PlayerPrefs.SetInt(mFormatCanGetVipLevelUpRewardIdx, 0);

			GoldDiamondStore _item;
			string _endTimeKey;
			string _lastGetRewardKey;
			foreach (KeyValuePair<uint, GoldDiamondStore> kv in DataContainer<uint, GoldDiamondStore>.Instance.Items)
			{
				_item = kv.Value;
				// Only store items flagged as discount cards have per-card end and last-reward
				// keys. Both are reset to the same fixed past timestamp that the readers in this
				// file use as their default, so each card reads as expired and never claimed.
				if(_item.IsDiscountCard.Equals(1))
				{
					_endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _item.ID);
					_lastGetRewardKey = string.Format(mFormatDiscountCardLastGetRewardTimeKey, _item.ID);
					PlayerPrefs.SetString(_endTimeKey, "01/01/1990 00:00:00");
					PlayerPrefs.SetString(_lastGetRewardKey, "01/01/1990 00:00:00");
				}
			}
			// Setting the daily gift time into the past means the next LoadVipData grants the
			// daily gift again, because its date differs from today.
			PlayerPrefs.SetString(mFormatLastGetVipDailyGiftTimeKey, "01/01/1990 00:00:00");
		}
		/// <summary>
		/// 加载玩家VIP数据
		/// </summary>
		private void LoadVipData()
		{
			// Both caches are cleared first because the Add calls below throw on duplicate keys if
			// this runs twice.
			mDiscountCardEndTime.Clear();
			mDiscountCardLastGetRewardTime.Clear();

			mCurVipLevel = (uint)PlayerPrefs.GetInt(mFormatCurVipLevel, 1);
			// Items[level] throws KeyNotFoundException if the stored level has no VipConfig row.
			mVipInfo = DataContainer<uint, VipConfig>.Instance.Items[mCurVipLevel];
			mCurVipScore = PlayerPrefs.GetInt(mFormatCurVipScore, 0);
			// Privileges must be loaded after mVipInfo is set and before UpdatePowerForVip and
			// GetDailyGiftAndResetGetTimeForVip, since both look privileges up by type in
			// mVipPrivilegeList.
			LoadCurVipPrivilege();

			GoldDiamondStore _item;
			string _endTimeKey;
			string _lastGetRewardKey;
			string _endTimeStr;
			DateTime _endTime;
			string _lastGetRewardStr;
			DateTime _lastGetReward;

			foreach (KeyValuePair<uint, GoldDiamondStore> kv in DataContainer<uint, GoldDiamondStore>.Instance.Items)
			{
				_item = kv.Value;
				if(_item.IsDiscountCard.Equals(1))
				{
					_endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _item.ID);
					_lastGetRewardKey = string.Format(mFormatDiscountCardLastGetRewardTimeKey, _item.ID);

					_endTimeStr = PlayerPrefs.GetString(_endTimeKey, "01/01/1990 00:00:00");
					_endTime = DateTime.Parse(_endTimeStr);
					_lastGetRewardStr = PlayerPrefs.GetString(_lastGetRewardKey, "01/01/1990 00:00:00");
					_lastGetReward = DateTime.Parse(_lastGetRewardStr);

					// The caches are keyed by the formatted PlayerPrefs key rather than by the
					// card id.
					mDiscountCardEndTime.Add(_endTimeKey, _endTime);
					mDiscountCardLastGetRewardTime.Add(_lastGetRewardKey, _lastGetReward);
				}
			}
			//初始化玩家活力相关数据
			UpdatePowerForVip();
			//VIP玩家可以登陆游戏获取每日赠品
			GetDailyGiftAndResetGetTimeForVip();
		}

		private void GetDailyGiftAndResetGetTimeForVip()
		{
			// Nothing happens unless the current VIP level has a DailyGift privilege.
			VipConfig_Privilege _privilege = GetVipPrivilegeResultByType(EVipPrivilegeType.DailyGift);
			if (_privilege != null)
			{
				//每日最后一次获取的时间
				string _lastGetTimeStr = PlayerPrefs.GetString(mFormatLastGetVipDailyGiftTimeKey, "01/01/1990 00:00:00");
				// DailyGiftRefreshTime is split on ':' into integers, and the code uses the first
				// two as hour and minute. The value therefore needs at least two numeric parts, or
				// int.Parse or the indexing below throws.
				int[] _resetTime = Array.ConvertAll(_privilege.DailyGiftRefreshTime.Split(new char[] {':'}), new Converter<string, int>(delegate(string old) { return int.Parse(old); }));
				DateTime _lastGetTime = DateTime.Parse(_lastGetTimeStr);
				// The gift is granted when the stored time is more than 1 ms in the past and falls
				// on a different calendar date than now. A claim earlier today blocks it, while
				// one from any earlier day allows it.
				if((GameTimeManager.Instance.Now - _lastGetTime).TotalMilliseconds > 1 && !_lastGetTime.Date.Equals(GameTimeManager.Instance.Now.Date))
				{
					//小于系统当前时间代表可以获得最新的奖励啦
					//获取奖励
					DateTime _newResetTime = GameTimeManager.Instance.Now;
					int _hour = _resetTime[0];
					int _minute = _resetTime[1];
					// Stores today's date with the configured hour and minute in month/day/year
					// form. It is read back with DateTime.Parse, so that order must match the
					// current culture. The stored time may be later than now, but the date
					// comparison still blocks a second grant today.
					PlayerPrefs.SetString(mFormatLastGetVipDailyGiftTimeKey, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}",
						_newResetTime.Month, _newResetTime.Day, _newResetTime.Year, _hour, _minute, 0));

					List<string> _dropIdLst = new List<string>();
					List<int> _dropNumLst = new List<int>();
					// Each drop is credited through AddItemMap, and also collected so the reward
					// window can list all of them at once.
					foreach (DropMsg dmsgItem in _privilege.ItemList)
					{
						_dropIdLst.Add(dmsgItem.DropID);
						_dropNumLst.Add((int)dmsgItem.Number);
						AddItemMap(dmsgItem.DropID, dmsgItem.Number);
					}
					Window<WndGetGoods>.Instance.Push(_dropIdLst, _dropNumLst, false);
				}
			}
		}
		
		private void LoadCurVipPrivilege()
		{
			// Rebuilds the privilege list from scratch for the current mVipInfo, so it must run
			// again whenever mVipInfo changes.
			mVipPrivilegeList.Clear();

			foreach(uint privilegeId in mVipInfo.PrivilegeIDList)
			{
				// A zero id marks an empty slot in PrivilegeIDList and is skipped. Null lookups
				// are skipped as well. Config order is kept, which decides which entry
				// GetVipPrivilegeResultByType returns first.
				if (privilegeId.Equals(0))
				{
					continue;
				}
				VipConfig_Privilege _privilege = DataContainer<uint, VipConfig_Privilege>.Instance[privilegeId];
				if (_privilege != null)
				{
					mVipPrivilegeList.Add(_privilege);
				}
			}
		}
		private void UpdatePowerForVip()
		{
			VipConfig_Privilege _privilege = GetVipPrivilegeResultByType(EVipPrivilegeType.AddPower);
			if(_privilege != null)
			{
				int _addVipPower = 0;
				// Num adds AddAmount directly. Percent takes a share of PlayerPowerMax using
				// integer maths: a max of 120 and an amount of 25 give 120*25/100 = 30. Any other
				// type gives 0. Without an AddPower privilege, PlayerPowerVipAdd is not written.
				switch ((EVipRewardType)_privilege.AddType)
				{
				case EVipRewardType.Num:
						_addVipPower = (int)_privilege.AddAmount;
					break;
				case EVipRewardType.Percent:
					_addVipPower = PlayerPowerManager.Instance.PlayerPowerMax * (int)_privilege.AddAmount / 100;
					break;
				default:
					break;
				}
				PlayerPowerManager.Instance.PlayerPowerVipAdd = _addVipPower;
			}
		}

		//获取有未领取奖励的红利卡奖励，并且返回先领取的红利卡ID
		public Stack<GoldDiamondStore> GetRewardStackByDiscountCard()
		{
			// Pushes each discount card whose end date is today or later and whose last claim date
			// is before today. Because it is a stack, the card met last in container order is
			// popped first. It reads PlayerPrefs directly rather than the caches filled by
			// LoadVipData.
			Stack<GoldDiamondStore> _rewardStack = new Stack<GoldDiamondStore>();
			GoldDiamondStore _item;
			string _endTimeKey;
			string _lastGetRewardKey;
			string _endTimeStr;
			DateTime _endTime;
			string _lastGetRewardStr;
			DateTime _lastGetReward;
			foreach (KeyValuePair<uint, GoldDiamondStore> kv in DataContainer<uint, GoldDiamondStore>.Instance.Items)
			{
				_item = kv.Value;
				if(_item.IsDiscountCard.Equals(1))
				{
					_endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _item.ID);
					_lastGetRewardKey = string.Format(mFormatDiscountCardLastGetRewardTimeKey, _item.ID);

					_endTimeStr = PlayerPrefs.GetString(_endTimeKey, "01/01/1990 00:00:00");
					_endTime = DateTime.Parse(_endTimeStr);
					_lastGetRewardStr = PlayerPrefs.GetString(_lastGetRewardKey, "01/01/1990 00:00:00");
					_lastGetReward = DateTime.Parse(_lastGetRewardStr);
					
					if (_endTime.Date >= GameTimeManager.Instance.Now.Date)
					{
						if (_lastGetReward.Date < GameTimeManager.Instance.Now.Date)
						{
							_rewardStack.Push(_item);
						}
					}
				}
			}
			return _rewardStack;
		}

		//返回红利卡的结束时间
		public DateTime GetDiscountCardOverdueDate(uint golddiamondstoreid)
		{
			// Uses the container indexer, not TryGetValue, and returns the stored end time. A card
			// that was never bought returns the fixed past default.
			GoldDiamondStore _data = DataContainer<uint, GoldDiamondStore>.Instance[golddiamondstoreid];
			string _endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _data.ID);
			string _endTimeStr = PlayerPrefs.GetString(_endTimeKey, "01/01/1990 00:00:00");
			DateTime _endTime = DateTime.Parse(_endTimeStr);
			return _endTime;
		}

		/// <summary>
		/// 获取红利卡奖励
		/// </summary>
		/// <param name="golddiamondstoreid"></param>
		/// <returns></returns>
		public bool GetRewardSuccessByDiscountCardId(uint golddiamondstoreid)
		{
			// Applies the same eligibility test as GetRewardStackByDiscountCard. On success it
			// stores today at midnight as the last claim, so any further call on the same day
			// returns false. It only records the claim; granting the items is left to the caller.
			bool _success = false;

			GoldDiamondStore _item = null;
			if (DataContainer<uint, GoldDiamondStore>.Instance.Items.TryGetValue(golddiamondstoreid, out _item))
			{
				string _endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _item.ID);
				string _lastGetRewardKey = string.Format(mFormatDiscountCardLastGetRewardTimeKey, _item.ID);
				string _endTimeStr = PlayerPrefs.GetString(_endTimeKey, "01/01/1990 00:00:00");
				DateTime _endTime = DateTime.Parse(_endTimeStr);
				string _lastGetRewardStr = PlayerPrefs.GetString(_lastGetRewardKey, "01/01/1990 00:00:00");
				DateTime _lastGetReward = DateTime.Parse(_lastGetRewardStr);

				if (_endTime.Date >= GameTimeManager.Instance.Now.Date)
				{
					if (_lastGetReward.Date < GameTimeManager.Instance.Now.Date)
					{
						DateTime _tempNow = GameTimeManager.Instance.Now;
						PlayerPrefs.SetString(_lastGetRewardKey, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}",
							_tempNow.Month, _tempNow.Day, _tempNow.Year, 0, 0, 0));
						_success = true;
					}
				}
			}
			
			return _success;
		}
		
		/// <summary>
		/// 购买红利卡
		/// </summary>
		/// <param name="discountcardidx"></param>
		/// <param name="day"></param>
		/// <returns></returns>
		public bool PurchaseDiscountCard(uint discountcardidx, int day)
		{
			GoldDiamondStore _info = null;
			if (DataContainer<uint, GoldDiamondStore>.Instance.Items.TryGetValue(discountcardidx, out _info))
			{
				string _endTimeKey = string.Format(mFormatDiscountCardEndTimeKey, _info.ID);
				string _endTimeStr = PlayerPrefs.GetString(_endTimeKey, "01/01/1990 00:00:00");
				DateTime _endTime = DateTime.Parse(_endTimeStr);
				// Days is positive only when the stored end date is before today, which includes a
				// card that was never bought.
				bool _isBeyond24HoursWhenPurchase = (GameTimeManager.Instance.Now.Date - _endTime.Date).Days > 0;
				DateTime _overDueTime = GameTimeManager.Instance.Now;
				if (_isBeyond24HoursWhenPurchase)
				{
					// For an expired card today counts as the first day, so the end is today plus
					// day-1. For example, buying 30 days gives an end 29 days from today.
					day -= 1;
					_overDueTime = GameTimeManager.Instance.Now.Date.AddDays(day);
				}
				else
				{
					// A card still active today is extended from its current end date. For
					// example, a card ending tomorrow plus 30 days ends 31 days from today. The
					// time of day is dropped when the value is written below.
					_overDueTime = _endTime.AddDays(day);
				}

				PlayerPrefs.SetString(_endTimeKey, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}",
				                                                 _overDueTime.Month, _overDueTime.Day, _overDueTime.Year, 0, 0, 0));
				return true;
			}
			// An id that is not in the GoldDiamondStore container changes nothing.
			return false;
		}

		/// <summary>
		/// 玩家累加Vip积分
		/// </summary>
		/// <param name="score"></param>
		/// <returns></returns>
		public bool AddVipScoreAndLevelUpSuccess(int score)
		{
			bool _levelUpSuccess = false;

			// The score is re-read from PlayerPrefs. When score is zero or negative, nothing is
			// added and the level-up check below uses the cached mVipInfo.
			mCurVipScore = PlayerPrefs.GetInt(mFormatCurVipScore, 0);
			if (score > 0)
			{
				mCurVipScore = mCurVipScore + score;
				PlayerPrefs.SetInt(mFormatCurVipScore, mCurVipScore);

				mCurVipLevel = (uint)PlayerPrefs.GetInt(mFormatCurVipLevel, 1);
				mVipInfo = DataContainer<uint, VipConfig>.Instance.Items[mCurVipLevel];
			}
			
			//If Upgrade, the curLevel == the last level
			if (mCurVipScore >= mVipInfo.Score && mCurVipLevel != mVipInfo.NextLevel)
			{
				//Level Up
				mCurVipScore = mCurVipScore - (int)mVipInfo.Score;
				PlayerPrefs.SetInt(mFormatCurVipScore, mCurVipScore);

				mCurVipLevel = mVipInfo.NextLevel;
				PlayerPrefs.SetInt(mFormatCurVipLevel, (int)mCurVipLevel);
				mVipInfo = DataContainer<uint, VipConfig>.Instance[mCurVipLevel];
				LoadCurVipPrivilege();

				// Stores the new level as a non-zero pending flag, which GetVipLevelUpReward
				// consumes.
				PlayerPrefs.SetInt(mFormatCanGetVipLevelUpRewardIdx, (int)mCurVipLevel);

				if (WndLevelReady.Exist && WndLevelReady.Instance.IsVisible)
				{
					WndLevelReady.Instance.UpdateSweepInfo();
				}

				//更新玩家活力相关数据
				UpdatePowerForVip();
				//更新Vip提前多打副本次数相关数据
				UpdateLocalDailyCopyDataForVip();
				//更新Vip提前PVP次数相关数据
				UpdateLocalPvpCopyDataForVip();
				//提升vip到多少等级赠送奖品
				Window<WndGetGoods>.Instance.Push(mVipInfo.ID, false);
				// Lets a daily gift from the new level's privileges be granted at once, unless one
				// was already claimed today.
				GetDailyGiftAndResetGetTimeForVip();
				_levelUpSuccess = true;
			}

			if (_levelUpSuccess)
			{
				//Vip经验增加到一定值后等级提升，刷新商城界面
				RefreshStoreItem();
			}

			return _levelUpSuccess;
		}

		private void RefreshStoreItem()
		{
			// The store list is refreshed only when the store home window exists and the
			// diamond/gold store window is visible.
			if (Window<WndStoreHome>.Exist)
			{
				if (Window<WndDiamondGoldStore>.Exist && Window<WndDiamondGoldStore>.Instance.IsVisible)
				{
					Window<WndDiamondGoldStore>.Instance.RefreshDiamondGoldStore();
				}
			}
		}

		/// <summary>
		/// 玩家领取vip等级升级时的奖励
		/// </summary>
		public void GetVipLevelUpReward()
		{
			// A zero flag means there is no pending reward, and an empty reward list also returns
			// early.
			int _levelUpRewardSwitchOn = PlayerPrefs.GetInt(mFormatCanGetVipLevelUpRewardIdx, 0);
			if (mVipInfo.LevelUpRewardIdList == null || mVipInfo.LevelUpRewardIdList.Count.Equals(0) || _levelUpRewardSwitchOn.Equals(0))
			{
				return;
			}
			
			// The flag is cleared before any items are granted, so a second call cannot pay the
			// same reward twice.
			PlayerPrefs.SetInt(mFormatCanGetVipLevelUpRewardIdx, 0);
			
			List<string> _dropIDLst = new List<string>();
			List<int> _numlst = new List<int>();
			// LevelUpRewardIdList and LevelUpRewardNumList are read as parallel lists, so the
			// number list must be at least as long. Each drop id must exist in ITEM_MAP, or Items
			// throws.
			for (int i = 0; i < mVipInfo.LevelUpRewardIdList.Count; i++)
			{
				string _dropKey = mVipInfo.LevelUpRewardIdList[i].ToString();
				ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance.Items[_dropKey];
				string _itemName = Localization.Get(itemMap.Name);
				string _iconValue = itemMap.IconValue;
				uint num = mVipInfo.LevelUpRewardNumList[i];
				
				string iconBgSpriteName = WndLuckDraw.GetQualitySpriteName(itemMap);
				_dropIDLst.Add(_dropKey);
				_numlst.Add((int)num);
				Singleton<GameDataManager>.Instance.AddItemMap(_dropKey, num);
			}
			Window<WndGetGoods>.Instance.Push(_dropIDLst, _numlst, false);
		}

		/// <summary>
		/// 返回玩家特权ID相关数据信息，并且返回列表中第一项
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public VipConfig_Privilege GetVipPrivilegeResultByType(EVipPrivilegeType type)
		{
			// Returns the first privilege in mVipPrivilegeList whose Type equals the enum value as
			// uint, or null when the current level has none of that type.
			VipConfig_Privilege _info = null;
			uint typeid = (uint)type;
			VipConfig_Privilege _result = mVipPrivilegeList.Find((VipConfig_Privilege _privilege) =>
				{
					return _privilege.Type.Equals(typeid);
				});
			if (_result != null)
			{
				_info = _result;
			}
			return _info;
		}
		#endregion


		#region 每日副本挑战次数
		//加载每日副本的挑战次数和购买次数
		private void LoadDailyCopyData()
		{
			// The unlock states for the daily copy feature points are loaded before the per-copy
			// counts.
			LoadDailyCopyPointData();

			// The next equipment copy and the next boss-coin copy default to 1, and the equipment
			// first-pass reward index defaults to 0.
			mNextDailyCopyOfEquipToBeChallenged = (uint)PlayerPrefs.GetInt(mNextDailyCopyOfEquipToBeChallengedKey, 1);
			mNextDailyCopyOfKillBossGetSpecialCoinToBeChallenged = (uint)PlayerPrefs.GetInt(mNextDialyCopyOfKillBossGetSpecialCoinToBeChallengedKey, 1);
			mCurDailyCopyOfEquipFirstPassRewardIdx = (uint)PlayerPrefs.GetInt(mNextDailyCopyOfEquipFirstPassRewardIdxKey, 0);
			Dictionary<uint, DailyCopy> _dailyCopyDic = DataContainer<uint, DailyCopy>.Instance.Items;
            uint _id;
			string _keyChallengeRecord;
			string _keyPurchaseRecord;

            foreach (KeyValuePair<uint, DailyCopy> kv in _dailyCopyDic)
			{
                _id = kv.Key;
                _keyChallengeRecord = string.Format(mFormatDailyCopyChallengeRecord, _id);
                _keyPurchaseRecord = string.Format(mFormatDailyCopyPurchaseRecord, _id);
				//本地时间小于重置时间，且系统时间大于等于重置时间，则重置每日副本挑战次数相关数据
                if (!CheckAndResetDailyCopy(_id))
				{
                    uint _challengeTimes = (uint)PlayerPrefs.GetInt(_keyChallengeRecord, 0);
                    uint _purchaseTimes = (uint)PlayerPrefs.GetInt(_keyPurchaseRecord, 0);
                    //加载用户挑战副本次数
                    UpdateLocalDailyCopyData(_id, _challengeTimes, _purchaseTimes, true);
                    //加载用户本日购买次数
                    LoadDailyCopyPurchaseTimes(_id);
				}
			}
		}
		#endregion


		#region PVP副本挑战次数
		/// <summary>
		/// Counts PVP purchases made today. CostPurchasePvpTimes raises it and
		/// ResetPvpPurchaseTimes sets it back to 0.
		/// </summary>
		public int PvpCopyPurchaseTimes
		{
			get
			{
				return mPvpCopyPurchaseTimes;
			}
			set
			{
				mPvpCopyPurchaseTimes = value;
			}
		}
		
		/// <summary>
		/// Counts the PVP purchases still available. PurchasePvpCopy lowers it by one for each
		/// purchase.
		/// </summary>
		public uint PvpCopyPurchaseRecord
		{
			get
			{
				return mPvpCopyPurchaseRecord;
			}
			set
			{
				mPvpCopyPurchaseRecord = value;
			}
		}
		
		private void LoadPvpCopyData()
		{
			//本地时间小于重置时间，且系统时间大于等于重置时间，则重置每日副本挑战次数相关数据
			if (!CheckAndResetPvpCopy())
			{
				uint _challengeTimes = (uint)PlayerPrefs.GetInt(mFormatPvpCopyChallengeRecord, 0);
				uint _purchaseTimes = (uint)PlayerPrefs.GetInt(mFormatPvpCopyPurchaseRecord, 0);
				//加载用户挑战副本次数
				UpdateLocalPvpCopyData(_challengeTimes, _purchaseTimes);
				//加载用户本日购买次数
				LoadPvpCopyPurchaseTimes();
			}
		}
		
		public bool CheckAndResetPvpCopy()
		{
			// Base PVP counts and the reset time come from the PLAYER config row keyed "normal".
			string _pipelineId = "normal";
			PLAYER item = DataContainer<string, PLAYER>.Instance[_pipelineId];
			//playerpref保存的每日副本上次挑战次数重置时间
			string _keyPvpCopyResetTime = mFormatPvpCopyLastResetTime;
			//获取配置的重置时间
			int[] _resetTime = Array.ConvertAll(item.PvpResetTime.Split(new char[] {':'}), new Converter<string, int>(delegate(string old) { return int.Parse(old); }));
			
			DateTime _lastChallengeTime = DateTime.Parse(PlayerPrefs.GetString(_keyPvpCopyResetTime, "01/01/1990 00:00:00"));
			//测试服和外网都判断上次挑战时间是否是在今天
            bool _resetPvpCopy = (GameTimeManager.Instance.Now - _lastChallengeTime).TotalMilliseconds > 1 && !_lastChallengeTime.Date.Equals(GameTimeManager.Instance.Now.Date);
			if(_resetPvpCopy)
			{
				uint _pvpNum = item.PvpNum;
				VipConfig_Privilege _privilege = GetVipPrivilegeResultByType(EVipPrivilegeType.AddPvpCopyTimes);
				if (_privilege != null)
				{
					// The daily challenge count is the base plus any VIP AddPvpCopyTimes amount.
					// For example, a base of 5 plus a VIP amount of 3 gives 8; the purchase
					// allowance is built the same way.
					_pvpNum = _pvpNum + _privilege.AddAmount;
				}
				
				uint _pvpPurchaseTimes = item.PvpPurchaseTimes;
				VipConfig_Privilege _privilegeBuy = GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyPvpCopyTimes);
				if (_privilegeBuy != null)
				{
					_pvpPurchaseTimes = _pvpPurchaseTimes + _privilegeBuy.AddAmount;
				}
				
				//重置每日副本挑战次数
				UpdateLocalPvpCopyData(_pvpNum, _pvpPurchaseTimes, true);
				//重置每日副本购买次数
				ResetPvpPurchaseTimes();
				
				DateTime _tempNow = GameTimeManager.Instance.Now;
				int _hour = _resetTime[0];
				int _minute = _resetTime[1];
				
				// Records today with the configured hour and minute in month/day/year form, so the
				// next check on the same date returns false.
				PlayerPrefs.SetString(_keyPvpCopyResetTime, string.Format("{0}/{1}/{2} {3:D2}:{4:D2}:{5:D2}",
					_tempNow.Month, _tempNow.Day, _tempNow.Year, _hour, _minute, 0));
			}
			return _resetPvpCopy;
		}
		
		//更新本地PVP总的挑战次数、还有购买次数
		private void UpdateLocalPvpCopyData(uint challengeTimes, uint purchaseTimes, bool resetPvpCopy = false)
		{
			string _keyPvpDailyChallengeRecord = mFormatPvpCopyChallengeRecord;
			string _keyPvpPurchaseRecord = mFormatPvpCopyPurchaseRecord;
			
			// Only a reset or a VIP change writes to PlayerPrefs, but the in-memory fields are
			// always updated.
			if (resetPvpCopy)
			{
				//Local
				PlayerPrefs.SetInt(_keyPvpDailyChallengeRecord, (int)challengeTimes);
				PlayerPrefs.SetInt(_keyPvpPurchaseRecord, (int)purchaseTimes);
			}
			mPvpNum = (int)challengeTimes;
			mPvpCopyPurchaseRecord = purchaseTimes;
		}
		//重置玩家每日副本购买次数
		private void ResetPvpPurchaseTimes()
		{
			string _key = mFormatPvpCopyPurchaseTimes;
			PlayerPrefs.SetInt(_key, 0);
			mPvpCopyPurchaseTimes = 0;
		}
		private void UpdateLocalPvpCopyDataForVip()
		{
			// When the VIP level changes, the AddAmount from GetPrePvpCopyPrivilege is taken off
			// and the current level's AddAmount is added. Only the difference reaches the stored
			// remaining counts. For example, 3 remaining with an old amount of 2 and a new amount
			// of 5 becomes 3+5-2 = 6.
			uint _beforeAddTimes = 0;
			uint _beforeAddPurchaseTimes = 0;

			VipConfig_Privilege _privilege = GetPrePvpCopyPrivilege(true);
			if (_privilege != null)
			{
				_beforeAddTimes = _privilege.AddAmount;
			}
			VipConfig_Privilege _privilegePurchase = GetPrePvpCopyPrivilege(false);
			if (_privilegePurchase != null)
			{
				_beforeAddPurchaseTimes = _privilegePurchase.AddAmount;
			}
			
			string _keyPvpDailyChallengeRecord = mFormatPvpCopyChallengeRecord;
			string _keyPvpPurchaseRecord = mFormatPvpCopyPurchaseRecord;
			
			uint _localDailyChallenge = (uint)PlayerPrefs.GetInt(_keyPvpDailyChallengeRecord, 0);
			uint _localPurchaseRecord = (uint)PlayerPrefs.GetInt(_keyPvpPurchaseRecord, 0);
			
			uint _vipAddDailyChallenge = _localDailyChallenge;
			VipConfig_Privilege _privilegeVipAdd = GetVipPrivilegeResultByType(EVipPrivilegeType.AddPvpCopyTimes);
			// Without an AddPvpCopyTimes privilege at the current level, the stored challenge
			// count passes through unchanged.
			if (_privilegeVipAdd != null)
			{
				_vipAddDailyChallenge = _localDailyChallenge + _privilegeVipAdd.AddAmount - _beforeAddTimes;
			}
			uint _vipAddPurchase = _localPurchaseRecord;
			VipConfig_Privilege _privilegeVipAddPurchase = GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyPvpCopyTimes);
			if (_privilegeVipAddPurchase != null)
			{
				_vipAddPurchase = _localPurchaseRecord + _privilegeVipAddPurchase.AddAmount - _beforeAddPurchaseTimes;
			}
			
			UpdateLocalPvpCopyData(_vipAddDailyChallenge, _vipAddPurchase, true);
		}
		
		//加载用户本日购买次数
		private void LoadPvpCopyPurchaseTimes()
		{
			string _key = mFormatPvpCopyPurchaseTimes;
			
			int _result = PlayerPrefs.GetInt(_key, 0);
			mPvpCopyPurchaseTimes = _result;
		}
		
		//加载用户PVP的解锁状态
		private void LoadPvpCopyUnLockState()
		{
			// The unlock state takes three values: 0 means not yet unlocked, 1 means unlocked with
			// the main-city point shown, and 2 means the point has been dismissed.
			int _switchState = PlayerPrefs.GetInt("PvpCopyUnLockState", 0);
			mPvpCopyUnLockState = _switchState;
		}

		private void CostPurchasePvpTimes()
		{
			string _key = mFormatPvpCopyPurchaseTimes;

			// The count is incremented from the PlayerPrefs value rather than from the cached
			// field, and both are then set to the new value.
			int _result = PlayerPrefs.GetInt(_key, 0);
			PlayerPrefs.SetInt(_key, _result + 1);

			mPvpCopyPurchaseTimes = _result + 1;
		}

		//PVP副本挑战购买
		public bool PurchasePvpCopy()
		{
			bool _success = false;

			//挑战次数
			string _keyPvpDailyChallengeRecord = mFormatPvpCopyChallengeRecord;
			//购买次数
			string _keyPvpPurchaseRecord = mFormatPvpCopyPurchaseRecord;

			// A purchase turns one remaining purchase allowance into one extra challenge. It also
			// increments today's purchase count. Any cost is not handled here.
			if (mPvpCopyPurchaseRecord > 0)
			{
				//减少剩余购买次数
				mPvpCopyPurchaseRecord--;
				PlayerPrefs.SetInt(_keyPvpPurchaseRecord, (int)mPvpCopyPurchaseRecord);

				//增加挑战次数
				mPvpNum ++;
				PlayerPrefs.SetInt(_keyPvpDailyChallengeRecord, mPvpNum);
				//累计增加购买次数
				CostPurchasePvpTimes();

				_success = true;
			}
			return _success;
		}

		//PVP副本挑战
		public bool ChallengePvpCopy()
		{
			bool _success = false;

			//挑战次数
			string _keyPvpDailyChallengeRecord = mFormatPvpCopyChallengeRecord;

			// A challenge is refused when no challenges remain, and the stored count never goes
			// below zero.
			if (mPvpNum > 0)
			{
				mPvpNum--;
				PlayerPrefs.SetInt(_keyPvpDailyChallengeRecord, mPvpNum);

				_success = true;
			}
			return _success;
		}

		//重设一下pvp副本解锁状态（只限定于VIP等级提升、前置关卡ID刷新）
		public void RefreshPvpUnLockState()
		{
			int _switchState = PlayerPrefs.GetInt("PvpCopyUnLockState", 0);
			// The condition counts as met once WaitPassLevelIDIndex reaches PVPUnlockLevelID.
			bool _isProperConditonSet = Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex < Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID;
			
			// Moves the state from 0 to 1 once the level condition holds. The 0 check reads
			// PlayerPrefs, while the show test below reads the cached field.
			if (!_isProperConditonSet && _switchState.Equals(0))
			{
				PlayerPrefs.SetInt("PvpCopyUnLockState", 1);
				mPvpCopyUnLockState = 1;
			}
			
			// The show message is sent on every call while the cached state is 1, not just when
			// the state changes.
			if (mPvpCopyUnLockState.Equals(1))
			{
				Message _msg = new Message("UI_ShowPvpCopyPoint");
				Singleton<MsgManager>.Instance.SendMessage(_msg);
			}
		}

		public void SetUnLockPvpCopyOver()
		{
			int _switchState = PlayerPrefs.GetInt("PvpCopyUnLockState", 0);
			bool _isProperConditonSet = Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex < Singleton<GameDataManager>.Instance.Player.PVPUnlockLevelID;
			
			// Moves the state from 1 to 2 and hides the point. The RefreshPvpUnLockState call that
			// follows finds state 2, so it neither changes the state nor sends the show message.
			if (!_isProperConditonSet && _switchState.Equals(1))
			{
				PlayerPrefs.SetInt("PvpCopyUnLockState", 2);
				mPvpCopyUnLockState = 2;

				Message _msg = new Message("UI_HidePvpCopyPoint");
				Singleton<MsgManager>.Instance.SendMessage(_msg);
				Singleton<GameDataManager>.Instance.RefreshPvpUnLockState();
			}
		}

		//重置主城页面pvp解锁标志
		private void ResetPvpUnlockState()
		{
			// Only the PlayerPrefs value is cleared. mPvpCopyUnLockState keeps its value until
			// LoadPvpCopyUnLockState runs again.
			PlayerPrefs.SetInt("PvpCopyUnLockState", 0);
		}
		#endregion


		#region 每日副本解锁相关数据
		//加载副本功能点开启数据
		private void LoadDailyCopyPointData()
		{
			// Loads each daily copy unlock state in turn.
			LoadDailyCopyUnLockState();
			LoadEquipCopyUnLockState();
			LoadDiamondCopyUnLockState();
			LoadKillBossGetSpecialCoinUnLockState();
			LoadKillMonsterGetSpecialCoinUnLockState();
		}
		#endregion
	}
}
