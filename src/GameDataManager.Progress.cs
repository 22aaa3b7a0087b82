/*
 * Game progress that lives on the device, kept in the GameDataManager singleton together with two
 * small structs for role and weapon levels. Growth tasks and local achievements store progress in
 * PlayerPrefs under keys built from a position index ("GrowUpTask_" + index, "LA_" + id + suffix).
 * Level unlocks use the in-memory lists growths and list_ac_* as a queue: a scan method fills
 * them, and a "Succeed" method applies and clears them. Handbook, sweep, equip-suit, discount-bag
 * and special-store calls go straight to controller objects, and ResetLocalData builds several of
 * these new on each call. ResetLocalData also reloads every persisted value and rebuilds the role
 * and weapon lists.
 */
using System;
using UnityEngine;
using BeldeVia.Data;
using BeldeVia;
using System.Collections.Generic;
using BeldeVia.Deploy;
using VALLANIA;
using System.Text;

namespace BeldeVia
{
#region Data_Structure


/// <summary>
/// A value type that holds an ID with two levels; SetRoleData sets all three together, and because
/// this is a struct, calling it on a copy leaves the original unchanged.
/// </summary>
public struct NetworkRoleData
{
    private string mID;
    private uint mRoleLevel;
    private uint mSkillLevel;

    public string ID
    {
        get { return mID; }
    }
    public uint RoleLevel
    {
        get { return mRoleLevel; }
    }
    public uint SkillLevel
    {
        get { return mSkillLevel; }
    }

    public void SetRoleData(string id, uint rLevel, uint sLevel)
    {
        mID = id;
        mRoleLevel = rLevel;
        mSkillLevel = sLevel;
    }
}
/// <summary>
/// Like NetworkRoleData, but with four levels and an Exist flag; the getters are read-only and only
/// SetWeaponData changes the fields.
/// </summary>
public struct NetworkWeaponData
{
    private string mID;
    private uint mAttackLevel;
    private uint mMagazineLevel;
    private uint mShootDistLevel;
    private uint mBuffLevel;
    private bool mExist;

    public string ID
    {
        get { return mID; }
    }
    public uint AttackLevel
    {
        get { return mAttackLevel; }
    }
    public uint MagazineLevel
    {
        get { return mMagazineLevel; }
    }
    public uint ShootDistLevel
    {
        get { return mShootDistLevel; }
    }
    public uint BuffLevel
    {
        get { return mBuffLevel; }
    }
    public bool Exist
    {
        get { return mExist; }
    }

    /// <summary>
    /// With only the first argument, for example SetWeaponData(false), the ID becomes null and all
    /// four levels become 1.
    /// </summary>
    public void SetWeaponData(bool exist, string id = null, uint aLevel = 1, uint mLevel = 1, uint sLevel = 1, uint bLevel = 1)
    {
        mExist = exist;
        mID = id;
        mAttackLevel = aLevel;
        mMagazineLevel = mLevel;
        mShootDistLevel = sLevel;
        mBuffLevel = bLevel;
    }
}
#endregion

public sealed partial class GameDataManager : Singleton<GameDataManager>
{

    public enum NewMarkType
    {
        NewRole = 0,
        NewWeapon,
    }

    public void KillMonsterOneTimes(string id)//提高杀怪次数
    {
        mMonsterHandbookController.KillMonsterOneTimes(id);
    }
    private void ResetMonsterHandbookData()
    {
        mMonsterHandbookController.ResetMonsterHandbookData();
    }
    public bool GetKillBonus(string id)//领取杀怪奖励
    {
        return mMonsterHandbookController.GetKillBonus(id);

    }


