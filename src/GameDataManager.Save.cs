/*
 * Saves and restores player progress through Unity PlayerPrefs, and builds countdown text for
 * timed features. Load methods read delimited strings or numbered keys into in-memory collections,
 * such as the per-role equipment lists and the equipment backpack. The matching Save methods write
 * the same formats back, so a format change must be made on both sides. Destroy is the shutdown
 * path: depending on mReset it either writes every area through SaveData or overwrites saved keys
 * with starting values through ResetData, then flushes PlayerPrefs. Update drives the countdown,
 * and helper queries compare weapons by their position in mWeaponWeightList or by lock flags.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using BeldeVia.Deploy;

namespace BeldeVia
{
    public sealed partial class GameDataManager : Singleton<GameDataManager>
    {
       
        /// <summary>
        /// Formats the gap from smaller to bigger using the coarsest nonzero unit: hours and
        /// minutes, minutes and seconds, or seconds alone. It reads the TimeSpan components, not
        /// its totals. Example: a 90 second gap has Hours 0, Minutes 1 and Seconds 30, so the
        /// second branch returns "1M30S".
        /// </summary>
        public string PvpResGetGoldRemainTime(DateTime smaller, DateTime bigger)
        {
            // An empty string means the target time has already been reached or passed, so callers
            // can treat empty as no time left.
            if (bigger <= smaller)
            {
                return string.Empty;
            }

            TimeSpan span = bigger - smaller;

            if (span.Hours >= 1)
            {
                return string.Format("{0}H{1}M", span.Hours, span.Minutes);
            }
            else if (span.Hours < 1 && span.Minutes >= 1)
            {
                return string.Format("{0}M{1}S", span.Minutes, span.Seconds);
            }
            else if (span.Hours < 1 && span.Minutes < 1)
            {
                return string.Format("{0}S", span.Seconds);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows days, hours and minutes when the gap is at least one day, otherwise hours and
        /// minutes; seconds are dropped. Example: 1 day 3 hours 20 minutes gives "1D3H20M", and 45
        /// minutes gives "0H45M".
        /// </summary>
        public string GetRemainTime(DateTime smaller, DateTime bigger)
        {
            if (bigger <= smaller)
            {
                return string.Empty;
            }

            TimeSpan span = bigger - smaller;

            if (span.Days >= 1)
            {
                return string.Format("{0}D{1}H{2}M", span.Days, span.Hours, span.Minutes);
            }
            else if (span.TotalMinutes > 0)
            {
                return string.Format("{0}H{1}M", span.Hours, span.Minutes);
            }
            else
            {
                return string.Empty;
            }
        }

         /// <summary>
         /// Parses the time string stored for this slot with DateTime.Parse, which uses the current
         /// culture. When the key is absent a fixed past default is used, so an unset slot yields a
         /// time in the past. Text that does not parse makes Parse throw.
         /// </summary>
         public DateTime GetCanPlayVideoStrategyPropTime(int index)
        {
            return DateTime.Parse(PlayerPrefs.GetString("CanPlayVideoStrategyPropTime_" + index,"01/01/1990 00:00:00"));
        }

        /// <summary>
        /// Writes that same default back to slots 0, 1 and 2, using the key pattern that
        /// GetCanPlayVideoStrategyPropTime reads.
        /// </summary>
        public void ResetCanPlayVideoStrategyPropTime()
        {
            PlayerPrefs.SetString("CanPlayVideoStrategyPropTime_" + 0, "01/01/1990 00:00:00");
            PlayerPrefs.SetString("CanPlayVideoStrategyPropTime_" + 1, "01/01/1990 00:00:00");
            PlayerPrefs.SetString("CanPlayVideoStrategyPropTime_" + 2, "01/01/1990 00:00:00");

        }

        /// <summary>
        /// The arithmetic treats the difference as minutes and splits it into whole hours and
        /// leftover minutes. Example: totaltime 2760 and passtime 100 leave 2660, which is 44 hours
        /// and 20 minutes, returned as "44H20M".
        /// </summary>
        public string RemainTime(int totaltime, int passtime)
        {
            int temp_time = totaltime - passtime;
            int temp_h = temp_time /60;
            int temp_m = temp_time % 60;

            return temp_h.ToString()+"H"+temp_m.ToString()+"M";
        }

        /// <summary>
        /// Returns false only when passtime exceeds totaltime; equal values still count as time
        /// remaining.
        /// </summary>
        public bool HaveRemainTime(int totaltime, int passtime)
        {
            if (totaltime < passtime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses a stored last play time and a cooldown in hours for index 1 to 5, and converts
        /// the cooldown to minutes. It then passes that and the GetMinutesFrom2Datetime value for
        /// the stored time and the current game time to RemainTime. Example: index 2 with a value
        /// of 30 gives 1200 minus 30 = 1170, returned as "19H30M".
        /// </summary>
        public string GetRemaining(int index)
        {
            DateTime temp = new DateTime();
            int temp_time = 0;
            switch (index)
            {
                case 1://卖身广告
                    temp = lastGoldPlayVideoTime;
                    temp_time = 46;

                    break;
                case 2://钻石广告
                    temp = lastDiamondPlayVideoTime;
                    temp_time = 20;
                    break;
                case 3://主报工准备界面
                    temp = lastLevelReady0PlayVideoTime;
                    temp_time = 20;
                    break;
                case 4:
                    temp = lastLevelReady1PlayVideoTime;
                    temp_time = 20;
                    break;
                case 5:
                    temp = lastLevelReady2PlayVideoTime;
                    temp_time = 20;
                    break;
                // Any other index keeps a default DateTime and a cooldown of zero.
                default:
                    break;
            }
            return RemainTime(temp_time*60, GetMinutesFrom2Datetime(temp, GameTimeManager.Instance.Now));
        }
        #region  角色当前装备到的地方
        ///<summary>
        /// 角色当前装备到的地方
        /// </summary>
        private void LoadCurEquiped()
        {
            // Clears curEquiped first, so a repeated load rebuilds it rather than appending
            // duplicate entries.
            curEquiped.Clear();
            string temp_allcur = PlayerPrefs.GetString("AllRoleCurEqiupeds", string.Empty);

            // The saved value is a comma-separated list of records. RemoveEmptyEntries drops the
            // empty piece after the trailing comma that SaveAllRoleCurEquiped writes, and an empty
            // save yields no records.
            string[] temp_allcur_data = temp_allcur.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            // Every role in mRoles gets an empty list before records are applied, so each role has
            // an entry even when nothing is saved for it.
            foreach (var item in mRoles)
            {
                List<KeyValuePair<int, EquipmentDataEntity>> list = new List<KeyValuePair<int, EquipmentDataEntity>>();
                curEquiped.Add(item.ID, list);
            }
            if (temp_allcur_data.Length > 0)
            {
                foreach (var item in temp_allcur_data)
                {
                    // A record holds role, slot, equipment id, level and intensify rate separated
                    // by '|', in the order SaveAllRoleCurEquiped writes them. Records with any
                    // other field count are skipped. int.Parse and uint.Parse throw on non-numeric
                    // text, which ends the whole load.
                    string[] temp_role_slot_eid = item.Split(new char[] { '|' });             
                    if (temp_role_slot_eid.Length == 5)
                    {                     
                        // The entity gets the id, level and intensify rate from the record, with a
                        // fixed 1 in the third argument.
                        EquipmentDataEntity temp_entity = new EquipmentDataEntity(temp_role_slot_eid[2], uint.Parse(temp_role_slot_eid[3]), 1, int.Parse(temp_role_slot_eid[4]));
                        KeyValuePair<int, EquipmentDataEntity> temp_data = new KeyValuePair<int, EquipmentDataEntity>(int.Parse(temp_role_slot_eid[1]),temp_entity);
                        // A role id that is not in mRoles still gets its own list, so its items
                        // are kept and written back on the next save.
                        if (curEquiped.ContainsKey(temp_role_slot_eid[0]))
                        {
                            curEquiped[temp_role_slot_eid[0]].Add(temp_data);
                        }
                        else
                        {
                            List<KeyValuePair<int,EquipmentDataEntity>> list = new List<KeyValuePair<int, EquipmentDataEntity>>();
                            list.Add(temp_data);
                            curEquiped.Add(temp_role_slot_eid[0],list);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Joins each equipped item of the role as id-level followed by '|'. Example: items A at
        /// level 3 and B at level 5 give "A-3|B-5|".
        /// </summary>
        public string RoleCurEquipedstring(string roleid)
        {
            string temp_msg = string.Empty;
            foreach (var item in CurEquiped[roleid])
            {
                temp_msg += item.Value.ID + "-" + item.Value.EquipLvID + "|";
            }

            return temp_msg;
        }

        /// <summary>
        /// Flattens curEquiped into one string with one comma-terminated record per equipped item.
        /// LoadCurEquiped parses this format, so the field order here and there must match.
        /// </summary>
        public void SaveAllRoleCurEquiped()
        {
            StringBuilder temp_all = new StringBuilder();
            foreach (KeyValuePair<string, List<KeyValuePair<int, EquipmentDataEntity>>> item in curEquiped)
            {
                foreach (KeyValuePair<int, EquipmentDataEntity> item2 in item.Value)
                {
                    temp_all.Append(item.Key.ToString() + "|" + item2.Key.ToString() + "|" + item2.Value.ID + "|" + item2.Value.EquipLvID.ToString() + "|" + item2.Value.AddIntensifyRate.ToString());
                    temp_all.Append(",");
                }
            }

            // Replaces the whole saved list on each call; roles with no items add nothing to it.
            PlayerPrefs.SetString("AllRoleCurEqiupeds", temp_all.ToString());
        }
        #endregion

        #region  装备背包数据
        /// <summary>
        /// Reads the number of entries from Backpack_TotalAmount, reads each numbered entry written
        /// by SaveEquipmentBackpackData, and merges them into equipmentBackpack.
        /// </summary>
        void LoadBackpackData()
        {
            equipmentBackpack.Clear();

            int temp_bag_amount = PlayerPrefs.GetInt("Backpack_TotalAmount", 0);
            for (int i = 0; i < temp_bag_amount; i++)
            {
                string temp_item = PlayerPrefs.GetString("Backpack_Item" + i.ToString(), string.Empty);
                // Missing or empty entries are skipped and the loop continues, so gaps in the
                // numbering are tolerated.
                if (string.IsNullOrEmpty(temp_item))
                {
                    continue;
                }
                string[] temp_string = temp_item.Split(new char[] { '|' });
                // An entry has four '|' fields, and the last one is the amount; entries with any
                // other field count are ignored.
                if (temp_string.Length == 4)
                {
                    int et = 0;
                    int level = 0;
                    int needLevel = 0;
                    int amount = 0;
                    // TryParse leaves zero when the text is not a number. Only amount is used
                    // after this, so an unparsable amount adds zero, while the key keeps the raw
                    // text of the first three fields.
                    int.TryParse(temp_string[0], out et);
                    int.TryParse(temp_string[1], out level);
                    int.TryParse(temp_string[2], out needLevel);
                    int.TryParse(temp_string[3], out amount);
                    string key = temp_string[0] + "|" + temp_string[1] +"|"+ temp_string[2];
                    // Entries with the same three-field key are summed into one stack. Example:
                    // "5|2|10|1" and "5|2|10|3" become key "5|2|10" with amount 4.
                    if (equipmentBackpack.ContainsKey(key))
                    {
                        equipmentBackpack[key] += amount;
                    }
                    else
                    {
                        equipmentBackpack.Add(key, amount);
                    }
                }
            }
            // Only a stored 1 sets getNewEquipment; any other value reads as false.
            getNewEquipment = PlayerPrefs.GetInt(mGetNewEquipmentKey, 0).Equals(1);
        }

        #endregion

      
        #region 将很多玩家数据父布到各个文件当中
        /// <summary>
        /// For each award not yet taken, restores its remaining seconds, subtracts the time elapsed
        /// since the stored timestamp, then saves the new value and the current time. The next load
        /// therefore measures elapsed time from this load.
        /// </summary>
        void LoadAwardTime()
        {
            for (int i = 0; i < AwardFixedTime.Length; i++)
            {
                mGetAward[i] = Convert.ToBoolean(PlayerPrefs.GetInt("GetAward_" + i, 0));

                if (!mGetAward[i])
                {
                    // Defaults to the full duration, AwardFixedTime days times 86400 seconds; for
                    // example, 3 days gives 259200.
                    mAwardCurTime[i] = PlayerPrefs.GetInt("AwardCurTime_" + i, AwardFixedTime[i] * 86400);
                    // A countdown already at zero is left alone, and its timestamp is not
                    // refreshed.
                    if (mAwardCurTime[i] != 0)
                    {
                        // With no stored timestamp the current time is used, so the elapsed span
                        // on first load is about zero.
                        mAwardTimeSpan[i] = PlayerPrefs.GetString("AwardTimeSpan_" + i, GameTimeManager.Instance.Now.ToString());

                        System.TimeSpan span = GameTimeManager.Instance.Now - DateTime.Parse(mAwardTimeSpan[i]);
                        // The countdown ends once the whole elapsed days reach the award's length;
                        // otherwise the elapsed seconds are subtracted. Example: 7200 seconds left
                        // with 3 hours elapsed gives -3600, which the clamp below raises to 0.
                        if (span.Days >= AwardFixedTime[i])
                        {
                            mAwardCurTime[i] = 0;
                        }
                        else
                        {
                            mAwardCurTime[i] -= (float)span.TotalSeconds;
                        }

                        // The clamp keeps the value between zero and the full duration. This also
                        // caps it when a timestamp later than now makes the span negative and the
                        // subtraction adds time.
                        mAwardCurTime[i] = Mathf.Clamp(mAwardCurTime[i], 0, AwardFixedTime[i] * 86400);

                        // The remaining time is stored truncated to whole seconds.
                        PlayerPrefs.SetInt("AwardCurTime_" + i, (int)mAwardCurTime[i]);
                        PlayerPrefs.SetString("AwardTimeSpan_" + i, GameTimeManager.Instance.Now.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Marks every award as untaken with its full duration and deletes its timestamp, so the
        /// next LoadAwardTime starts each countdown from the current time.
        /// </summary>
        void ReastAwardTime()
        {
            for (int i = 0; i < AwardFixedTime.Length; i++)
            {
                PlayerPrefs.SetInt("GetAward_" + i, 0);
                PlayerPrefs.SetInt("AwardCurTime_" + i, AwardFixedTime[i] * 86400);
                PlayerPrefs.DeleteKey("AwardTimeSpan_" + i);
            }
        }

        void UpdateAwardTime(float fTick)
        {
        }

        /// <summary>
        /// Marks the award as taken in memory and in PlayerPrefs, so LoadAwardTime skips it from
        /// then on. The main window's button and grid are refreshed only when that window exists.
        /// </summary>
        public void GetAwardTimeGiftBag(int index)
        {
            mGetAward[index] = true;
            PlayerPrefs.SetInt("GetAward_" + index, 1);
            if (WndMain.Exist)
            {
                WndMain.Instance.AwardButtons[index].SetAwardButtonState(true, 0);
                WndMain.Instance.GridAward.Reposition();
            }
        }
        #endregion

        /// <summary>
        /// Either resets saved progress to starting values or writes the current state, depending
        /// on mReset. PlayerPrefs.Save then flushes the writes to disk.
        /// </summary>
        public void Destroy()
        {
            if (mReset) { ResetData(); }
            else { SaveData(); }

            PlayerPrefs.Save();

            // After this, IndexOf on mWeaponWeightList returns -1 for every id until the list is
            // filled again.
            mWeaponWeightList.Clear();
        }

        /// <summary>
        /// Advances the countdown only while it is above zero.
        /// </summary>
        public void Update(float fTick)
        {
         
            UpdateAwardTime(fTick);

            if (mCountDown > 0)
            {
                UpdateCountDown(fTick);
            }
        }

        public void UpdateCountDown(float fTick)
        {
            // The int casts truncate, so this branch runs when the tick crosses a whole-second
            // boundary, which limits window refreshes to about once per second. Example: 5.2 minus
            // 0.3 is 4.9, which truncates from 5 to 4, so SetCountDown runs after the decrement.
            if((int)mCountDown > (int)(mCountDown - fTick))
            {
                mCountDown -= fTick;
                WndMain.Instance.SetCountDown();
            }                
            else
            {
                mCountDown -= fTick;
            }

            // Once the truncated value is zero, including small negatives such as -0.5, it is set
            // to exactly zero, and Update stops calling this method.
            if ((int)mCountDown == 0) { mCountDown = 0; }
        }

        /// <summary>
        /// Writes each in-memory area back through the save methods and then the equipped-item
        /// list. These calls only set keys; Destroy flushes them afterwards.
        /// </summary>
        private void SaveData()
        {
            SaveRoleData();
            SaveWeaponData();
            SavePlayerPowerData();
            SaveAccountData();
            SaveTaskData();
            SaveSignIn();
            SaveLevelData();
            SaveEquipmentBackpackData();

            SaveAllRoleCurEquiped();//保存当前装备

            // Converts the integer mute flags to booleans, with 1 becoming true.
            SetAudioControl(mMuteMusic == 1 ? true : false, mMuteAudioEffect == 1 ? true : false);
        }
        
        /// <summary>
        /// Writes starting values over the saved keys so the next load reads a fresh profile. Most
        /// values are set directly, and some areas use their own reset methods.
        /// </summary>
        private void ResetData()
        {
            #region Reset枪械数据
            foreach (var item in mRoles)
            {
                // Each role is stored at level 1, with lock flag 0 when UnLockType is 1 and 2
                // otherwise.
                PlayerPrefs.SetInt(item.ResID, 1);
                PlayerPrefs.SetString(item.ResID + "_Lv", "1-1");

                if (item.UnLockType == 1)
                {
                    PlayerPrefs.SetInt(item.ResID + "_Lock", 0);
                }
                else
                {
                    PlayerPrefs.SetInt(item.ResID + "_Lock", 2);
                }

                PlayerPrefs.SetInt(item.ResID + "_IsNew", 0);
            }

            // The first configured role becomes current, and the weapon section below does the
            // same for weapons, so mRoleIDs and mWeaponIDs must not be empty.
            PlayerPrefs.SetString("CurRoleID", mRoleIDs[0]);
            #endregion

            #region Reset体力
            PlayerPrefs.SetInt("PlayerPowerLastTime_H", -1);
            PlayerPrefs.SetInt("PlayerPowerLastTime_L", -1);

            PlayerPrefs.SetInt("GivePowerLastTime_H", 0);
            PlayerPrefs.SetInt("GivePowerLastTime_L", 0);
            #endregion

            #region Reset手枪数据
            foreach (var item in mWeapons)
            {
                PlayerPrefs.SetInt(item.ResID, 1);
                PlayerPrefs.SetString(item.ResID + "_Lv", "1-1-1-1");

                if (item.UnLockType == 1)
                {
                    PlayerPrefs.SetInt(item.ResID + "_Lock", 0);
                }
                else
                {
                    PlayerPrefs.SetInt(item.ResID + "_Lock", 2);
                }

                PlayerPrefs.SetInt(item.ResID + "_IsNew", 0);
                PlayerPrefs.SetInt(item.ResID + "_IsNewUnLock", 0);
            }

            PlayerPrefs.SetString("CurWeaponID", mWeaponIDs[0]);

            PlayerPrefs.SetString("CurSpeedWeaponID", "NULL");
            PlayerPrefs.SetString("CurScopeWeaponID", "NULL");
            PlayerPrefs.SetString("CurSnipeWeaponID", "NULL");
            PlayerPrefs.SetString("CurNearWeaponID", "NULL");
            #endregion

            #region Reset玩家其他数据
            PlayerPrefs.SetString("PlayerName", "Player123");
            PlayerPrefs.SetInt("PlayerGold", (int)mInitalGold);
            PlayerPrefs.SetInt("PlayerDiamond", (int)mInitalDiamond);
            PlayerPrefs.SetInt("PlayerAchievementCoin", (int)mInitalAchievementCoin);
            PlayerPrefs.SetInt("PlayerPvpCoin", (int)mInitalPvpCoin);
            PlayerPrefs.SetInt("PlayerExp", (int)mInitalExp);
            PlayerPrefs.SetString("BestWeapon", mInitalWeaponMapID);

            for (int i = 0; i < mPlayerPropNums.Length; i++)
            {
                PlayerPrefs.SetInt("PlayerPropNums_" + i, 0);
            }

            PlayerPrefs.SetInt("CountryID", 0);
            PlayerPrefs.SetString("CountryName", string.Empty);

            PlayerPrefs.SetInt("TotalGameTime", 0);
            PlayerPrefs.SetInt("FinishedTaskNum", 0);
            PlayerPrefs.SetInt("KilledMonsterNum", 0);
            PlayerPrefs.SetInt("KilledBossNum", 0);
            PlayerPrefs.SetInt("DeadTimes", 0);
            PlayerPrefs.SetInt("MaxHurtValue", 0);

            PlayerPrefs.SetInt(mFormatPvpCopyChallengeRecord, mMaxPvpNum);
            PlayerPrefs.SetInt("PvpRank", 0);
            PlayerPrefs.SetString("DefendRoleId", mRoleIDs[0]);
            PlayerPrefs.SetString("DefendWeaponId", mWeaponIDs[0]);

            PlayerPrefs.SetInt("MaxPvpRank", 99999999);

            // Clears one flag for each SDK id in mPlayer.SDK_ID.
            for (int i = 0; i < mPlayer.SDK_ID.Count; i++)
            {
                PlayerPrefs.SetInt("SDK_" + mPlayer.SDK_ID[i], 0);
            }
            #endregion

            #region pvp免费解锁状态
            ResetPvpUnlockState();
            #endregion

            #region NewbieCourse
            PlayerPrefs.SetInt("NewbieCourseFlagData", 0);
            PlayerPrefs.SetInt("NewbieCourseFlagData_Bullet", 0);
            #endregion

            #region 周常任务
            PlayerPrefs.SetInt("MonsterTaskLevel", 0);
            PlayerPrefs.SetInt("MonsterTaskDegree", 0);

            PlayerPrefs.SetInt("GoldTaskLevel", 0);
            PlayerPrefs.SetInt("GoldTaskDegree", 0);

            PlayerPrefs.SetInt("IntegralTaskLevel", 0);
            PlayerPrefs.SetInt("IntegralTaskDegree", 0);
            #endregion

            #region 日常任务
            foreach (var item in mDailyTaskHash)
            {
                PlayerPrefs.SetInt(string.Format("DailyTask_{0}", item.Key), 0);
                PlayerPrefs.SetInt(string.Format("DailyTask_Finish_{0}", item.Key), 0);
            }
            #endregion

            #region 关卡数据
            PlayerPrefs.SetInt("WaitPassLevelIDIndex", 0);

            // Only level 0 stays unlocked and every later level is locked, which matches what
            // SaveLevelData writes when mWaitPassLevelIDIndex is 0.
            for (int i = 0; i < mLevelLocks.Length; i++)
            {
                if (i == 0)
                {
                    PlayerPrefs.SetInt("LevelLock_" + i, 0);
                }
                else
                {
                    PlayerPrefs.SetInt("LevelLock_" + i, 1);
                }
            }
            #endregion

            #region 签到数据
            PlayerPrefs.SetInt("SignIndex", 0);
            PlayerPrefs.SetString("SignDate", "2/5/1924");

            for (int i = 0; i < 7; i++)
            {
                PlayerPrefs.SetInt("WeekSign_" + i, 0);
            }
            #endregion

            #region 礼包Data
            for (int i = 0; i < mGiftBeenBoughts.Count; i++)
            {
                PlayerPrefs.SetInt("GiftBeenBought" + i, 0);
            }

            PlayerPrefs.SetInt("NewcomerGiftBeenBought", 0);
            #endregion

            for (int i = 0; i < mADBeenBoughts.Count; i++)
            {
                PlayerPrefs.SetInt("ADBeenBought" + i, 0);
            }

            // Clears the piece count only for ITEM_MAP entries whose TypeValue is 4 and that have
            // a non-empty UnlockId.
            foreach (var item in DataContainer<string, ITEM_MAP>.Instance.Items)
            {
                if (item.Value.TypeValue == 4)
                {
                    if (!string.IsNullOrEmpty(item.Value.UnlockId))
                    {
                        PlayerPrefs.SetInt(item.Value.UnlockId + "_Piece", 0);
                    }
                }
            }

            #region 主界面礼包数据
            for (int i = 0; i < mWndMainGiftBags.Length; i++)
            {
                PlayerPrefs.SetInt("WndMainGiftBag_" + i, 0);
            }
            #endregion

            #region 教学
            PlayerPrefs.SetInt("TeachStep", 0);
            #endregion

            PlayerPrefs.SetInt("Relive_Firt", 0);

            #region 装备数据更新
            // Deletes backpack entries using the count saved before it is zeroed below, so this
            // must run before Backpack_TotalAmount is set to 0.
            int temp_bag_amount = PlayerPrefs.GetInt("Backpack_TotalAmount", 0);
            for (int i = 0; i < temp_bag_amount; i++)
            {
                string key = "Backpack_Item" + i.ToString();
                if (PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
            PlayerPrefs.SetInt("Backpack_TotalAmount", 0);
            PlayerPrefs.SetInt("FirstDead", 0);


            PlayerPrefs.SetString("CurEqiupeds", string.Empty);

            PlayerPrefs.SetString("AllRoleCurEqiupeds", string.Empty);

            PlayerPrefs.SetInt(mGetNewEquipmentKey, 0);

            #endregion

            // Restarts the award countdowns at full length for the next load.
            ReastAwardTime();

            PlayerPrefs.SetString("LastReviveTime", "2/5/1924");

            PlayerPrefs.SetInt("HaveNewEquip", 0);
            PlayerPrefs.SetInt("HaveNewTask", 0);
            PlayerPrefs.SetInt("FirstGiveUp", 1);

            PlayerPrefs.SetString("FirstLaunchTime", "2/5/1924");

            #region 免费领取次数时间重置
            ResetLastPlayVideoTime();
            #endregion

            #region 怪物图鉴数据重置
            ResetMonsterHandbookData();
            #endregion

            #region 成长目标有关数据
            PlayerPrefs.SetString("CurGrowUpTaskID", "0");

            // Grow-up task flags are numbered by position, 0 to n-1 for n GROWTARGET entries, not
            // by entry id.
            var item1 = DataContainer<string, GROWTARGET>.Instance.Items;
            int count = 0;
            foreach (var item in item1)
            {
                PlayerPrefs.SetInt("GrowUpTask_" + count, 0);
                count++;
            }
            #endregion

            #region 日常副本有关数据
            //备战每日挑战的装备副本的状态 
            PlayerPrefs.SetInt(mNextDailyCopyOfEquipToBeChallengedKey, 1);
            //下一次通过备战每日挑战的装备副本所获得的奖励的索引
            PlayerPrefs.SetInt(mNextDailyCopyOfEquipFirstPassRewardIdxKey, 0);
            //上次备战每日挑战装备副本的最近一次重置时间
            var dCopys = DataContainer<uint, DailyCopy>.Instance.Items;
            // Builds each daily copy's reset-time key from mFormatDialyCopyLastResetTime and the
            // copy's ID, and sets it to the same fixed past time string used elsewhere in this
            // file.
            foreach (var dCopy in dCopys)
            {
                var dc = dCopy.Value;
                uint dCopyID = dc.ID;
                var key = string.Format(mFormatDialyCopyLastResetTime, dCopyID);
                PlayerPrefs.SetString(key, "01/01/1990 00:00:00");
            }

            ResetDailyCopyPoint();

            #endregion

            #region vip数据有关
            ResetVipData();
            #endregion

            #region achievement data
            ReastLoaclAchievement();
            #endregion

            #region  自动操作开关 现在是强制在用
            PlayerPrefs.SetInt("IsManualReleaseSkillAndAim", 1);
            #endregion
            #region 扫荡数据缓存清空
            ResetSweepData();
            #endregion
            #region 套装图鉴
            ResetEquipSuitHandbookData();
            #endregion

            #region 折扣礼包
            ResetDiscountBagData();
            #endregion

            #region 静音数据保存
            PlayerPrefs.SetInt("MuteMusic", 0);
            PlayerPrefs.SetInt("AudioEffect", 0);
            #endregion


            PlayerPrefs.SetInt("MonthSignIndex", 1);
            PlayerPrefs.SetString("MonthSigntime", "1/1/1990");
            PlayerPrefs.SetString("SavedataTipTime", "1/1/1990");
            PlayerPrefs.SetInt("OpenSaveDataTip", 1);
            

            ResetSpecialStore();

            PlayerPrefs.SetInt("LSXDRole_Lock_0", 0);
            PlayerPrefs.SetInt("LSXDRole_Lock_1", 0);
            PlayerPrefs.SetInt("LSXDRole_Lock_2", 0);
            PlayerPrefs.SetInt("LSXDRole_Lock_3", 0);

            PlayerPrefs.SetInt("GetGift", 0);   

            // Resets the three video prop slots with the method that writes their default time.
            ResetCanPlayVideoStrategyPropTime();
        
        }
        #region  玩家数据写到本地文件

        /// <summary>
        /// Writes equipmentBackpack as numbered entries from 0 upward plus their count, the format
        /// LoadBackpackData reads. Entries above the new count from an earlier, larger save stay in
        /// PlayerPrefs but are not read back, because loading stops at Backpack_TotalAmount.
        /// </summary>
        public void SaveEquipmentBackpackData()
        {
            int i = 0;
            foreach (var item in equipmentBackpack)
            {
                string[] temp_key_string = item.Key.Split(new char[] { '|' });
                int amount = item.Value;
                // Splits each key back into its three fields and appends the amount; for example,
                // key "5|2|10" with amount 4 is stored as "5|2|10|4".
                PlayerPrefs.SetString("Backpack_Item" + i.ToString(), temp_key_string[0] + "|" + temp_key_string[1] + "|" + temp_key_string[2] + "|" + item.Value);
                i++;
            }
            PlayerPrefs.SetInt("Backpack_TotalAmount", i);
        }

        /// <summary>
        /// Stores each role's level and lock flag. mRoleLocks is read by the same position as
        /// mRoles, so the two must stay aligned.
        /// </summary>
        public void SaveRoleData()
        {
            int i = 0;
            foreach (var role in mRoles)
            {
                PlayerPrefs.SetInt(role.ResID, ((int)(role.CurrentLevel)));
                PlayerPrefs.SetInt(role.ResID + "_Lock", mRoleLocks[i]);
                i++;
            }

            PlayerPrefs.SetString("CurRoleID", mCurRoleID);
        }

        /// <summary>
        /// mWeaponLocks is read by the same position as mWeapons, so the two must stay aligned.
        /// </summary>
        public void SaveWeaponData()
        {
            int i = 0;
            foreach (var weapon in mWeapons)
            {
                PlayerPrefs.SetInt(weapon.ResID, ((int)(weapon.CurrentLevel)));
                PlayerPrefs.SetInt(weapon.ResID + "_Lock", mWeaponLocks[i]);
                i++;
            }

            PlayerPrefs.SetString("CurWeaponID", mCurWeaponID);
        }

        public void SavePlayerPowerData()
        {
            PlayerPrefs.SetInt("PlayerPower", mPlayerPower);
            PlayerPrefs.SetInt("PlayerPowerLastTime_H", mPlayerPowerLastTime_H);
            PlayerPrefs.SetInt("PlayerPowerLastTime_L", mPlayerPowerLastTime_L);

            PlayerPrefs.SetInt("GivePowerLastTime_H", mGivePowerLastTime_H);
            PlayerPrefs.SetInt("GivePowerLastTime_L", mGivePowerLastTime_L);
        }

        public void SaveAccountData()
        {
            PlayerPrefs.SetString("PlayerName", mPlayerName);
            PlayerPrefs.SetInt("LanguageEnum", mLanguageEnum);
            // Values are cast to int because PlayerPrefs holds only int, float and string.
            PlayerPrefs.SetInt("PlayerGold", (int)mPlayerGold);
            PlayerPrefs.SetInt("PlayerDiamond", (int)mPlayerDiamond);
            PlayerPrefs.SetInt("PlayerExp", (int)mPlayerExp);
            PlayerPrefs.SetInt("PlayerAchievementCoin", (int)mPlayerAchievementCoin);
            PlayerPrefs.SetInt("PlayerPvpCoin", (int)mPlayerPvpCoin);

            for (int i = 0; i < mPlayerPropNums.Length; i++)
            {
                PlayerPrefs.SetInt("PlayerPropNums_" + i, (int)mPlayerPropNums[i]);
            }

            PlayerPrefs.SetInt("CountryID", (int)mCountryID);
            PlayerPrefs.SetString("CountryName", mCountryName);

            // Recalculates mTotalGameTime before it is written, so the stored value is current.
            ReCaculateTotalGameTime();
            PlayerPrefs.SetInt("TotalGameTime", (int)mTotalGameTime);
            PlayerPrefs.SetInt("FinishedTaskNum", (int)mFinishedTaskNum);
            PlayerPrefs.SetInt("KilledMonsterNum", (int)mKilledMonsterNum);
            PlayerPrefs.SetInt("KilledBossNum", (int)mKilledBossNum);
            PlayerPrefs.SetInt("DeadTimes", (int)mDeadTimes);
            PlayerPrefs.SetInt("MaxHurtValue", (int)mMaxHurtValue);
        }

        public void SaveTaskData()
        {
            PlayerPrefs.SetInt("MonsterTaskLevel", (int)mMonsterTask.CurrentLevel);
            PlayerPrefs.SetInt("MonsterTaskDegree", (int)mMonsterTask.CurrentDegree);

            PlayerPrefs.SetInt("GoldTaskLevel", (int)mGoldTask.CurrentLevel);
            PlayerPrefs.SetInt("GoldTaskDegree", (int)mGoldTask.CurrentDegree);

            PlayerPrefs.SetInt("IntegralTaskLevel", (int)mIntegralTask.CurrentLevel);
            PlayerPrefs.SetInt("IntegralTaskDegree", (int)mIntegralTask.CurrentDegree);

            // Only each daily task's current degree is written here; the DailyTask_Finish flags
            // that ResetData clears are not.
            foreach (var item in mDailyTaskHash)
            {
                PlayerPrefs.SetInt(string.Format("DailyTask_{0}", item.Key), (int)item.Value.DailyCurrentDegree);
            }
        }

        public void SaveSignIn()
        {
            PlayerPrefs.SetInt("SignIndex", mSignIndex);
            PlayerPrefs.SetString("SignDate", mSignDate);

            for (int i = 0; i < 7; i++)
            {
                PlayerPrefs.SetInt("WeekSign_" + i, mWeekSignStates[i]);
            }
        }

        /// <summary>
        /// A weapon replaces the saved best only if it sits later in mWeaponWeightList. Example:
        /// with the current best at index 3, an id at index 5 is saved and one at index 2 is not.
        /// An id missing from the list has index -1 and never wins, while a missing current best
        /// lets any listed id win.
        /// </summary>
        public void SaveBestWeaponID(string id)
        {
            var idxOfBestWpn = mWeaponWeightList.IndexOf(id);
            var idxOfPPBestWpn = mWeaponWeightList.IndexOf(mBestWeaponId);
            if (idxOfBestWpn > idxOfPPBestWpn)
            {
                PlayerPrefs.SetString("BestWeapon", id);
                mBestWeaponId = id;
            }
        }

        /// <summary>
        /// Levels up to and including mWaitPassLevelIDIndex are stored as unlocked and the rest as
        /// locked. Example: index 2 with five levels writes 0, 0, 0, 1, 1.
        /// </summary>
        public void SaveLevelData()
        {
            PlayerPrefs.SetInt("WaitPassLevelIDIndex", mWaitPassLevelIDIndex);
            for (int i = 0; i < mLevelLocks.Length; i++)
            {
                if (i <= mWaitPassLevelIDIndex)
                {
                    PlayerPrefs.SetInt("LevelLock_" + i, 0);
                }
                else
                {
                    PlayerPrefs.SetInt("LevelLock_" + i, 1);
                }
            }
        }

        /// <summary>
        /// 获得比该枪械Id高权重的枪械id
        /// </summary>
        public string GetBestWeaponIdThanNow(List<string> list)
        {
            // Keeps the ids in list whose weight index is no more than two below the current
            // best's, skips the current best itself, and returns one of them at random. Example: a
            // best at index 6 accepts ids at index 4 or higher. If the best is not in the weight
            // list its index is -1, so every id qualifies. Returns an empty string when no id
            // qualifies.
            var idxOfPPBestWpn = mWeaponWeightList.IndexOf(mBestWeaponId);
            var selectList = new List<string>();
            foreach (var j in list)
            {
                if ((mWeaponWeightList.IndexOf(j) >= (idxOfPPBestWpn - 2)) && !mBestWeaponId.Equals(j))
                {
                    selectList.Add(j);
                }
            }
            if (selectList.Count == 0)
            {
                return string.Empty;
            }
            // The integer overload of Random.Range excludes its upper bound, so the result is
            // always a valid index into selectList.
            var resIdx = UnityEngine.Random.Range(0, selectList.Count);
            return selectList[resIdx];
        }

        /// <summary>
        /// 通过资源id获得该枪械解锁状态
        /// </summary>
        public bool WeaponIsUnLockByBagId(string bagID)
        {
            // The scan stops at the first weapon with this ResID whose lock flag is 0, giving
            // true, or 1, giving false. Matches with other flags are passed over, and if the scan
            // never stops the result is false.
            bool isLock = false;

            for (int i = 0; i < mWeapons.Count; i++)
            {
                if (mWeapons[i].ResID.Equals(bagID) && mWeaponLocks[i] == 0)
                {
                    isLock = true;
                    break;
                }
                else if (mWeapons[i].ResID.Equals(bagID) && mWeaponLocks[i] == 1)
                {
                    isLock = false;
                    break;
                }
            }
            return isLock;
        }

        /// <summary>
        /// 检测枪械是否没解锁，但是已经买了
        /// </summary>
        public bool WeaponIsUnlockNotBuy(string weaponid)
        {
            // True when any weapon with this ResID has lock flag 1; otherwise false.
            bool ret = false;
            for (int i = 0; i < mWeapons.Count; i++)
            {
                if (mWeapons[i].ResID.Equals(weaponid) && mWeaponLocks[i] == 1)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        #endregion
    }
}
