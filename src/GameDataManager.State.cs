/*
 * Holds the shared state of the GameDataManager singleton and the methods that work on it most
 * directly, mostly by writing PlayerPrefs. Most properties only pass their field through;
 * PlayerName and PlayerPower also save and broadcast a refresh message, and NewbieCourseFlagData
 * has no field and reads PlayerPrefs on each access. Daily tasks have a required order:
 * InitDailyTaskData must fill mDailyTaskHash before any lookup, because the other task methods
 * index it directly. InitFourTypeWeaponLists relies on mWeapons and mWeaponLocks being aligned by
 * index. The revive, sign-in and purchase helpers keep their state only in PlayerPrefs or in small
 * index-addressed arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    // Fields, PlayerPrefs keys and the members the other six parts use but do not declare.
    public sealed partial class GameDataManager : Singleton<GameDataManager>
    {
        #region constants and keys
        /// <summary>
        /// Sizes mTeachSecondaryStep, so there is one secondary-step slot for each teach step.
        /// </summary>
        public const int MaxTeachStep = 17;
        /// <summary>
        /// WaitPassChapterIndex divides the level index by this, so levels 0 to 4 fall in chapter 0
        /// and 5 to 9 in chapter 1.
        /// </summary>
        public const int ChapterIncludeLevelNum = 5;
        /// <summary>
        /// mPlayerPropNums is sized from this array, so adding an id adds a count slot.
        /// </summary>
        public static readonly string[] PlayerPropIDs = { "SP01", "SP02", "SP03" };
        public static readonly string[] PlayerProItemMapIds = { "73", "74", "75" };
        public static readonly string[] QualityIconStr = { "ui_zb_kuang_1", "ui_zb_kuang_2", "ui_zb_kuang_3", "ui_zb_kuang_4", "ui_zb_kuang_5", "ui_zb_kuang_6" };
        /// <summary>
        /// Neither array is readonly, and both start empty, so they hold no entries until something
        /// assigns new arrays.
        /// </summary>
        public static string[] DiamondPaySDKNum = new string[0];
        public static uint[] DiamondPayNums = new uint[0];
        /// <summary>
        /// Its length, two, sizes the three award arrays below; its values are not read in this
        /// part.
        /// </summary>
        private static readonly int[] AwardFixedTime = { 1, 3 };

        /// <summary>
        /// These strings are the stored PlayerPrefs keys. Those with {0} are composite format
        /// patterns that take one argument, giving one key per copy. Changing any text leaves
        /// values saved under the old text unread.
        /// </summary>
        private const string mFormatCanGetVipLevelUpRewardIdx = "CanGetVipLevelUpRewardIdx";
        private const string mFormatCurVipLevel = "CurVipLevel";
        private const string mFormatCurVipScore = "CurVipScore";
        private const string mFormatLastGetVipDailyGiftTimeKey = "LastGetVipDailyGiftTime";
        private const string mFormatDiscountCardEndTimeKey = "DiscountCardEndTime_{0}";
        private const string mFormatDiscountCardLastGetRewardTimeKey = "DiscountCardLastGetRewardTime_{0}";
        private const string mFormatDailyCopyChallengeRecord = "DailyCopyChallengeRecord_{0}";
        private const string mFormatDailyCopyPurchaseRecord = "DailyCopyPurchaseRecord_{0}";
        private const string mFormatDailyCopyPurchaseTimes = "DailyCopyPurchaseTimes_{0}";
        private const string mFormatDailyCopyUnLockState = "DailyCopyUnLockState_{0}";
        /// <summary>
        /// The constant name spells Dialy, but only the string value reaches PlayerPrefs.
        /// </summary>
        private const string mFormatDialyCopyLastResetTime = "DailyCopyLastResetTime_{0}";
        private const string mFormatEquipCopyUnLockState = "EquipCopyUnLockState_{0}";
        private const string mFormatDiamondCopyUnLockState = "DiamondCopyUnLockState_{0}";
        private const string mFormatKillBossGetSpecialCoinCopyUnLockState = "KillBossGetSpecialCoinCopyUnLockState_{0}";
        private const string mFormatKillMonsterGetSpecialCoinCopyUnLockState = "KillMonsterGetSpecialCoinCopyUnLockState_{0}";
        private const string mFormatPvpCopyChallengeRecord = "PvpCopyChallengeRecord";
        private const string mFormatPvpCopyPurchaseRecord = "PvpCopyPurchaseRecord";
        private const string mFormatPvpCopyPurchaseTimes = "PvpCopyPurchaseTimes";
        private const string mFormatPvpCopyLastResetTime = "PvpCopyLastResetTime";
        private const string mNextDailyCopyOfEquipToBeChallengedKey = "NextDailyCopyOfEquipToBeChallenged";
        private const string mNextDialyCopyOfKillBossGetSpecialCoinToBeChallengedKey = "NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged";
        private const string mNextDailyCopyOfEquipFirstPassRewardIdxKey = "NextDailyCopyOfEquipFirstPassRewardIdx";
        private const string mGetNewEquipmentKey = "GetNewEquipment";
        private const string mGetNewChipKey = "GetNewChip";
        #endregion

        #region fields
        /// <summary>
        /// Three parallel arrays with one slot per AwardFixedTime entry, so the same index
        /// addresses one award in each.
        /// </summary>
        private float[] mAwardCurTime = new float[AwardFixedTime.Length];
        private string[] mAwardTimeSpan = new string[AwardFixedTime.Length];
        private bool[] mGetAward = new bool[AwardFixedTime.Length];
        private float mCountDown;
        /// <summary>
        /// All of these start false.
        /// </summary>
        private bool mHaveNewEquip, mHaveNewTask, mFirstGiveUp, mReset, mIsManualReleaseSkillAndAim, mNewcomerGiftBeenBought, getNewEquipment, getNewChip;

        private Dictionary<string, uint> mDailyCopyChallengeRecord = new Dictionary<string, uint>();
        private Dictionary<string, uint> mDailyCopyPurchaseRecord = new Dictionary<string, uint>();
        private Dictionary<string, int> mDailyCopyPurchaseTimesDir = new Dictionary<string, int>();
        private Dictionary<uint, int> mDailyCopyUnLockStateDir = new Dictionary<uint, int>();
        private Dictionary<uint, int> mEquipCopyUnLockStateDir = new Dictionary<uint, int>();
        private Dictionary<uint, int> mKillBossGetSpecialCoinCopyUnLockStateDir = new Dictionary<uint, int>();
        private Dictionary<uint, int> mDiamondCopyUnLockStateDir = new Dictionary<uint, int>();
        private Dictionary<uint, int> mKillMonsterGetSpecialCoinCopyUnLockStateDir = new Dictionary<uint, int>();
        /// <summary>
        /// Each of these starts at 0.
        /// </summary>
        private uint mNextDailyCopyOfEquipToBeChallenged, mNextDailyCopyOfKillBossGetSpecialCoinToBeChallenged, mCurDailyCopyOfEquipFirstPassRewardIdx;

        private uint mCurVipLevel;
        private int mCurVipScore;
        private VipConfig mVipInfo;
        private List<VipConfig_Privilege> mVipPrivilegeList = new List<VipConfig_Privilege>();
        private Dictionary<string, DateTime> mDiscountCardEndTime = new Dictionary<string, DateTime>();
        private Dictionary<string, DateTime> mDiscountCardLastGetRewardTime = new Dictionary<string, DateTime>();

        private int mPvpNum, mMaxPvpNum, mPvpPower, mPvpSucceedAward, mPvpFaildAward, mPvpRank, mPvpPlayerChangeNum, mPvpCopyUnLockState, mMaxPvpRank, mPvpCopyPurchaseTimes;
        private uint mPvpCopyPurchaseRecord;
        private Dictionary<string, List<string>> mSendPurchaseNums = new Dictionary<string, List<string>>();

        private uint mInitalExp, mInitalGold, mInitalDiamond, mInitalAchievementCoin, mInitalPvpCoin;
        private uint mPlayerGold, mPlayerDiamond, mPlayerExp, mPlayerAchievementCoin, mPlayerPvpCoin;
        private uint mPlayerPowerRecovery, mPlayerPowerCost, mPlayerPowerInitMax;
        private uint mCountryID, mTotalGameTime, mFinishedTaskNum, mKilledMonsterNum, mKilledBossNum, mDeadTimes, mMaxHurtValue;
        private int mGivePowerNum, mLanguageEnum, mSignIndex, mTeachStep, mWaitPassLevelIDIndex, mMaxLevelNum, mMaxChapterNum, mMuteMusic, mMuteAudioEffect;
        /// <summary>
        /// The two last-time values are each kept as a high and a low 32-bit half; the long
        /// properties below join and split them.
        /// </summary>
        private int mPlayerPower, mPlayerPowerLastTime_H, mPlayerPowerLastTime_L, mGivePowerLastTime_H, mGivePowerLastTime_L;
        /// <summary>
        /// Seven sign states, exposed by WeekSignStates as the same array, so callers can change it
        /// in place.
        /// </summary>
        private int[] mWeekSignStates = new int[7];
        private int[] mTeachSecondaryStep = new int[MaxTeachStep];
        /// <summary>
        /// Empty until assigned, so LevelLocks returns a zero-length array before then.
        /// </summary>
        private int[] mLevelLocks = new int[0];
        /// <summary>
        /// Three slots; BuyWndMianGiftBag writes by index without a bounds check.
        /// </summary>
        private int[] mWndMainGiftBags = new int[3];
        private uint[] mPlayerPropNums = new uint[PlayerPropIDs.Length];
        /// <summary>
        /// mCurGrowUpTaskID starts as "0"; the other strings start null.
        /// </summary>
        private string mCurGrowUpTaskID = "0", mInitalWeaponMapID, mCurRoleID, mCurWeaponID, mDefendRoleId, mDefendWeaponId, mPlayerName, mBestWeaponId, mCountryName, mSignDate;
        private string TeachLevelName;
        private List<string> mWeaponIDs = new List<string>();
        private List<string> mRoleIDs = new List<string>();
        private List<string> mWeaponWeightList = new List<string>();
        private List<string> mUnlockEquip = new List<string>();
        private List<GIFTBAG> mGiftBags = new List<GIFTBAG>();
        private List<GROWTARGET> growths = new List<GROWTARGET>();
        private List<LoaclAchievementData> mLocalAchievements = new List<LoaclAchievementData>();
        private List<int> list_ac_indexs = new List<int>();
        private List<int> list_ac_steps = new List<int>();
        private List<bool> list_ac_finished = new List<bool>();
        private Dictionary<string, int> lotteryTimesDir = new Dictionary<string, int>();
        private Dictionary<string, int> equipmentBackpack = new Dictionary<string, int>();
        /// <summary>
        /// Maps a string key to a list of (int, equipment) pairs; CurEquiped hands out this same
        /// dictionary.
        /// </summary>
        private Dictionary<string, List<KeyValuePair<int, EquipmentDataEntity>>> curEquiped = new Dictionary<string, List<KeyValuePair<int, EquipmentDataEntity>>>();

        private PlayerDataEntity mPlayer;
        private RoleDataEntity mCurRole, mTeachRole;
        private WeaponDataEntity mCurWeapon, mCurSpeedWeapon, mCurScopeWeapon, mCurSnipeWeapon, mCurNearWeapon;
        private List<RoleDataEntity> mRoles = new List<RoleDataEntity>();
        private List<WeaponDataEntity> mWeapons = new List<WeaponDataEntity>();
        private List<WeaponDataEntity> mTeachWeapon = new List<WeaponDataEntity>();
        private List<WeaponDataEntity> mSpeedWeapons = new List<WeaponDataEntity>();
        private List<WeaponDataEntity> mScopeWeapons = new List<WeaponDataEntity>();
        private List<WeaponDataEntity> mSnipeWeapons = new List<WeaponDataEntity>();
        private List<WeaponDataEntity> mNearWeapons = new List<WeaponDataEntity>();
        private List<int> mRoleLocks = new List<int>();
        /// <summary>
        /// Aligned by index with mWeapons: a 0 at a weapon's index counts as owned in
        /// InitFourTypeWeaponLists.
        /// </summary>
        private List<int> mWeaponLocks = new List<int>();
        private List<int> mWeaponIsNewUnLock = new List<int>();
        /// <summary>
        /// Indexed by gift id (BugGiftBag).
        /// </summary>
        private List<int> mGiftBeenBoughts = new List<int>();
        /// <summary>
        /// Indexed like mPlayer.Advertisements (BugAdvertisement).
        /// </summary>
        private List<int> mADBeenBoughts = new List<int>();
        /// <summary>
        /// In-memory new marks; SetNewRoleOrWeaponMark also saves each one as "&lt;id&gt;_IsNew".
        /// </summary>
        private Dictionary<string, bool> mNewRoleMarks = new Dictionary<string, bool>();
        private Dictionary<string, bool> mNewWeaponMarks = new Dictionary<string, bool>();
        private TaskDataEntity mMonsterTask, mGoldTask, mIntegralTask;
        /// <summary>
        /// Rebuilt by InitDailyTaskData from TASK rows of Type 1 only.
        /// </summary>
        private Dictionary<string, TaskDataEntity> mDailyTaskHash = new Dictionary<string, TaskDataEntity>();

        /// <summary>
        /// These start at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime lastGoldPlayVideoTime, lastDiamondPlayVideoTime, lastLevelReady0PlayVideoTime, lastLevelReady1PlayVideoTime, lastLevelReady2PlayVideoTime;
        private float lastSaveTimeAmount;
        private List<CountryData> mCountryDataList = new List<CountryData>();

        private DiscountBagController mDiscountBag;
        private EquipSuitHandbookController mEquipSuitHandbookController;
        private MonsterHandbookController mMonsterHandbookController;
        private SweepController mSweepController;
        private SpecialStoreController mSpecialStoreController;

        public List<RoleDataEntity> mAttackRoles = new List<RoleDataEntity>();
        public List<ItemBeEquip> needremoveItemFromBackpack = new List<ItemBeEquip>();
        public NetworkRoleData PvpRole;
        public NetworkWeaponData PvpSpeedWeapon, PvpScopeWeapon, PvpSnipeWeapon, PvpNearWeapon;
        public List<EquipmentDataEntity> PvpEquipments = new List<EquipmentDataEntity>();
        public Dictionary<RoleDataEntity, WeaponDataEntity> AIPlayerPvpResDataDic = new Dictionary<RoleDataEntity, WeaponDataEntity>();
        public Dictionary<string, List<EquipmentDataEntity>> PVPResAIPlayerEquipment = new Dictionary<string, List<EquipmentDataEntity>>();
        public Dictionary<string, DateTime> BoostTimes = new Dictionary<string, DateTime>();
        #endregion

        #region properties
        /// <summary>
        /// Setters here change only memory and do not save, except PlayerName and PlayerPower.
        /// </summary>
        public PlayerDataEntity Player { get { return mPlayer; } set { mPlayer = value; } }
        public uint PlayerGold { get { return mPlayerGold; } set { mPlayerGold = value; } }
        public uint PlayerDiamond { get { return mPlayerDiamond; } set { mPlayerDiamond = value; } }
        public uint PlayerExp { get { return mPlayerExp; } set { mPlayerExp = value; } }
        public uint PlayerAchievementCoin { get { return mPlayerAchievementCoin; } set { mPlayerAchievementCoin = value; } }
        public uint PlayerPvpCoin { get { return mPlayerPvpCoin; } set { mPlayerPvpCoin = value; } }
        /// <summary>
        /// On every set, even to the same name, this saves "PlayerName" and sends both
        /// RefreshPlayerName and RefreshWndMenu.
        /// </summary>
        public string PlayerName { get { return mPlayerName; } set { mPlayerName = value; PlayerPrefs.SetString("PlayerName", value); Singleton<MsgManager>.Instance.SendMessage(new Message("RefreshPlayerName")); Singleton<MsgManager>.Instance.SendMessage(new Message("RefreshWndMenu")); } }
        public RoleDataEntity CurRole { get { return mCurRole; } }
        public RoleDataEntity TeachRole { get { return mTeachRole; } }
        public RoleDataEntity TempRole { get; set; }
        public WeaponDataEntity TempWeapon { get; set; }
        public WeaponDataEntity CurWeapon { get { return mCurWeapon; } set { mCurWeapon = value; } }
        public WeaponDataEntity CurSpeedWeapon { get { return mCurSpeedWeapon; } }
        public WeaponDataEntity CurScopeWeapon { get { return mCurScopeWeapon; } }
        public WeaponDataEntity CurSnipeWeapon { get { return mCurSnipeWeapon; } }
        public WeaponDataEntity CurNearWeapon { get { return mCurNearWeapon; } }
        public string CurRoleID { get { return mCurRoleID; } }
        public string CurWeaponID { get { return mCurWeaponID; } }
        public string DefendRoleId { get { return mDefendRoleId; } set { mDefendRoleId = value; } }
        public string DefendWeaponId { get { return mDefendWeaponId; } set { mDefendWeaponId = value; } }
        public RoleDataEntity SpeedRole { get; set; }
        public RoleDataEntity ScopeRole { get; set; }
        public RoleDataEntity SnipeRole { get; set; }
        public RoleDataEntity NearRole { get; set; }
        public RoleDataEntity AttackSpeedRole { get; set; }
        public RoleDataEntity AttackScopeRole { get; set; }
        public RoleDataEntity AttackSnipeRole { get; set; }
        public RoleDataEntity AttackNearRole { get; set; }
        public RoleDataEntity LSXDAttackSpeedRole { get; set; }
        public RoleDataEntity LSXDAttackScopeRole { get; set; }
        public RoleDataEntity LSXDAttackSnipeRole { get; set; }
        public RoleDataEntity LSXDAttackNearRole { get; set; }
        public int PVPResMaxRank { get; set; }
        public List<RoleDataEntity> Roles { get { return mRoles; } }
        public List<WeaponDataEntity> Weapons { get { return mWeapons; } }
        public List<WeaponDataEntity> TeachWeapon { get { return mTeachWeapon; } }
        public List<WeaponDataEntity> SpeedWeapons { get { return mSpeedWeapons; } }
        public List<WeaponDataEntity> ScopeWeapons { get { return mScopeWeapons; } }
        public List<WeaponDataEntity> SnipeWeapons { get { return mSnipeWeapons; } }
        public List<WeaponDataEntity> NearWeapons { get { return mNearWeapons; } }
        public List<string> RoleIDs { get { return mRoleIDs; } }
        public List<int> RoleLocks { get { return mRoleLocks; } }
        public List<int> WeaponLocks { get { return mWeaponLocks; } }
        public List<int> WeaponIsNewUnLock { get { return mWeaponIsNewUnLock; } }
        public List<int> ADBeenBoughts { get { return mADBeenBoughts; } }
        public Dictionary<string, List<KeyValuePair<int, EquipmentDataEntity>>> CurEquiped { get { return curEquiped; } }
        public Dictionary<string, int> EquipmentBackpack { get { return equipmentBackpack; } }
        public Dictionary<string, int> LotteryTimesDir { get { return lotteryTimesDir; } }
        public Dictionary<string, TaskDataEntity> DailyTaskHash { get { return mDailyTaskHash; } }
        public List<CountryData> CountryDataList { get { return mCountryDataList; } }
        public uint CountryID { get { return mCountryID; } set { mCountryID = value; } }
        public string CountryName { get { return mCountryName; } set { mCountryName = value; } }
        public int LanguageEnum { get { return mLanguageEnum; } set { mLanguageEnum = value; } }
        public int TeachStep { get { return mTeachStep; } }
        public int[] TeachSecondaryStep { get { return mTeachSecondaryStep; } }
        public int WaitPassLevelIDIndex { get { return mWaitPassLevelIDIndex; } set { mWaitPassLevelIDIndex = value; } }
        /// <summary>
        /// Clamped to [0, mMaxChapterNum - 1]. Level index 12 with 4 chapters gives min(12 / 5, 3)
        /// = 2, and index 27 gives min(5, 3) = 3. With mMaxChapterNum at 0, min gives -1 and max
        /// lifts it to 0.
        /// </summary>
        public int WaitPassChapterIndex { get { return Mathf.Max(0, Mathf.Min(mWaitPassLevelIDIndex / ChapterIncludeLevelNum, mMaxChapterNum - 1)); } }
        public int MaxLevelNum { get { return mMaxLevelNum; } }
        public int MaxChapterNum { get { return mMaxChapterNum; } }
        public int[] LevelLocks { get { return mLevelLocks; } }
        public int SignIndex { get { return mSignIndex; } set { mSignIndex = value; } }
        public string SignDate { get { return mSignDate; } set { mSignDate = value; } }
        public int[] WeekSignStates { get { return mWeekSignStates; } }
        public TaskDataEntity MonsterTask { get { return mMonsterTask; } }
        public TaskDataEntity GoldTask { get { return mGoldTask; } }
        public TaskDataEntity IntegralTask { get { return mIntegralTask; } }
        /// <summary>
        /// Each set saves "PlayerPower" and sends RefreshPlayerPower.
        /// </summary>
        public int PlayerPower { get { return mPlayerPower; } set { mPlayerPower = value; PlayerPrefs.SetInt("PlayerPower", value); Singleton<MsgManager>.Instance.SendMessage(new Message("RefreshPlayerPower")); } }
        public long PlayerPowerLastTime
        {
            // The low half is cast to uint so it is zero-extended. If L is -1, (uint) gives
            // 0xFFFFFFFF. Without the cast it would sign-extend to all ones and wipe H in the OR.
            get { return ((long)mPlayerPowerLastTime_H << 32) | (uint)mPlayerPowerLastTime_L; }
            // value >> 32 keeps the top 32 bits, and (int)value keeps the bottom 32. For example,
            // 0x100000005 stores H = 1 and L = 5.
            set { mPlayerPowerLastTime_H = (int)(value >> 32); mPlayerPowerLastTime_L = (int)value; }
        }
        public long GivePowerLastTime
        {
            // Uses the same high/low split as PlayerPowerLastTime.
            get { return ((long)mGivePowerLastTime_H << 32) | (uint)mGivePowerLastTime_L; }
            set { mGivePowerLastTime_H = (int)(value >> 32); mGivePowerLastTime_L = (int)value; }
        }
        public int GivePowerNum { get { return mGivePowerNum; } }
        public uint PlayerPowerRecovery { get { return mPlayerPowerRecovery; } }
        public uint PlayerPowerCost { get { return mPlayerPowerCost; } }
        public uint PlayerPowerInitMax { get { return mPlayerPowerInitMax; } }
        public uint[] PlayerPropNums { get { return mPlayerPropNums; } }
        public uint KilledMonsterNum { get { return mKilledMonsterNum; } set { mKilledMonsterNum = value; } }
        public uint KilledBossNum { get { return mKilledBossNum; } set { mKilledBossNum = value; } }
        public uint DeadTimes { get { return mDeadTimes; } set { mDeadTimes = value; } }
        public uint MaxHurtValue { get { return mMaxHurtValue; } set { mMaxHurtValue = value; } }
        public uint TotalGameTime { get { return mTotalGameTime; } }
        public float CountDown { get { return mCountDown; } set { mCountDown = value; } }
        public bool Reset { get { return mReset; } set { mReset = value; } }
        public bool GetNewChip { get { return getNewChip; } }
        public bool GetNewEquipment { get { return getNewEquipment; } }
        public int NewbieCourseFlagData
        {
            // Read from PlayerPrefs on every access, with 0 when unset; no field caches it.
            get { return PlayerPrefs.GetInt("NewbieCourseFlagData", 0); }
            set { PlayerPrefs.SetInt("NewbieCourseFlagData", value); }
        }
        /// <summary>
        /// Builds a new list of all LOTTERY keys on each access.
        /// </summary>
        private List<string> lotteryIds { get { return new List<string>(DataContainer<string, LOTTERY>.Instance.Items.Keys); } }
        #endregion

        #region methods
        /// <summary>
        /// Clears the four type lists and their current weapons, then sorts mWeapons into them by
        /// Type. Types other than the four are skipped. If several weapons of one type share the
        /// saved ResID, the last one in mWeapons becomes current.
        /// </summary>
        private void InitFourTypeWeaponLists(string speedId, string scopeId, string snipeId, string nearId)
        {
            mSpeedWeapons.Clear();
            mScopeWeapons.Clear();
            mSnipeWeapons.Clear();
            mNearWeapons.Clear();
            mCurSpeedWeapon = mCurScopeWeapon = mCurSnipeWeapon = mCurNearWeapon = null;
            foreach (WeaponDataEntity w in mWeapons)
            {
                switch (w.Type)
                {
                    case WeaponType.EWT_Speed:
                        mSpeedWeapons.Add(w);
                        if (w.ResID == speedId) mCurSpeedWeapon = w;
                        break;
                    case WeaponType.EWT_Scope:
                        mScopeWeapons.Add(w);
                        if (w.ResID == scopeId) mCurScopeWeapon = w;
                        break;
                    case WeaponType.EWT_Snipe:
                        mSnipeWeapons.Add(w);
                        if (w.ResID == snipeId) mCurSnipeWeapon = w;
                        break;
                    case WeaponType.EWT_Near:
                        mNearWeapons.Add(w);
                        if (w.ResID == nearId) mCurNearWeapon = w;
                        break;
                }
            }
            // A type the save names no weapon for ("NULL") takes its first owned weapon.
            Predicate<WeaponDataEntity> owned = w => mWeaponLocks[mWeapons.IndexOf(w)] == 0;
            // Find returns null when no weapon of the type has lock 0, so that type's current
            // weapon stays null. The predicate needs mWeaponLocks to reach every index of
            // mWeapons.
            mCurSpeedWeapon = mCurSpeedWeapon ?? mSpeedWeapons.Find(owned);
            mCurScopeWeapon = mCurScopeWeapon ?? mScopeWeapons.Find(owned);
            mCurSnipeWeapon = mCurSnipeWeapon ?? mSnipeWeapons.Find(owned);
            mCurNearWeapon = mCurNearWeapon ?? mNearWeapons.Find(owned);
        }

        public bool GetNewRoleOrWeaponMark(NewMarkType type, string id)
        {
            bool mark;
            // An id with no entry gives false. Only the in-memory dictionary is read, not
            // PlayerPrefs.
            return (type == NewMarkType.NewRole ? mNewRoleMarks : mNewWeaponMarks).TryGetValue(id, out mark) && mark;
        }

        public void SetNewRoleOrWeaponMark(NewMarkType type, string id, bool mark)
        {
            (type == NewMarkType.NewRole ? mNewRoleMarks : mNewWeaponMarks)[id] = mark;
            // The saved key is the id alone with "_IsNew", whichever dictionary the mark went to.
            PlayerPrefs.SetInt(id + "_IsNew", mark ? 1 : 0);
        }

        public void SetAudioControl(bool muteMusic, bool muteAudioEffect)
        {
            // Kept as 0/1 ints and saved under "MuteMusic" and "AudioEffect"; AudioManager
            // receives the bools.
            mMuteMusic = muteMusic ? 1 : 0;
            mMuteAudioEffect = muteAudioEffect ? 1 : 0;
            Singleton<AudioManager>.Instance.MuteOfMusic = muteMusic;
            Singleton<AudioManager>.Instance.MuteOfAudioEffect = muteAudioEffect;
            PlayerPrefs.SetInt("MuteMusic", mMuteMusic);
            PlayerPrefs.SetInt("AudioEffect", mMuteAudioEffect);
        }

        // Google Play achievements are an outside service; the progress is only reported to the log.
        public void UnLockGoogleAchievement(string id, int steps)
        {
            Debug.Log("GoogleAchievement " + id + " +" + steps);
        }

        public bool UnLockWeapon(string id)
        {
            // Calls the two-argument overload with 0.
            return UnLockWeapon(id, 0);
        }

        public bool UnLockRole(string id)
        {
            return UnLockRole(id, 0);
        }

        public void BugAdvertisement(AD ad)
        {
            // Finds the first advertisement id whose AD row compares equal to the given one. The
            // same index marks mADBeenBoughts, and the value is saved under "ADBeenBought" plus
            // that id. No match (-1) or an index past the list changes nothing.
            int i = mPlayer.Advertisements.FindIndex(delegate (string adId) { return DataContainer<string, AD>.Instance[adId] == ad; });
            if (i >= 0 && i < mADBeenBoughts.Count)
            {
                mADBeenBoughts[i] = 1;
                PlayerPrefs.SetInt("ADBeenBought" + mPlayer.Advertisements[i], 1);
            }
        }

        public void BugGiftBag(int giftID)
        {
            // The gift id is used as the index; ids outside the list are ignored.
            if (giftID >= 0 && giftID < mGiftBeenBoughts.Count)
            {
                mGiftBeenBoughts[giftID] = 1;
                PlayerPrefs.SetInt("GiftBeenBought" + giftID, 1);
            }
        }

        public void BugNewcomerGiftBag()
        {
            mNewcomerGiftBeenBought = true;
            PlayerPrefs.SetInt("NewcomerGiftBeenBought", 1);
        }

        public void BuyWndMianGiftBag(int index)
        {
            // mWndMainGiftBags has three slots, so index must be 0 to 2 or this throws.
            mWndMainGiftBags[index] = 1;
            PlayerPrefs.SetInt("WndMainGiftBag_" + index, 1);
        }

        public string MonthSigntime()
        {
            // Returns the fixed default date string when no sign time was ever saved.
            return PlayerPrefs.GetString("MonthSigntime", "1/1/1990");
        }

        public void SetMonthSigntime()
        {
            PlayerPrefs.SetString("MonthSigntime", GameTimeManager.Instance.Now.ToString());
        }

        public int GetCanSignIndex()
        {
            // Defaults to 1 when nothing is saved.
            return PlayerPrefs.GetInt("MonthSignIndex", 1);
        }

        public void SetCanSignIndex(int index)
        {
            PlayerPrefs.SetInt("MonthSignIndex", index);
        }

        #region revive
        public bool FirstRevive()
        {
            // True until ReliveSuccess first sets "Relive_Firt" to 1.
            return PlayerPrefs.GetInt("Relive_Firt", 0) == 0;
        }

        public int GetReliveCurrencys()
        {
            return PlayerPrefs.GetInt("ReliveCurrency", 0);
        }

        public void AddReliveCurrency(int num)
        {
            // Never stores below zero: stored 2 plus -5 gives max(0, -3) = 0.
            PlayerPrefs.SetInt("ReliveCurrency", Mathf.Max(0, GetReliveCurrencys() + num));
        }

        private int ReliveTimesToday()
        {
            DateTime last = DateTime.Parse(PlayerPrefs.GetString("LastReviveTime", "2/5/1924"));
            // The stored count only counts on the day of the last revive; on any other date this
            // returns 0 without rewriting the count.
            return last.Date == GameTimeManager.Instance.Now.Date ? PlayerPrefs.GetInt("ReliveTimes", 0) : 0;
        }

        // The diamond price grows with each revive of the day (PLAYER.RebornCost).
        public uint GetReliveCost()
        {
            List<string> costs = mPlayer.RebornCost;
            // The index is capped at the last entry. With costs ["10","20","40"] and five revives
            // today, min(5, 2) = 2 gives 40. RebornCost needs at least one entry, or the index is
            // -1.
            return uint.Parse(costs[Mathf.Min(ReliveTimesToday(), costs.Count - 1)]);
        }

        public void ReliveSuccess()
        {
            // The first revive ever only sets the flag and does not add to today's count, so the
            // next revive is still priced at index 0.
            if (FirstRevive())
            {
                PlayerPrefs.SetInt("Relive_Firt", 1);
                return;
            }
            // Later revives add one to today's count (restarting from 0 on a new day) and stamp
            // the time used for the date check.
            PlayerPrefs.SetInt("ReliveTimes", ReliveTimesToday() + 1);
            PlayerPrefs.SetString("LastReviveTime", GameTimeManager.Instance.Now.ToString());
        }
        #endregion

        #region daily tasks (TASK rows of Type 1)
        public void InitDailyTaskData()
        {
            string today = GameTimeManager.Instance.Now.ToShortDateString();
            // The short date string is compared as text, so any other stored date, or none, counts
            // as a new day.
            bool newDay = PlayerPrefs.GetString("DailyTaskDate", string.Empty) != today;
            PlayerPrefs.SetString("DailyTaskDate", today);
            mDailyTaskHash.Clear();
            foreach (KeyValuePair<string, TASK> kv in DataContainer<string, TASK>.Instance.Items)
            {
                if (kv.Value.Type != 1)
                {
                    continue;
                }
                // On a new day, both progress and the claimed flag of each daily task are zeroed
                // before its entry is loaded, so tasks start again.
                if (newDay)
                {
                    PlayerPrefs.SetInt("DailyTask_" + kv.Key, 0);
                    PlayerPrefs.SetInt("DailyTask_Finish_" + kv.Key, 0);
                }
                // Add cannot meet a duplicate, because the dictionary was cleared above and the
                // keys of the TASK container are unique.
                mDailyTaskHash.Add(kv.Key, new TaskDataEntity(kv.Key, kv.Value.InitialLevel, (uint)PlayerPrefs.GetInt("DailyTask_" + kv.Key, 0)));
            }
        }

        public ETaskFinishType GetDailyTaskFinishType(string id)
        {
            // The claimed flag is checked first, so a claimed task reports GotReward even though
            // its degree is full.
            if (PlayerPrefs.GetInt("DailyTask_Finish_" + id, 0) == 1)
            {
                return ETaskFinishType.ETFT_GotReward;
            }
            // Throws for an id not loaded by InitDailyTaskData.
            TaskDataEntity task = mDailyTaskHash[id];
            return task.DailyCurrentDegree >= task.CompletionValue ? ETaskFinishType.ETFT_Finished : ETaskFinishType.ETFT_NoFinished;
        }

        public void AddDailyTask(ETaskType type, uint num)
        {
            foreach (KeyValuePair<string, TaskDataEntity> kv in mDailyTaskHash)
            {
                TaskDataEntity task = kv.Value;
                if (task.TaskType == (uint)type && GetDailyTaskFinishType(kv.Key) == ETaskFinishType.ETFT_NoFinished)
                {
                    // Progress is capped at the completion value: degree 8, completion 10 and num
                    // 5 give 10, which is also saved.
                    task.DailyCurrentDegree = Math.Min(task.DailyCurrentDegree + num, task.CompletionValue);
                    PlayerPrefs.SetInt("DailyTask_" + kv.Key, (int)task.DailyCurrentDegree);
                }
            }
        }

        public void GetRewardOfDailyTask(string id)
        {
            // Only a finished, unclaimed task pays out, so repeated calls do nothing.
            if (GetDailyTaskFinishType(id) != ETaskFinishType.ETFT_Finished)
            {
                return;
            }
            MaterialItem award = mDailyTaskHash[id].Awards;
            // The claimed flag is saved before the item is granted; from then on
            // GetDailyTaskFinishType returns GotReward.
            PlayerPrefs.SetInt("DailyTask_Finish_" + id, 1);
            mFinishedTaskNum++;
            AddItemMap(award.ID, award.Number);
            Window<WndGetGoods>.Instance.Push(new List<string> { award.ID }, new List<int> { (int)award.Number });
            WndTask.HaveCanGetReward();
        }
        #endregion

        #region role and weapon upgrades (local)
        public void UpLvRole(RoleDataEntity role, RoleDataEntity.ERoleUplvOption option, uint spend, Action succeed, Action failed)
        {
            // Not enough gold calls failed; otherwise failed is never called.
            if (mPlayerGold < spend)
            {
                if (failed != null) failed();
                return;
            }
            // When the role refuses to level, no gold is spent and neither callback runs.
            if (!role.UpLevelRole(option))
            {
                return;
            }
            CostGold(spend);
            // Saved as "<level>-<skill level>", for example "3-2" for level 3 and skill level 2.
            PlayerPrefs.SetString(role.ResID + "_Lv", role.CurrentRoleLevel + "-" + role.CurrentSkillLevel);
            if (succeed != null) succeed();
        }

        public void UpLvWeapon(WeaponDataEntity weapon, WeaponDataEntity.EWeaponUplvOption option, uint spend, Action succeed, Action failed)
        {
            // Same order as UpLvRole: gold check, then the level step, then the charge, so a
            // refused step costs nothing and calls no callback.
            if (mPlayerGold < spend)
            {
                if (failed != null) failed();
                return;
            }
            if (!weapon.UpLevelWeapon(option))
            {
                return;
            }
            CostGold(spend);
            // Saved as four levels joined by '-': attack, magazine, shoot distance and buff, for
            // example "2-1-1-0".
            PlayerPrefs.SetString(weapon.ResID + "_Lv", weapon.CurrentAttackLv + "-" + weapon.CurrentMaxMagazineNumLv + "-" + weapon.CurrentShootDistLv + "-" + weapon.CurrentBuffLv);
            if (succeed != null) succeed();
        }
        #endregion
        #endregion
    }
}