    /// <summary>
    /// Grants every award of the current task through AddItemMap and shows the items in the goods
    /// window. It then moves to the next task by treating the ID as a decimal number, so "3"
    /// becomes "4", saves it, and refreshes the task reward indicator.
    /// </summary>
    public void GetCurrentGrowUpTaskAward()
    {
        List<int> allList = new List<int>();
        List<string> addList = new List<string>();
        List<MaterialItem> tempMatList = DataContainer<string, GROWTARGET>.Instance.Items[mCurGrowUpTaskID].Awards;
        for (int i = 0; i < tempMatList.Count; i++)
        {
            AddItemMap(tempMatList[i].ID, tempMatList[i].Number);
            // Looks up the ITEM_MAP entry for each award so that the goods window receives that
            // entry's ID.
            ITEM_MAP item_map = DataContainer<string, ITEM_MAP>.Instance.Items[tempMatList[i].ID];
            addList.Add(item_map.ID);
            allList.Add((int)tempMatList[i].Number);
        }
        Window<WndGetGoods>.Instance.Push(addList, allList);
        mCurGrowUpTaskID = (Convert.ToInt32(mCurGrowUpTaskID) + 1).ToString();
        PlayerPrefs.SetString("CurGrowUpTaskID", mCurGrowUpTaskID);
        WndTask.HaveCanGetReward();
    }//领取奖励
    public GROWTARGET GetCurrentGrowUpTask()
    {
        // Task keys are treated as consecutive numbers from 0: with 10 tasks, "0" to "9" return a
        // task and "10" returns null, so callers must handle null once every task is done.
        if (Convert.ToInt32(mCurGrowUpTaskID) > DataContainer<string, GROWTARGET>.Instance.Items.Count - 1)
        {
            return null;
        }
        return DataContainer<string, GROWTARGET>.Instance.Items[mCurGrowUpTaskID];
    }//获取当前任务
    /// <summary>
    /// Progress is saved under "GrowUpTask_" + the task's position in the dictionary's enumeration,
    /// not under its key. Only unfinished tasks of the given type change, and the result is clamped
    /// to [0, CompleteStep]: with a step of 5, stored 3 and num 4, the stored value becomes 5.
    /// </summary>
    public void IncrementGrowUpTask(GrowTargetType type, int num)
    {
        Dictionary<string, GROWTARGET> all_growths = DataContainer<string, GROWTARGET>.Instance.Items;

        int index = 0;

        foreach (var growthItem in all_growths)
        {
            if (growthItem.Value.Type == type)
            {
                int temp_key = PlayerPrefs.GetInt("GrowUpTask_" + index, 0);
                if (temp_key < (int)growthItem.Value.CompleteStep)
                {
                    temp_key =  Mathf.Clamp(temp_key + num, 0, (int)growthItem.Value.CompleteStep);
                    PlayerPrefs.SetInt("GrowUpTask_" + index, temp_key);
                }
            }
            // The index advances for every entry, including ones that don't match, so it stays
            // equal to the position that CurGrowUpTaskIsFinished and the other methods use as a
            // key.
            index++;
        }
    }//增加任务的进度


