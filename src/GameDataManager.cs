using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;
using BeldeVia;
using LitJson;
namespace BeldeVia
{
    public sealed partial class GameDataManager : Singleton<GameDataManager>
    {
        #region 字段

        /// <summary>
        /// Returns the array reference itself, so callers that change elements change the manager's
        /// copy; Init fills it through LoadAwardTime.
        /// </summary>
        public float[] AwardCurTime
        {
            get { return mAwardCurTime; }
        }
        #region 装备挑战类不需要保存数据
        /// <summary>
        /// The setter only changes memory; Init reads the starting value from the "HaveNewEquip"
        /// key with a default of 0 (false), and nothing in this class writes that key back.
        /// </summary>
        public bool HaveNewEquip
        {
            get { return mHaveNewEquip; }
            set { mHaveNewEquip = value; }
        }
        public bool HaveNewTask
        {
            get { return mHaveNewTask; }
            set { mHaveNewTask = value; }
        }
        public bool FirstGiveUp
        {
            get { return mFirstGiveUp; }
            set { mFirstGiveUp = value; }
        }
        /// <summary>
        /// The setter swaps the whole dictionary reference; the getter hands out the live
        /// dictionary, so edits through it are not copied.
        /// </summary>
        public Dictionary<string, uint> DailyCopyChallengeRecord
        {
            get { return mDailyCopyChallengeRecord; }
            set { mDailyCopyChallengeRecord = value; }
        }
        public Dictionary<string, uint> DailyCopyPurchaseRecord
        {
            get { return mDailyCopyPurchaseRecord; }
            set { mDailyCopyPurchaseRecord = value; }
        }
        public uint NextDailyCopyOfEquipToBeChallenged
        {
            get { return mNextDailyCopyOfEquipToBeChallenged; }
            set { mNextDailyCopyOfEquipToBeChallenged = value; }
        }
        public uint NextDailyCopyOfKillBossGetSpecialCoinToBeChallenged
        {
            get { return mNextDailyCopyOfKillBossGetSpecialCoinToBeChallenged; }
            set { mNextDailyCopyOfKillBossGetSpecialCoinToBeChallenged = value; }
        }
        public uint CurDailyCopyOfEquipFirstPassRewardIdx
        {
            get { return mCurDailyCopyOfEquipFirstPassRewardIdx; }
            set { mCurDailyCopyOfEquipFirstPassRewardIdx = value; }
        }
        //玩家已购买每日悬案次数集合
        public Dictionary<string, int> DailyCopyPurchaseTimesDir
        {
            get { return mDailyCopyPurchaseTimesDir; }
            set { mDailyCopyPurchaseTimesDir = value; }
        }
        #endregion
        #region 限时特惠
        /// <summary>开始时间</summary>
        public Dictionary<uint, DateTime> DiscountBagStartTime
        {
            // Forwards to the DiscountBagController that Init constructs, so it depends on Init
            // having assigned mDiscountBag.
            get { return mDiscountBag.DiscountBagStartTime; }
        }
        /// <summary>状态</summary>
        public Dictionary<uint, bool> DiscountBagState
        {
            get { return mDiscountBag.DiscountBagState; }
        }
        /// <summary>是否开启最新未购买过的礼包 0否，1是</summary>
        public Dictionary<uint, int> DiscountBagIsNewUnLock
        {
            get { return mDiscountBag.DiscountBagIsNewUnLock; }
        }
        #endregion
        #region 怪物图鉴
        /// <summary>
        /// These four lists come from the MonsterHandbookController that Init constructs near the
        /// end of its run, not from fields of this class.
        /// </summary>
        public List<string> MonsterHandbook
        {
            get { return mMonsterHandbookController.MonsterHandbook; }
        }
        public List<bool> MonsterHandbookLock
        {
            get { return mMonsterHandbookController.MonsterHandbookLock; }
        }
        public List<int> MonsterHandbookKillAmount
        {
            get { return mMonsterHandbookController.MonsterHandbookKillAmount; }
        }
        public List<bool> MonsterHandbookKillBonus
        {
            get { return mMonsterHandbookController.MonsterHandbookKillBonus; }
        }
        #endregion
        #region 成长计划
        public string CurGrowUpTaskID
        {
            get { return mCurGrowUpTaskID; }
        }
        #endregion
        #region vip
        public uint CurVipLevel
        {
            get { return mCurVipLevel; }
            set { mCurVipLevel = value; }
        }
        public VipConfig VipInfo//当前vip详细配表信息
        {
            get { return mVipInfo; }
            set { mVipInfo = value; }
        }
        public List<VipConfig_Privilege> VipPrivilegeList//当前vip能获取的特权信息列表
        {
            get { return mVipPrivilegeList; }
            set { mVipPrivilegeList = value; }
        }
        public int CurVipScore//当前VIP积分
        {
            get { return mCurVipScore; }
            set { mCurVipScore = value; }
        }
        #endregion
        #region 每日成就
        public List<LoaclAchievementData> LocalAchievements
        {
            get { return mLocalAchievements; }
        }
        #endregion
        #region 操作模式
        /// <summary>
        /// Unlike most setters here, this one writes PlayerPrefs at once, storing 1 for true and 0
        /// for false; Init reads the key with a default of 1, so a fresh install starts with this
        /// mode on.
        /// </summary>
        public bool IsManualReleaseSkillAndAim
        {
            get { return mIsManualReleaseSkillAndAim; }
            set
            {
                mIsManualReleaseSkillAndAim = value;
                if (mIsManualReleaseSkillAndAim)
                {
                    PlayerPrefs.SetInt("IsManualReleaseSkillAndAim", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("IsManualReleaseSkillAndAim", 0);
                }
            }
        }
        #endregion
        #region 扫荡次数
        /// <summary>
        /// Reads from the SweepController built in Init; before that assignment the controller
        /// reference is whatever the field held.
        /// </summary>
        public int SweepTimes
        {
            get { return mSweepController.SweepTimes; }
        }
        #endregion
        #region 装备套装的字典是否有可领奖的图鉴
        public Dictionary<string, bool> EquipSuitCanGetDir
        {
            get { return mEquipSuitHandbookController.EquipSuitCanGetDir; }
        }
        #endregion
        #region PVP相关
        /// <summary>
        /// Init loads this from the key named by mFormatPvpCopyChallengeRecord and falls back to
        /// MaxPvpNum; the setter does not persist.
        /// </summary>
        public int PvpNum//当前挑战次数
        {
            get { return mPvpNum; }
            set { mPvpNum = value; }
        }
        /// <summary>
        /// Read-only because Init copies it, like the power and award values below, from the
        /// PlayerDataEntity config rather than from saves.
        /// </summary>
        public int MaxPvpNum//最大挑战次数
        {
            get { return mMaxPvpNum; }
        }
        public int PvpPower//挑战PVP时消耗的体力
        {
            get { return mPvpPower; }
        }
        public int PvpSucceedAward//战胜后的奖励
        {
            get { return mPvpSucceedAward; }
        }
        public int PvpFaildAward//战败的奖励
        {
            get { return mPvpFaildAward; }
        }
        public int PvpRank//当前排名
        {
            get { return mPvpRank; }
            set { mPvpRank = value; }
        }
        public int PvpPlayerChangeNum//可更换的玩家数量
        {
            get { return mPvpPlayerChangeNum; }
            set { mPvpPlayerChangeNum = value; }
        }
        public int PvpCopyUnLockState//pvp关卡是否可玩
        {
            get { return mPvpCopyUnLockState; }
        }
        /// <summary>
        /// Init reads this from "MaxPvpRank" with a default of 99999999 when nothing is saved; the
        /// setter does not persist.
        /// </summary>
        public int MaxPvpRank//最高排名
        {
            get { return mMaxPvpRank; }
            set { mMaxPvpRank = value; }
        }
        #endregion
        /// <summary>
        /// 玩家闯关字典
        /// 用于记录是否可进入悬赏每日并记录玩家通关情况
        /// </summary>
        public Dictionary<uint, int> DailyCopyUnLockStateDir
        {
            // Only a getter, but the returned dictionary is the live one, so callers can still add
            // or change entries.
            get { return mDailyCopyUnLockStateDir; }
        }

        /// <summary>
        /// 玩家闯关字典
        /// 用于记录是否可进入装备悬赏并记录玩家通关情况
        /// </summary>
        public Dictionary<uint, int> EquipCopyUnLockStateDir
        {
            get { return mEquipCopyUnLockStateDir; }
        }

        /// <summary>
        /// 玩家闯关字典
        /// 用于记录是否可进入击杀Boss悬赏并记录玩家通关情况
        /// </summary>
        public Dictionary<uint, int> KillBossGetSpecialCoinCopyUnLockStateDir
        {
            get { return mKillBossGetSpecialCoinCopyUnLockStateDir; }
        }

        /// <summary>
        /// 小怪通灵过关表
        /// </summary>
        public Dictionary<uint, int> DiamondCopyUnLockStateDir
        {
            get { return mDiamondCopyUnLockStateDir; }            
        }

        /// <summary>
        /// 击杀小怪获得通灵过关表
        /// </summary>
        public Dictionary<uint, int> KillMonsterGetSpecialCoinCopyUnLockStateDir
        {
            get { return mKillMonsterGetSpecialCoinCopyUnLockStateDir; }
        }

        /// <summary>
        /// Keyed by SDK ID from the player config; Init adds an entry only for IDs whose saved
        /// "SDK_" string is non-empty, so a missing key means nothing was stored for that SDK.
        /// </summary>
        public Dictionary<string, List<string>> SendPurchaseNums
        {
            get { return mSendPurchaseNums; }
        }

        /// <summary>
        /// 玩家特殊商店信息
        /// </summary>
        public int SpecialCoin
        {
            // Forwards to the SpecialStoreController created in Init.
            get { return mSpecialStoreController.SpecialCoin; }
        }

        /// <summary>
        /// The empty setter discards any assigned value, so these four properties only ever report
        /// the mCur*Weapon fields.
        /// </summary>
        public WeaponDataEntity SpeedRoleWeapon
        {
            get { return mCurSpeedWeapon; }
            set { }
        }
        public WeaponDataEntity NearRoleWeapon
        {
            get { return mCurNearWeapon; }
            set { }
        }
        public WeaponDataEntity ScopeRoleWeapon
        {
            get { return mCurScopeWeapon; }
            set { }
        }
        public WeaponDataEntity SnipeRoleWeapon
        {
            get { return mCurSnipeWeapon; }
            set { }
        }
        #endregion
        #region 方法

        #region 初始化

        /// <summary>
        /// 初始化玩家各项信息
        /// </summary>
        public void Init()
        {
            #region PlayerDB
            // The same key picks both the PLAYER config row here and the PlayerDataEntity built
            // later, so both read one config entry.
            string key = "normal";
            var playerData = DataContainer<string, BeldeVia.Deploy.PLAYER>.Instance[key];
            mInitalExp = playerData.InitalExp;
            mInitalGold = playerData.InitalGold;
            mInitalDiamond = playerData.InitalDiamond;
            mInitalAchievementCoin = playerData.InitalAchievementCoin;
            mInitalPvpCoin = playerData.InitalPvpCoin;

            string defaultRoleId = playerData.InitalRole;
            string defaultWeaponId = playerData.InitalWeapon;

            mWeaponIDs = playerData.Weapons;
            mRoleIDs = playerData.Roles;

            mWeaponWeightList = playerData.WeaponList;

            // Indexing [0] requires the config WeaponID list to have at least one element; this
            // value becomes the default for the "BestWeapon" key.
            mInitalWeaponMapID = playerData.WeaponID[0];

            mUnlockEquip = playerData.UnlockEquip;
            mPlayerPowerRecovery = playerData.EnergyRecovery;
            mPlayerPowerCost = playerData.PurchaseEnergy;
            mPlayerPowerInitMax = playerData.InitialEnergy;
            mGivePowerNum = playerData.GivePowerNum;
            #endregion

            #region 玩家角色初始化
            // GetString returns the default only when the key is absent; a stored empty string
            // gets past it, so the next check also falls back to the config role.
            mCurRoleID = PlayerPrefs.GetString("CurRoleID", defaultRoleId);
            if (string.IsNullOrEmpty(mCurRoleID))
            {
                mCurRoleID = defaultRoleId;
            }

            //玩家pvp战斗过的最高排行，用于守卫后的三个随机队伍进攻时对战的怪物等级开启
            PVPResMaxRank = PlayerPrefs.GetInt("PVPResMaxRank", -1);
            //玩家当前的四个角色阵容.
            string AttackSpeedRoleID = PlayerPrefs.GetString("AttackSpeedRoleID", "NULL");
            string AttackScopeRoleID = PlayerPrefs.GetString("AttackScopeRoleID", "NULL");
            string AttackSnipeRoleID = PlayerPrefs.GetString("AttackSnipeRoleID", "NULL");
            string AttackNearRoleID = PlayerPrefs.GetString("AttackNearRoleID", "NULL");
            string LSXDAttackSpeedRoleID = PlayerPrefs.GetString("LSXDAttackSpeedRoleID", "NULL");
            string LSXDAttackScopeRoleID = PlayerPrefs.GetString("LSXDAttackScopeRoleID", "NULL");
            string LSXDAttackSnipeRoleID = PlayerPrefs.GetString("LSXDAttackSnipeRoleID", "NULL");
            string LSXDAttackNearRoleID = PlayerPrefs.GetString("LSXDAttackNearRoleID", "NULL");
            // These four assignments replace what was just read from PlayerPrefs, so the PVP slots
            // resolve to roles "1", "2", "5" and "4"; the LSXD slots still use their saved IDs.
            AttackSpeedRoleID = "1";
            AttackScopeRoleID = "2";
            AttackSnipeRoleID = "5";
            AttackNearRoleID = "4";

            // Clearing first keeps a repeated Init from appending a second copy of every role,
            // lock and mark.
            mRoles.Clear();
            mRoleLocks.Clear();
            mNewRoleMarks.Clear();
            foreach (var roleId in mRoleIDs)
            {
                // The saved level string has the form "x-y", for example "3-2" giving 3 and 2 as
                // the two uint arguments; a value that is not numeric makes Convert throw
                // FormatException, and a value without a dash makes the [1] index throw.
                string key_RoleLv = PlayerPrefs.GetString(roleId + "_Lv", "1-1");
                string[] keys_RoleLv = key_RoleLv.Split('-');
                RoleDataEntity tmp = new RoleDataEntity(roleId, Convert.ToUInt32(keys_RoleLv[0]), Convert.ToUInt32(keys_RoleLv[1]));

                // Resolves the lock state. If UnLockDiamond is 0 the result is 0 whatever was
                // saved. If nothing was saved (default 2) and UnLockDiamond is 2, the result
                // becomes 1. Otherwise the saved or default value stays. For example,
                // UnLockDiamond 5 with no save leaves 2.
                int lockData = PlayerPrefs.GetInt(roleId + "_Lock", 2);
                if(tmp.UnLockDiamond == 0)
                {
                    lockData = 0;
                }
                else
                {
                    if (lockData == 2 && tmp.UnLockDiamond == 2)
                    {
                        lockData = 1;
                    }
                }
                // mCurRole is set only when an ID in the config list matches; if the saved ID
                // matches none, mCurRole keeps its previous value.
                if (mCurRoleID == roleId)
                {
                    mCurRole = tmp;
                }

                // Each slot takes this role only if its ID matches and otherwise keeps its current
                // value, so after the loop a slot holds the last matching role or stays as it was.
                AttackSpeedRole = AttackSpeedRoleID == tmp.ResID ? tmp : AttackSpeedRole;
                AttackScopeRole = AttackScopeRoleID == tmp.ResID ? tmp : AttackScopeRole;
                AttackSnipeRole = AttackSnipeRoleID == tmp.ResID ? tmp : AttackSnipeRole;
                AttackNearRole = AttackNearRoleID == tmp.ResID ? tmp : AttackNearRole;

                LSXDAttackSpeedRole = LSXDAttackSpeedRoleID == tmp.ResID ? tmp : LSXDAttackSpeedRole;
                LSXDAttackScopeRole = LSXDAttackScopeRoleID == tmp.ResID ? tmp : LSXDAttackScopeRole;
                LSXDAttackSnipeRole = LSXDAttackSnipeRoleID == tmp.ResID ? tmp : LSXDAttackSnipeRole;
                LSXDAttackNearRole = LSXDAttackNearRoleID == tmp.ResID ? tmp : LSXDAttackNearRole;

                mRoles.Add(tmp);
                mRoleLocks.Add(lockData);
                // Keyed by ResID, while the lock key above uses roleId; Dictionary.Add throws if
                // two roles share a ResID.
                mNewRoleMarks.Add(tmp.ResID, Convert.ToBoolean(PlayerPrefs.GetInt(tmp.ResID + "_IsNew", 0)));

                //读取存储数据为上次预约时间
                DateTime boostTime = DateTime.Parse(PlayerPrefs.GetString("BoostTime_" + roleId, "01/01/1990 00:00:00"));
                BoostTimes.Add(roleId, boostTime);

            }
            // Adds the filled slots in the fixed order speed, scope, snipe, near, skipping any
            // that stayed null.
            if (null != AttackSpeedRole)
            {
                mAttackRoles.Add(AttackSpeedRole);
            }
            if (null != AttackScopeRole)
            {
                mAttackRoles.Add(AttackScopeRole);
            }
            if (null != AttackSnipeRole)
            {
                mAttackRoles.Add(AttackSnipeRole);
            }
            if (null != AttackNearRole)
            {
                mAttackRoles.Add(AttackNearRole);
            }
            #endregion

            #region 玩家武器初始化
            // Same fallback as the role ID: a missing key or a stored empty string both end up as
            // the config weapon.
            mCurWeaponID = PlayerPrefs.GetString("CurWeaponID", defaultWeaponId);
            if (string.IsNullOrEmpty(mCurWeaponID))
            {
                mCurWeaponID = defaultWeaponId;
            }
            // "NULL" is the marker for a type with no saved weapon; it is passed on unchanged to
            // InitFourTypeWeaponLists.
            string currentSpeedWeaponID = PlayerPrefs.GetString("CurSpeedWeaponID", "NULL");
            string currentScopeWeaponID = PlayerPrefs.GetString("CurScopeWeaponID", "NULL");
            string currentSnipeWeaponID = PlayerPrefs.GetString("CurSnipeWeaponID", "NULL");
            string currentNearWeaponID = PlayerPrefs.GetString("CurNearWeaponID", "NULL");

            mWeapons.Clear();
            mWeaponLocks.Clear();
            mNewWeaponMarks.Clear();
            foreach (var weaponId in mWeaponIDs)
            {
                // Same format as the role level but with four parts, for example "2-1-3-1"; fewer
                // than four parts or a non-numeric part throws.
                string key_WeaponLv = PlayerPrefs.GetString(weaponId + "_Lv", "1-1-1-1");
                string[] keys_WeaponLv = key_WeaponLv.Split('-');
                WeaponDataEntity tmp = new WeaponDataEntity(weaponId, Convert.ToUInt32(keys_WeaponLv[0]), Convert.ToUInt32(keys_WeaponLv[1]),
                                                            Convert.ToUInt32(keys_WeaponLv[2]), Convert.ToUInt32(keys_WeaponLv[3]));
                // Same lock resolution as for roles: 0 when UnLockDiamond is 0, and 1 when nothing
                // was saved and UnLockDiamond is 2.
                int lockData = PlayerPrefs.GetInt(weaponId + "_Lock", 2);
                if (tmp.UnLockDiamond == 0)
                {
                    lockData = 0;
                }
                else
                {
                    if (lockData == 2 && tmp.UnLockDiamond == 2)
                    {
                        lockData = 1;
                    }
                }

                // The current weapon overrides the saved per-type choice for its own type and
                // writes it back. For example, a current EWT_Scope weapon makes CurScopeWeaponID
                // equal mCurWeaponID in memory and in PlayerPrefs.
                if (mCurWeaponID == weaponId)
                {
                    mCurWeapon = tmp;
                    switch (mCurWeapon.Type)
                    {
                        case WeaponType.EWT_Speed:
                            currentSpeedWeaponID = mCurWeaponID;
                            PlayerPrefs.SetString("CurSpeedWeaponID", currentSpeedWeaponID);
                            break;
                        case WeaponType.EWT_Scope:
                            currentScopeWeaponID = mCurWeaponID;
                            PlayerPrefs.SetString("CurScopeWeaponID", currentScopeWeaponID);
                            break;
                        case WeaponType.EWT_Snipe:
                            currentSnipeWeaponID = mCurWeaponID;
                            PlayerPrefs.SetString("CurSnipeWeaponID", currentSnipeWeaponID);
                            break;
                        case WeaponType.EWT_Near:
                            currentNearWeaponID = mCurWeaponID;
                            PlayerPrefs.SetString("CurNearWeaponID", currentNearWeaponID);
                            break;
                    }
                }
                mWeapons.Add(tmp);
                mWeaponLocks.Add(lockData);
                // Appended in the same order as mWeapons, so index i of this list and of
                // mWeaponLocks refers to mWeapons[i].
                mWeaponIsNewUnLock.Add(PlayerPrefs.GetInt(tmp.ResID + "_IsNewUnLock", 0));
                mNewWeaponMarks.Add(tmp.ResID, Convert.ToBoolean(PlayerPrefs.GetInt(tmp.ResID + "_IsNew", 0)));
            }

            // Must run after the loop, because the loop may have replaced one of the four IDs with
            // the current weapon's.
            InitFourTypeWeaponLists(currentSpeedWeaponID, currentScopeWeaponID, currentSnipeWeaponID, currentNearWeaponID);
            #endregion

            // The defaults come from CurRole and CurWeapon, so this relies on the role and weapon
            // loops having found the current IDs.
            mDefendRoleId = PlayerPrefs.GetString("DefendRoleId", CurRole.ResID);
            mDefendWeaponId = PlayerPrefs.GetString("DefendWeaponId", CurWeapon.ResID);
            mPlayerName = PlayerPrefs.GetString("PlayerName", "Player123");
            mLanguageEnum = PlayerPrefs.GetInt("LanguageEnum", (int)Application.systemLanguage);
            // Currencies are stored as int and cast to uint; a stored negative value wraps, so -1
            // reads back as 4294967295.
            mPlayerGold = (uint)PlayerPrefs.GetInt("PlayerGold", (int)mInitalGold);
            mPlayerDiamond = (uint)PlayerPrefs.GetInt("PlayerDiamond", (int)mInitalDiamond);
            mPlayerExp = (uint)PlayerPrefs.GetInt("PlayerExp", (int)mInitalExp);
            mBestWeaponId = PlayerPrefs.GetString("BestWeapon", mInitalWeaponMapID);
            mPlayerAchievementCoin = (uint)PlayerPrefs.GetInt("PlayerAchievementCoin", (int)mInitalAchievementCoin);
            mPlayerPvpCoin = (uint)PlayerPrefs.GetInt("PlayerPvpCoin", (int)mInitalPvpCoin);
            mSpecialStoreController = new SpecialStoreController();

            // One saved count per prop index, under keys "PlayerPropNums_0", "PlayerPropNums_1"
            // and so on, defaulting to 0.
            mPlayerPropNums = new uint[PlayerPropIDs.Length];
            for (int i = 0; i < mPlayerPropNums.Length; i++)
            {
                mPlayerPropNums[i] = (uint)PlayerPrefs.GetInt("PlayerPropNums_" + i, 0);
            }
            mCountryID = (uint)PlayerPrefs.GetInt("CountryID", 0);
            mCountryName = PlayerPrefs.GetString("CountryName", string.Empty);
            mTotalGameTime = (uint)PlayerPrefs.GetInt("TotalGameTime", 0);
            mFinishedTaskNum = (uint)PlayerPrefs.GetInt("FinishedTaskNum", 0);
            mKilledMonsterNum = (uint)PlayerPrefs.GetInt("KilledMonsterNum", 0);
            mKilledBossNum = (uint)PlayerPrefs.GetInt("KilledBossNum", 0);
            mDeadTimes = (uint)PlayerPrefs.GetInt("DeadTimes", 0);
            mMaxHurtValue = (uint)PlayerPrefs.GetInt("MaxHurtValue", 0);

            // Built from the saved experience, and the PVP limits and awards below are read from
            // it, so it must exist before them and before the SDK, gift bag and tutorial sections.
            mPlayer = new PlayerDataEntity(key, mPlayerExp);
            mMaxPvpNum = (int)mPlayer.PvpNum;
            mPvpPower = (int)mPlayer.PvpPower;
            mPvpSucceedAward = (int)mPlayer.SPvpAward;
            mPvpFaildAward = (int)mPlayer.FPvpAward;
            mPvpNum = PlayerPrefs.GetInt(mFormatPvpCopyChallengeRecord, mMaxPvpNum);
            mPvpRank = PlayerPrefs.GetInt("PvpRank", 0);
            mMaxPvpRank = PlayerPrefs.GetInt("MaxPvpRank", 99999999);

            // RemoveEmptyEntries drops empty parts, so a saved "a|b||c" becomes the list a, b, c.
            char[] splitKeys = { '|' };
            for (int i = 0; i < mPlayer.SDK_ID.Count; i++)
            {
                string IDs = PlayerPrefs.GetString("SDK_" + mPlayer.SDK_ID[i], string.Empty);
                if (!string.IsNullOrEmpty(IDs))
                {
                    string[] SDKs = IDs.Split(splitKeys, StringSplitOptions.RemoveEmptyEntries);
                    List<string> tmp = new List<string>();
                    for (int j = 0; j < SDKs.Length; j++)
                    {
                        tmp.Add(SDKs[j]);
                    }
                    mSendPurchaseNums.Add(mPlayer.SDK_ID[i], tmp);
                }
            }


            //灵钻购买的相关数据初始化
            List<string> paySDKNums = new List<string>();
            List<uint> payNums = new List<uint>();
            // Both arrays are filled in the same pass, so DiamondPaySDKNum[i] and
            // DiamondPayNums[i] describe the same PAY row; each amount is FixedNum plus ExtraNum,
            // for example 60 + 6 = 66.
            foreach (var payConfig in DataContainer<uint, BeldeVia.Deploy.PAY>.Instance.Items)
            {
                paySDKNums.Add(payConfig.Value.SDKnum);
                payNums.Add(payConfig.Value.FixedNum + payConfig.Value.ExtraNum);
            }
            DiamondPaySDKNum = paySDKNums.ToArray();
            DiamondPayNums = payNums.ToArray();

            #region 怪物修炼
            {
                // The three training tasks use IDs "0", "1" and "2", and each has its level and
                // degree saved under its own pair of keys, both defaulting to 0.
                uint level = (uint)PlayerPrefs.GetInt("MonsterTaskLevel", 0);
                uint degree = (uint)PlayerPrefs.GetInt("MonsterTaskDegree", 0);
                mMonsterTask = new TaskDataEntity("0", level, degree);
            }
            #endregion
            #region 点金石修炼
            {
                uint level = (uint)PlayerPrefs.GetInt("GoldTaskLevel", 0);
                uint degree = (uint)PlayerPrefs.GetInt("GoldTaskDegree", 0);
                mGoldTask = new TaskDataEntity("1", level, degree);
            }
            #endregion
            #region 专精修炼
            {
                uint level = (uint)PlayerPrefs.GetInt("IntegralTaskLevel", 0);
                uint degree = (uint)PlayerPrefs.GetInt("IntegralTaskDegree", 0);
                mIntegralTask = new TaskDataEntity("2", level, degree);
            }
            #endregion

            #region 每日主线任务
            InitDailyTaskData();
            #endregion

            #region 每日签到信息
            mSignIndex = PlayerPrefs.GetInt("SignIndex", 0);
            // The default is a fixed placeholder string used when no sign-in has been saved.
            mSignDate = PlayerPrefs.GetString("SignDate", "2/5/1924"); //这个默认日期，随意啦
            // Seven entries, one per "WeekSign_" key with indices 0 to 6.
            mWeekSignStates = new int[7];
            for (int i = 0; i < 7; i++)
            {
                mWeekSignStates[i] = PlayerPrefs.GetInt("WeekSign_" + i, 0);
            }
            #region 礼包
            mGiftBags.Clear();
            mGiftBeenBoughts.Clear();
            {
                // The counter advances only for gift IDs that resolve to a config row. So
                // "GiftBeenBought" + i counts kept bags, not positions in the config list. With
                // three IDs where the second is missing, keys 0 and 1 belong to the first and
                // third bags.
                int i = 0;
                foreach (var giftId in mPlayer.GiftBags)
                {
                    BeldeVia.Deploy.GIFTBAG giftBagData = DataContainer<string, BeldeVia.Deploy.GIFTBAG>.Instance[giftId];
                    if (null != giftBagData)
                    {
                        mGiftBags.Add(giftBagData);
                        mGiftBeenBoughts.Add(PlayerPrefs.GetInt("GiftBeenBought" + i, 0));
                        i++;
                    }
                }
                mNewcomerGiftBeenBought = Convert.ToBoolean(PlayerPrefs.GetInt("NewcomerGiftBeenBought", 0));
            }
            #endregion
            {
                // Unlike gift bags, these keys use the advertisement ID itself rather than a
                // running index.
                foreach (var adId in mPlayer.Advertisements)
                {
                    mADBeenBoughts.Add(PlayerPrefs.GetInt("ADBeenBought" + adId, 0));
                }
            }
            #endregion

            #region 教学数据初始化
            mTeachStep = PlayerPrefs.GetInt("TeachStep", 0);
            // Secondary steps are not loaded from saves; every Init starts them all at 0.
            mTeachSecondaryStep = new int[MaxTeachStep];
            for (int i = 0; i < mTeachSecondaryStep.Length; i++)
            {
                mTeachSecondaryStep[i] = 0;
            }
            TeachLevelName = mPlayer.LevelName;
            // The tutorial role and weapons come only from config values, with the other level
            // arguments fixed at 1, so saved progress does not affect them.
            mTeachRole = new RoleDataEntity(mPlayer.RoleID, mPlayer.RoleLv, 1);
            mTeachWeapon = new List<WeaponDataEntity>();
            for (int i = 0; i < mPlayer.WeaponID.Count; i++)
            {
                WeaponDataEntity tmp = new WeaponDataEntity(mPlayer.WeaponID[i], mPlayer.WeaponLv, 1, 1, 1);
                mTeachWeapon.Add(tmp);
            }
            #endregion
            #region 闯关相关
            mWaitPassLevelIDIndex = PlayerPrefs.GetInt("WaitPassLevelIDIndex", 0); //玩家正要闯的关卡索引
            // The level count is the Outline table size minus 11, so a table of 61 rows gives 50
            // level locks. The chapter count requires an Outline row with key "0".
            mMaxLevelNum = DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items.Count - 11;
            mLevelLocks = new int[mMaxLevelNum];
            mMaxChapterNum = (int)DataContainer<string, BeldeVia.Deploy.Outline>.Instance.Items["0"].Heads;
            // Only the default differs: index 0 falls back to 0 and every later index to 1, and
            // any saved value overrides either.
            for (int i = 0; i < mLevelLocks.Length; i++)
            {
                //第一关永远解锁
                if (i == 0)
                {
                    mLevelLocks[i] = PlayerPrefs.GetInt("LevelLock_" + i, 0);
                }
                else
                {
                    mLevelLocks[i] = PlayerPrefs.GetInt("LevelLock_" + i, 1);
                }
            }
            #endregion
            #region 设置
            // A stored 1 is turned into true for SetAudioControl; note that effects use the key
            // "AudioEffect".
            mMuteMusic = PlayerPrefs.GetInt("MuteMusic", 0);
            mMuteAudioEffect = PlayerPrefs.GetInt("AudioEffect", 0);
            SetAudioControl(mMuteMusic == 1 ? true : false, mMuteAudioEffect == 1 ? true : false);
            #endregion
            #region 主界面礼包
            for (int i = 0; i < mWndMainGiftBags.Length; i++)
            {
                mWndMainGiftBags[i] = PlayerPrefs.GetInt("WndMainGiftBag_" + i, 0);
            }
            #endregion
            #region 强制设置教学步骤
            //第2步时，设置为0个背包回复剂，防止玩家使用背包回复剂
            if (mTeachStep == 2)
            {
                mPlayerPropNums[0] = 0;
                PlayerPrefs.SetInt("PlayerPropNums_" + 0, 0);
            }
            #endregion
            #region 背包数据
            LoadBackpackData();
            #endregion
            #region 单笔抽取次数
            lotteryTimesDir.Clear();
            // Iterates a copy of lotteryIds. The ContainsKey check keeps a repeated ID from
            // throwing on Add; the saved count then overwrites the entry either way.
            foreach (var lotteryId in new List<string>(lotteryIds))
            {
                int lotteryTime = PlayerPrefs.GetInt("Lottery_" + lotteryId, 0);
                if (!lotteryTimesDir.ContainsKey(lotteryId))
                {
                    lotteryTimesDir.Add(lotteryId, 0);
                }
                lotteryTimesDir[lotteryId] = lotteryTime;
            }
            #endregion
            #region 闯关扫荡相关
            mSweepController = new SweepController();
            #endregion
            #region Vip等级相关
            LoadVipData();
            #endregion
            #region 角色当前外观初始化
            LoadCurEquiped();

            #endregion
            #region 签到界面相关
            LoadAwardTime();
            #endregion
            #region 每日悬案中播放视频的次数
            // Loads the play-video record for each of the indices 1 through 5.
            LoadLastPlayVideoTime(1);
            LoadLastPlayVideoTime(2);
            LoadLastPlayVideoTime(3);
            LoadLastPlayVideoTime(4);
            LoadLastPlayVideoTime(5);
            #endregion
            #region 装备套装图鉴
            mEquipSuitHandbookController = new EquipSuitHandbookController();
            #endregion
            #region 悬案模式

            // Daily copy data is loaded before the PVP copy data and the PVP unlock state that
            // follow.
            LoadDailyCopyData();
            //加载PVP关卡数据
            LoadPvpCopyData();
            #endregion

            #region pvp关卡的解锁状态

            LoadPvpCopyUnLockState();

            #endregion

            #region 国家是否已经存储的相关因素

            LoadCountryData();

            #endregion

            #region 限时特惠

            mDiscountBag = new DiscountBagController();

            #endregion

            #region 装备界面与关卡界面的红蓝点状态
            mHaveNewEquip = Convert.ToBoolean(PlayerPrefs.GetInt("HaveNewEquip", 0));
            mHaveNewTask = Convert.ToBoolean(PlayerPrefs.GetInt("HaveNewTask", 0));
            #endregion

            #region 是否放弃过此次游戏的复活机会

            // Defaults to 1, so without a save this flag starts true.
            mFirstGiveUp = Convert.ToBoolean(PlayerPrefs.GetInt("FirstGiveUp", 1));

            #endregion

            #region 怪物是否已经出现过了

            mMonsterHandbookController = new MonsterHandbookController();

            #endregion

            #region 成长计划相关

            mCurGrowUpTaskID = PlayerPrefs.GetString("CurGrowUpTaskID", "0");

            #endregion

            #region 成就系统初始化
            InitLoaclAchievement();
            #endregion

            #region 操作模式
            mIsManualReleaseSkillAndAim = Convert.ToBoolean(PlayerPrefs.GetInt("IsManualReleaseSkillAndAim", 1));
            #endregion
            #region 防止将特权卡误买到2倍产金的玩家
            // Forces these two entries to 1 in memory on every Init whatever was saved. It
            // requires at least two gift bags and four advertisements, or the index throws
            // ArgumentOutOfRangeException.
            mGiftBeenBoughts[1] = 1;
            mADBeenBoughts[3] = 1;
            #endregion
            #region 体力相关
            // Uses PlayerPowerMax as the default, then InitPlayerPower runs only after all the
            // power fields are loaded.
            mPlayerPower = PlayerPrefs.GetInt("PlayerPower", PlayerPowerManager.Instance.PlayerPowerMax);
            mPlayerPowerLastTime_H = PlayerPrefs.GetInt("PlayerPowerLastTime_H", -1);
            mPlayerPowerLastTime_L = PlayerPrefs.GetInt("PlayerPowerLastTime_L", -1);
            mGivePowerLastTime_H = PlayerPrefs.GetInt("GivePowerLastTime_H", 0);
            mGivePowerLastTime_L = PlayerPrefs.GetInt("GivePowerLastTime_L", 0);

            PlayerPowerManager.Instance.InitPlayerPower();
            #endregion
            #region PVP阵容
            // Runs after the roles and weapons are built, together with the unlock check below,
            // because both work on those lists.
            InitPvpResroles();
            #endregion
            #region 检测是否该解锁武器和角色
            CheckAndUnLockWeaponAndRole();
            #endregion

            #region 记录第一次登入的时间
            // Writes the first-launch time only when the key is absent or still holds the
            // placeholder, so later launches keep the first value; ToString uses the current
            // culture.
            if (PlayerPrefs.GetString("FirstLaunchTime", "2/5/1924") == "2/5/1924")
            {
                string firstLaunchTime = GameTimeManager.Instance.Now.ToString();
                PlayerPrefs.SetString("FirstLaunchTime", firstLaunchTime);
            }
            #endregion
           
        }
        #endregion
        /// <summary>
        /// 通过Resid从pvp的进攻阵容的字典里取第一个角色
        /// </summary>
        /// <returns></returns>
        public RoleDataEntity GetRoleDataFromPVPResRolesByResID(string resid)
        {
            // Checks the four PVP slots in the fixed order speed, scope, snipe, near and returns
            // the first slot whose ResID matches; if none match, it logs an error and returns
            // null, so callers must handle null.
            if (null != AttackSpeedRole && AttackSpeedRole.ResID == resid)
            {
                return AttackSpeedRole;
            }
            else if (null != AttackScopeRole && AttackScopeRole.ResID == resid)
            {
                return AttackScopeRole;
            }
            else if (null != AttackSnipeRole && AttackSnipeRole.ResID == resid)
            {
                return AttackSnipeRole;
            }
            else if (null != AttackNearRole && AttackNearRole.ResID == resid)
            {
                return AttackNearRole;
            }
            Debug.LogError("!!!!!!!!!!没有进攻阵容");
            return null;
        }
        /// <summary>
        /// 通过Resid从pvp的进攻阵容的字典里取第一个角色
        /// </summary>
        /// <returns></returns>
        public RoleDataEntity GetRoleDataFromLSXDRolesByResID(string resid)
        {
            // Same search as the PVP lookup but over the four LSXD slots loaded in Init; it also
            // returns null after logging when nothing matches.
            if (null != LSXDAttackSpeedRole && LSXDAttackSpeedRole.ResID == resid)
            {
                return LSXDAttackSpeedRole;
            }
            else if (null != LSXDAttackScopeRole && LSXDAttackScopeRole.ResID == resid)
            {
                return LSXDAttackScopeRole;
            }
            else if (null != LSXDAttackSnipeRole && LSXDAttackSnipeRole.ResID == resid)
            {
                return LSXDAttackSnipeRole;
            }
            else if (null != LSXDAttackNearRole && LSXDAttackNearRole.ResID == resid)
            {
                return LSXDAttackNearRole;
            }
            Debug.LogError("!!!!!!!!!!没有进攻阵容");
            return null;
        }
        #endregion
    }
}