    /// <summary>
    /// Applies the queue built by IncrementAssignLevelGrowUpTask: each queued task's ID holds its
    /// position index, and writing CompleteStep as its progress marks it finished. The queue is
    /// cleared afterwards so it cannot be applied twice.
    /// </summary>
    public void IncrementAssignLevelGrowUpTaskSucceed()
    {
        for (int i = 0; i < growths.Count; i++)
        {
            int newV = (int)growths[i].CompleteStep;
            int index = Convert.ToInt32(growths[i].ID);
            PlayerPrefs.SetInt("GrowUpTask_" + index, newV);
            WndTask.HaveCanGetReward();
        }
        growths.Clear();
    }//增加的指定关卡的任务  但是由于 关卡id不是从0开始的 所以结束战斗时候调用
    /// <summary>
    /// Finds the first pass-level task whose CompleteStep equals num, the level number. For
    /// example, with num 3 and a task at position 7 with CompleteStep 3 and stored progress 0, a
    /// copy with ID "7" is queued and GrowUpTask_7 becomes 3.
    /// </summary>
    public void IncrementAssignLevelGrowUpTask(int num)
    {
        growths.Clear();
        Dictionary<string, GROWTARGET> all_growths = DataContainer<string, GROWTARGET>.Instance.Items;
        int index = 0;
        foreach (var growthItem in all_growths)
        {
            if (growthItem.Value.Type == GrowTargetType.EGT_PassAssignLevel)
            {
                if (growthItem.Value.CompleteStep == num)
                {
                   
                    int temp_key = PlayerPrefs.GetInt("GrowUpTask_" + index, 0);
                    if (temp_key < (int)growthItem.Value.CompleteStep)
                    {
                        GROWTARGET data =new GROWTARGET();
                        data.ID = index.ToString();
                        data.CompleteStep = growthItem.Value.CompleteStep;
                        growths.Add(data);
                    }
                    // The scan stops at the first matching task even when that task is already
                    // complete, so later tasks with the same CompleteStep are never reached.
                    break;
                }
            }
            index++;
        }
        if (growths.Count > 0)
        {
            IncrementAssignLevelGrowUpTaskSucceed();
        }


    }
    /// <summary>
    /// Reads progress straight from the key built with the task ID. This works because task IDs
    /// equal the position indexes used when progress is written. A missing key reads as 0, so a new
    /// task counts as unfinished unless its CompleteStep is 0.
    /// </summary>
    public bool CurGrowUpTaskIsFinished()
    {
        int temp_key = PlayerPrefs.GetInt("GrowUpTask_" + mCurGrowUpTaskID);
        GROWTARGET tagetItem = DataContainer<string, GROWTARGET>.Instance.Items[mCurGrowUpTaskID];

        return temp_key >= (int)tagetItem.CompleteStep;
    }//当前任务是否完成






    //个人成就数据
    public class LoaclAchievementData
    {
        
        //是否已经完成任务
        public bool isFinished;
        //是否领取奖励
        public bool isGetRewards;
        //当前数值
        public int currentValue;
        //任务数据表
        public LOCALACHIEVEMENT data;

    }
    /// <summary>
    /// Rebuilds the in-memory achievement list from table IDs "1" to N in order, so list index i
    /// holds table ID i+1. For example, index 0 reads LA_1isFinished, LA_1isGetRewards and
    /// LA_1progress, and missing keys give false, false and 0.
    /// </summary>
    private void InitLoaclAchievement()
    {
        mLocalAchievements.Clear();

        for (int i = 0; i < DataContainer<string, LOCALACHIEVEMENT>.Instance.Items.Count; i++)
        {
            LoaclAchievementData mData = new LoaclAchievementData();
            string id = (i + 1).ToString();
            mData.data = DataContainer<string, LOCALACHIEVEMENT>.Instance.Items[id];
            mData.isFinished = Convert.ToBoolean(PlayerPrefs.GetInt("LA_" + id+ "isFinished", 0));
            mData.isGetRewards = Convert.ToBoolean(PlayerPrefs.GetInt("LA_" + id + "isGetRewards", 0));
            mData.currentValue = PlayerPrefs.GetInt("LA_" + id + "progress", 0);
            mLocalAchievements.Add(mData);
        }
    }
    /// <summary>
    /// Only the stored PlayerPrefs values are zeroed; mLocalAchievements keeps its old values until
    /// InitLoaclAchievement runs again.
    /// </summary>
    private void ReastLoaclAchievement()
    {
        for (int i = 0; i < DataContainer<string, LOCALACHIEVEMENT>.Instance.Items.Count; i++)
        {
            string id = (i + 1).ToString();
            PlayerPrefs.SetInt("LA_" + id + "isFinished", 0);
            PlayerPrefs.SetInt("LA_" + id + "isGetRewards", 0);
            PlayerPrefs.SetInt("LA_" + id + "progress", 0);
        }
    }
    /// <summary>
    /// The three pending lists are parallel, and entry i of each belongs to the same achievement.
    /// An achievement that reaches its target gets its progress set to CompleteValue exactly: with
    /// a target of 10, a current value of 8 and 5 steps, 13 is saved as 10.
    /// </summary>
    public void UnLockLoaclAchievementSucceed()
    {
        for (int i = 0; i < list_ac_indexs.Count; i++)
        {
            // LoaclAchievementData is a class, so changing data here changes the entry held in
            // mLocalAchievements directly.
            var data = mLocalAchievements[list_ac_indexs[i]];
            string id = (list_ac_indexs[i] + 1).ToString();
            data.currentValue += list_ac_steps[i];
            if (list_ac_finished[i])
            {
                data.currentValue = (int)data.data.CompleteValue;
                PlayerPrefs.SetInt("LA_" + id + "progress", data.currentValue);
                data.isFinished = true;
                PlayerPrefs.SetInt("LA_" + id + "isFinished", 1);
                WndAccountAchievement.HaveCanGetRewardAchievement();
            }
            else
            {
                PlayerPrefs.SetInt("LA_" + id + "progress", data.currentValue);
            }
        }
        list_ac_indexs.Clear();
        list_ac_steps.Clear();
        list_ac_finished.Clear();
    }

    /// <summary>
    /// Queues every unfinished achievement of the given type with the same step count and records
    /// whether that count reaches its target, then applies the queue at once. The lists are cleared
    /// first so entries left from an earlier call are not applied again. Finished achievements are
    /// skipped, so their progress stops at the target.
    /// </summary>
    public void UnLockLoaclAchievement(LocalAchievementType type, int steps)
    {
        list_ac_indexs.Clear();
        list_ac_steps.Clear();
        list_ac_finished.Clear();
        int index = 0;
        foreach (LoaclAchievementData ac in mLocalAchievements)
        {
            if (type == ac.data.Type && !ac.isFinished)
            {
                list_ac_indexs.Add(index);
                list_ac_steps.Add(steps);
                if (ac.currentValue + steps >= ac.data.CompleteValue)
                {
                    list_ac_finished.Add(true);
                }
                else
                {
                    list_ac_finished.Add(false);
                }
            }
            index++;
        }
        if (list_ac_indexs.Count > 0)
        {
            UnLockLoaclAchievementSucceed();
        }
    }//解锁  不是完成



    /// <summary>
    /// The id here is the zero-based list index, while the PlayerPrefs key uses id + 1, matching
    /// InitLoaclAchievement. The method returns false without changing anything if the achievement
    /// is unfinished or its reward was already taken. Otherwise it grants every award item, marks
    /// the reward taken in memory and in PlayerPrefs, and shows the goods window.
    /// </summary>
    public bool GetLoaclAchievementAward(int id)
    {
        int index = id;
        LoaclAchievementData data = mLocalAchievements[index];
        if (!data.isFinished)
        {
            return false;
        }
        if (data.isGetRewards)
        {
            return false;
        }
        List<string> addList = new List<string>();
        List<int> allList = new List<int>();
        for (int i = 0; i < data.data.AwardItems.Count; i++)
        {
            string itemID = data.data.AwardItems[i].ID;
            uint itemCount = data.data.AwardItems[i].Number;
            addList.Add(itemID);
            allList.Add((int)itemCount);
            AddItemMap(itemID, itemCount);
        }

        data.isGetRewards = true;
        PlayerPrefs.SetInt("LA_" + (id + 1) + "isGetRewards", 1);
        WndAccountAchievement.HaveCanGetRewardAchievement();
        Window<WndGetGoods>.Instance.Push(addList, allList);
        return true;
    }//领取完成的任务的奖励

    //沙漏任务

    private void ResetSweepData()
    {
        mSweepController.ResetSweepData();
    }
    /// <summary>
    /// 增加沙漏任务的次数 如果已经达到最大数目那么 返回flase
    /// </summary>
    /// <param name="times"></param>
    private bool AddSweepTimes(int times)
    {
        return mSweepController.AddSweepTimes(times);
    }
    /// <summary>
    /// 兑换沙漏任务 如果失败则返回 false
    /// </summary>
    /// <param name="costtimes"></param>
    /// <returns></returns>
    public bool CostSweepTimes(int costtimes)
    {
        return mSweepController.CostSweepTimes(costtimes);
    }



    //装备套装图鉴  装备收集系统

    public bool GetCollectEquipSuitReward(string suitid)
    {
        return mEquipSuitHandbookController.GetCollectEquipSuitReward(suitid);
    }
    public void ResetEquipSuitHandbookData()
    {
        mEquipSuitHandbookController.ResetEquipSuitHandbookData();
    }

    //折扣礼包宝箱相关部分
    public bool DiscountBagIsOverdue(uint discountbagid)
    {
        return mDiscountBag.DiscountBagIsOverdue(discountbagid);
    }
    public bool CheckCanPurchaseDiscountBag(uint discountbagid)
    {
        return mDiscountBag.CheckCanPurchaseDiscountBag(discountbagid);
    }
    public void PurchaseDiscountBag(uint discountbagid)
    {
        mDiscountBag.PurchaseDiscountBag(discountbagid);
    }
    public void RefreshDiscountBagState()
    {
        mDiscountBag.RefreshDiscountBagState();
    }
    public void SetDiscountBagNotIsNewUnLock(uint discountbagid)
    {
        mDiscountBag.SetDiscountBagNotIsNewUnLock(discountbagid);
    }
    private void ResetDiscountBagData()
    {
        mDiscountBag.ResetDiscountBagData();
    }
    /// <summary>
    /// Linear search by ResID that returns the first match, or null when no role has that ID.
    /// </summary>
    public RoleDataEntity GetRoleById(string id)
    {
        for (int i = 0; i < mRoles.Count; i++)
        {
            if (id == mRoles[i].ResID)
                return mRoles[i];
        }

        return null;
    }//id
    /// <summary>
    /// Same first-match linear search as GetRoleById, over the weapon list.
    /// </summary>
    public WeaponDataEntity GetWeaponById(string id)
    {
        for (int i = 0; i < mWeapons.Count; i++)
        {
            if (id == mWeapons[i].ResID)
                return mWeapons[i];
        }
        return null;
    }//id


    /// <summary>
    /// Compares names with the ordinal, case-sensitive string ==; returns the first matching
    /// country, or null.
    /// </summary>
    public BeldeVia.Deploy.Country GetCountryByName(string countryName)
    {
        foreach (var country in DataContainer<uint, Country>.Instance.Items)
        {
            if (countryName == country.Value.Name)
            {
                return country.Value;
            }
        }
        return null;
    }


    /// <summary>
    /// 获取今天的视频观看次数
    /// </summary>
    /// <returns></returns>
    public int GetTodayUnityAdsCount()
    {
        // The key contains the game-time date as ToShortDateString formats it, so each day gets a
        // new key and the count starts again at 0 without any reset. Keys from earlier days stay
        // stored.
        return PlayerPrefs.GetInt("UnityAdsCount_" + GameTimeManager.Instance.Now.ToShortDateString(), 0);
        
    }
    /// <summary>
    /// 设置今天的视频观看次数
    /// </summary>
    /// <returns></returns>
    public void SetTodayUnityAdsCount(int count)
    {
        PlayerPrefs.SetInt("UnityAdsCount_" + GameTimeManager.Instance.Now.ToShortDateString(), count);
    }
    public void ResetTodayUnityAdsCount(int count)
    {
        PlayerPrefs.SetInt("UnityAdsCount_" + GameTimeManager.Instance.Now.ToShortDateString(), 0);
    }

    /// <summary>
    /// 检查是否是竞技场收益的时间
    /// </summary>
    /// <returns></returns>
    public bool CheckIsPvpSettlementTime()
    {
        bool isSettlementTime = false;
        DateTime now = GameTimeManager.Instance.Now;
        // Uses config entry "1"; SettleDayOfWeek is cast to DayOfWeek, where 0 is Sunday.
        PVPWEEKLYSETTLECONFIG conf = DataContainer<string, PVPWEEKLYSETTLECONFIG>.Instance.Items["1"];
        DayOfWeek settDay = (DayOfWeek)conf.SettleDayOfWeek;
        if (now.DayOfWeek.Equals(settDay))
        {
            // Times are read as "hour:minute"; int.Parse throws if a part is missing or not
            // numeric, and seconds are always 0.
            string[] startTime = conf.SettleStartTime.Split(':');
            string[] endTime = conf.SettleEndTime.Split(':');
            DateTime start = new DateTime(
                now.Year, now.Month, now.Day,
                int.Parse(startTime[0]),
                int.Parse(startTime[1]),
                0);
            DateTime end = new DateTime(
                now.Year, now.Month, now.Day,
                int.Parse(endTime[0]),
                int.Parse(endTime[1]),
                0);
            // Both bounds are exclusive: with "20:00" to "22:00", 21:30 on the settle day returns
            // true, while exactly 20:00:00 returns false.
            if (now > start && now < end)
            {
                isSettlementTime = true;
            }
        }
        return isSettlementTime;
    }



    //幸运礼包商店 
    public bool CostSpecialCoin(int cost)
    {
        return mSpecialStoreController.CostSpecialCoin(cost);
    }
    public bool AddSpecialCoin(int add)
    {
        return mSpecialStoreController.AddSpecialCoin(add);
    }
    public void ResetSpecialStore()
    {
        mSpecialStoreController.ResetSpecialStore();
    }
    public bool CheckSpecialStoreIsOverdue()
    {
        return mSpecialStoreController.CheckSpecialStoreIsOverdue();
    }


    /// <summary>
    /// Reloads all local progress from PlayerPrefs, taking initial values from the "normal" PLAYER
    /// config whenever a key is missing. It also replaces several controllers with new instances
    /// and rebuilds the role and weapon lists, so it can be called again to refresh state.
    /// </summary>
    public void ResetLocalData()
    {
        string id = "normal";
        PLAYER player = DataContainer<string, PLAYER>.Instance[id];

        lastSaveTimeAmount = 0.0f;
        mCountryID = (uint)PlayerPrefs.GetInt("CountryID", 0);
        mTotalGameTime = (uint)PlayerPrefs.GetInt("TotalGameTime", 0);
        mWaitPassLevelIDIndex = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 0);

        mKilledMonsterNum = (uint)PlayerPrefs.GetInt("KilledMonsterNum", 0);
        mKilledBossNum = (uint)PlayerPrefs.GetInt("KilledBossNum", 0);
        mDeadTimes = (uint)PlayerPrefs.GetInt("DeadTimes", 0);
        mMaxHurtValue = (uint)PlayerPrefs.GetInt("MaxHurtValue", 0);

        mLevelLocks = new int[mMaxLevelNum];

        // When nothing is stored, the first level lock defaults to 0 and every other level lock
        // defaults to 1.
        for (int i = 0; i < mLevelLocks.Length; i++)
        {
            if (i == 0)
            {
                mLevelLocks[i] = PlayerPrefs.GetInt("LevelLock_" + i, 0);
            }
            else
            {
                mLevelLocks[i] = PlayerPrefs.GetInt("LevelLock_" + i, 1);
            }

        }

        Singleton<MsgManager>.Instance.PostMessage(new Message("UI_REFRESHWNDLEVEL"));
        Singleton<MsgManager>.Instance.PostMessage(new Message("UI_REFRESHWNDMAIN"));

        //login
        mSignIndex = PlayerPrefs.GetInt("SignIndex", 0);
        mSignDate = PlayerPrefs.GetString("SignDate", "2/5/1924");
        mWeekSignStates = new int[7];
        for (int i = 0; i < 7; i++)
        {
            mWeekSignStates[i] = PlayerPrefs.GetInt("WeekSign_" + i, 0);
        }

        // Achievements are reloaded here, before their coin balance is read.
        InitLoaclAchievement();
        mPlayerAchievementCoin = (uint)PlayerPrefs.GetInt("PlayerAchievementCoin", (int)player.InitalAchievementCoin);
        LoadCurEquiped();

        LoadBackpackData();
        mCurRoleID = PlayerPrefs.GetString("CurRoleID", player.InitalRole);
        // GetString uses its default only when the key is missing, so this check also replaces a
        // stored empty string with the initial role.
        if (string.IsNullOrEmpty(mCurRoleID)) mCurRoleID = player.InitalRole;
        mCurWeaponID = PlayerPrefs.GetString("CurWeaponID", player.InitalWeapon);
        if (string.IsNullOrEmpty(mCurWeaponID)) mCurWeaponID = player.InitalWeapon;

		// These defaults use the current IDs, so they must be read after the role and weapon
		// fallbacks above.
		mDefendRoleId = PlayerPrefs.GetString("DefendRoleId", mCurRoleID);
		mDefendWeaponId = PlayerPrefs.GetString("DefendWeaponId", mCurWeaponID);
        // A missing per-type selection reads as the literal "NULL"; the weapon loop below
        // overwrites the one whose type matches the current weapon.
        string curSpeedWeaponId = PlayerPrefs.GetString("CurSpeedWeaponID", "NULL");
        string curScopeWeaponId = PlayerPrefs.GetString("CurScopeWeaponID", "NULL");
        string curSnipeWeaponId = PlayerPrefs.GetString("CurSnipeWeaponID", "NULL");
        string curNearWeaponId = PlayerPrefs.GetString("CurNearWeaponID", "NULL");

        //钻石
        mPlayerDiamond = (uint)PlayerPrefs.GetInt("PlayerDiamond", (int)player.InitalDiamond);
        mEquipSuitHandbookController = new EquipSuitHandbookController();

        //折扣礼包
        mDiscountBag = new DiscountBagController();


        //金幣
        mPlayerGold = (uint)PlayerPrefs.GetInt("PlayerGold", (int)player.InitalGold);
        //当前成长之路任务ID
        mCurGrowUpTaskID = PlayerPrefs.GetString("CurGrowUpTaskID", "0");
        Singleton<MsgManager>.Instance.PostMessage(new Message("UI_RefreshWndGrowUpTask"));

        //经验
        mPlayerExp = (uint)PlayerPrefs.GetInt("PlayerExp", (int)player.InitalExp);
        //等级
        mPlayer = new PlayerDataEntity(id, mPlayerExp);

        mPlayerName = PlayerPrefs.GetString("PlayerName", "Player123");
        //道具的数量
        mPlayerPropNums = new uint[PlayerPropIDs.Length];
        for (int i = 0; i < mPlayerPropNums.Length; i++)
        {
            mPlayerPropNums[i] = (uint)PlayerPrefs.GetInt("PlayerPropNums_" + i, 0);
        }
        mMonsterHandbookController = new MonsterHandbookController();


        Localization.language = (PlayerPrefs.GetString("Language", "English"));
        Localization.font = "font_" + Localization.language;

        // Only "kr", "jp" and "ch" get their own values; any other stored language, including the
        // "English" default, gets 10.
        switch (Localization.language)
        {
            case "kr": Singleton<GameDataManager>.Instance.LanguageEnum = 23;
                break;
            case "jp": Singleton<GameDataManager>.Instance.LanguageEnum = 22;
                break;
            case "ch": Singleton<GameDataManager>.Instance.LanguageEnum = 41;
                break;
            default: Singleton<GameDataManager>.Instance.LanguageEnum = 10;
                break;

        }
        mPlayerPvpCoin = (uint)PlayerPrefs.GetInt("PlayerPvpCoin", (int)player.InitalPvpCoin);


        // Clearing first stops a second call from appending the same roles again, and from adding
        // duplicate keys to the new-mark collection.
        mRoles.Clear();
        mRoleLocks.Clear();
        mNewRoleMarks.Clear();

        foreach (string rid in mRoleIDs)
        {
            // The stored string is split on '-' and the parts go in order to the RoleDataEntity
            // constructor, so "5-3" gives 5 and 3; a string without a '-' makes strs[1] throw.
            string lv = PlayerPrefs.GetString(rid + "_Lv", "1-1");

            string[] strs = lv.Split('-');

            RoleDataEntity role = new RoleDataEntity(rid, Convert.ToUInt32(strs[0]), Convert.ToUInt32(strs[1]));
            // A missing lock reads as 2. UnLockDiamond 0 forces 0; a value of 2 with UnLockDiamond
            // 2 becomes 1; any other stored value is kept.
            int temp_lock = PlayerPrefs.GetInt(rid + "_Lock", 2);

            /* game design ask for the change */
            if (role.UnLockDiamond == 0)
            {
                temp_lock = 0;
            }
            else
            {
                if (temp_lock == 2 && role.UnLockDiamond == 2)
                {
                    temp_lock = 1; // unlocked now
                }
            }

            // If no role ID matches, mCurRole is not reset here and keeps whatever it held before.
            if (mCurRoleID == rid)
            {
                mCurRole = role;
            }

            // mRoles and mRoleLocks are filled together, so the same index refers to the same role
            // in both.
            mRoles.Add(role);
            mRoleLocks.Add(temp_lock);
            mNewRoleMarks.Add(role.ResID, Convert.ToBoolean(PlayerPrefs.GetInt(role.ResID + "_IsNew", 0)));
        }

        //沙漏任务
        mSweepController = new SweepController();



        LoadVipData();
        mWeapons.Clear();
        mWeaponLocks.Clear();
        mNewWeaponMarks.Clear();
        mWeaponIsNewUnLock.Clear();
        foreach (string wid in mWeaponIDs)
        {
            // Weapons store four levels in the same dash-separated form, so "1-1-1-1" gives four
            // 1s for the constructor.
            string lv = PlayerPrefs.GetString(wid + "_Lv", "1-1-1-1");

            string[] strs = lv.Split('-');

            WeaponDataEntity weapon = new WeaponDataEntity(wid,
                Convert.ToUInt32(strs[0]),
                Convert.ToUInt32(strs[1]),
                Convert.ToUInt32(strs[2]),
                Convert.ToUInt32(strs[3]));
            int temp_lock = PlayerPrefs.GetInt(wid + "_Lock", 2);

            /* game design ask for the change */
            if (weapon.UnLockDiamond == 0)
            {
                temp_lock = 0;
            }
            else
            {
                if (temp_lock == 2 && weapon.UnLockDiamond == 2)
                {
                    temp_lock = 1;
                }
            }

            // The current weapon always becomes the saved selection for its own type, while the
            // other three types keep their stored IDs or "NULL".
            if (mCurWeaponID == wid)
            {
                mCurWeapon = weapon;
                switch (mCurWeapon.Type)
                {
                    case WeaponType.EWT_Speed:
                        curSpeedWeaponId = mCurWeaponID;
                        PlayerPrefs.SetString("CurSpeedWeaponID", curSpeedWeaponId);
                        break;
                    case WeaponType.EWT_Scope:
                        curScopeWeaponId = mCurWeaponID;
                        PlayerPrefs.SetString("CurScopeWeaponID", curScopeWeaponId);
                        break;
                    case WeaponType.EWT_Snipe:
                        curSnipeWeaponId = mCurWeaponID;
                        PlayerPrefs.SetString("CurSnipeWeaponID", curSnipeWeaponId);
                        break;
                    case WeaponType.EWT_Near:
                        curNearWeaponId = mCurWeaponID;
                        PlayerPrefs.SetString("CurNearWeaponID", curNearWeaponId);
                        break;
                    default:
                        break;
                }
            }

            // mWeapons, mWeaponLocks and mWeaponIsNewUnLock are filled in step, so one index
            // refers to the same weapon in all three.
            mWeapons.Add(weapon);
            mWeaponLocks.Add(temp_lock);
            mWeaponIsNewUnLock.Add(PlayerPrefs.GetInt(weapon.ResID + "_IsNewUnLock", 0));
            mNewWeaponMarks.Add(weapon.ResID, Convert.ToBoolean(PlayerPrefs.GetInt(weapon.ResID + "_IsNew", 0)));
        }
        // Called after the loop because the per-type IDs may have been changed inside it; the
        // unlock check comes last so that it sees the full role and weapon lists.
        InitFourTypeWeaponLists(curSpeedWeaponId, curScopeWeaponId, curSnipeWeaponId, curNearWeaponId);
        CheckAndUnLockWeaponAndRole();
    }
}
}
