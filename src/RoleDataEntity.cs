/*
 * Holds one role's static table data and its changing progress (bag ID, star, level, super level,
 * experience) behind flat read-only properties. The base ROLE row is loaded on first use by
 * resource ID and cached. The level, star and super-level growth tables are reached through cached
 * accessors built from that row's initial value, table index head and maximum. Every per-level
 * property indexes those accessors again with the current level or star, so changing a level
 * changes what they return. Level and super-level setters clamp against the base maxima and the
 * current star row's limits, so constructors set the star level first. A separate role-level and
 * skill-level pair serves the upgrade screen and indexes the same level table.
 */
using BeldeVia.Deploy;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace BeldeVia
{
    /// <summary>
    /// 角色实体
    /// </summary>
    public class RoleDataEntity : IBaseDataItem, IBagItem, IEquipable, IGrowableExp,IGrowableLevel,IGrowableStarLevel, IGrowableSuperLevel
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        ROLE _baseData;
        /// <summary>
        /// 等级数据
        /// </summary>
        IndexableDataAccessor<ROLE_GROWTH_LV> _levelDataContainer;
        /// <summary>
        /// 星级数据
        /// </summary>
        IndexableDataAccessor<ROLE_GROWTH_STAR> _starLevelDataContainer;
        /// <summary>
        /// Cached super-level accessor, built on first use by SuperLevelDataContainer and cleared
        /// with the other caches when ResID changes.
        /// </summary>
        IndexableDataAccessor<ROLE_GROWTH_SUPER_LV> _superLevelDataContainer;
        /// <summary>
        /// ID
        /// </summary>
        string _ID;
        /// <summary>
        /// 强化等级
        /// </summary>
        uint _currentLevel;
        /// <summary>
        /// 超级强化等级
        /// </summary>
        uint _currentSuperLevel;
        /// <summary>
        /// Total accumulated experience; when growthLevelByExp is true, the CurrentExp setter
        /// derives the level from it.
        /// </summary>
        uint _currentExp;
        /// <summary>
        /// The initializer is always overwritten, because every constructor assigns this flag; when
        /// true, the level follows experience, otherwise the level is stored directly.
        /// </summary>
        private bool growthLevelByExp = true;

        public RoleDataEntity(ulong _bagID, string _ID, uint _levelFactor, uint _superLevel, uint _starLevel, bool _growthLevelByExp = false)
        {
            // A BagID other than BagReversedID.Unused marks the role as managed, which makes the
            // ResID setter refuse a changed ID.
            BagID = _bagID;
            // The ID must be set before any clamping setter runs, because those setters read
            // MaxLevel, MaxSuperLevel and the star row through ResID.
            this._ID = _ID;
            // The star is set before the super level and the level, because both setters clamp
            // against limits read from the current star row.
            CurrentStarLevel = _starLevel;
            // Clamped to the lower of MaxSuperLevel and the star row's CurrentSuperLevelLimit.
            CurrentSuperLevel = _superLevel;
            growthLevelByExp = _growthLevelByExp;
            // In experience mode the level factor is an experience total: the level is first
            // reset, then the CurrentExp setter climbs from InitialLevel to the level that total
            // reaches.
            if (growthLevelByExp)
            {
                CurrentLevel = InitialLevel;
                CurrentExp = _levelFactor;
            }
            else
            {
                // Otherwise the factor is taken as the level itself, still clamped by MaxLevel and
                // the star's level limit; experience stays at 0.
                CurrentLevel = _levelFactor;
            }
        }

        /// <summary>
        /// Builds a managed role from a server item: the item id becomes the bag ID, itemid the
        /// resource ID, and exp is read as experience because the flag is passed as true.
        /// </summary>
        public RoleDataEntity(VALLANIA.DT_AVATAR_ITEM data) : this(data.id, data.itemid, data.exp, data.superLv, data.star, true)
        {
        }

        /// <summary>
        /// Unmanaged role; the second argument counts as experience only when the flag is true,
        /// otherwise it is used as a level.
        /// </summary>
        public RoleDataEntity(string _resID, uint _exp, uint _superLevel, uint _starLevel, bool _growthLevelByExp = false)
            : this(BagReversedID.Unused, _resID, _exp, _superLevel, _starLevel, _growthLevelByExp)
        {
        }

        /// <summary>
        /// Unmanaged role at the table's initial star, level and super level, with the star
        /// assigned before the two clamped setters.
        /// </summary>
        public RoleDataEntity(string _resID)
        {
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = _resID;
            CurrentStarLevel = InitialStarLevel;
            CurrentLevel = InitialLevel;
            CurrentSuperLevel = InitialSuperLevel;
        }

        /// <summary>
        /// Like the one-argument constructor, but the level is given; the setter still clamps it,
        /// e.g. lv 50 with MaxLevel 80 and a star limit of 40 stores 40.
        /// </summary>
        public RoleDataEntity(string _resID, uint lv)
        {
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = _resID;
            CurrentStarLevel = InitialStarLevel;
            CurrentLevel = lv;
            CurrentSuperLevel = InitialSuperLevel;
        }

        /// <summary>
        ///诺拉和维迪这个Role实体经过GameData解析和Json解析不一样
        ///为了适应新的数据结构所以新加了个构造函数方法
        ///调用的是RoleDress新表的数据
        /// </summary>
        /// <param name="resID"></param>
        public RoleDataEntity(string resID, uint cRoleLevel, uint cSkillLevel)
        {
            // Used for the upgrade-screen data; the level is set by value here, not through
            // experience.
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = resID;
            CurrentStarLevel = InitialStarLevel;
            // This clamped assignment is overwritten two lines below.
            CurrentLevel = InitialLevel;
            CurrentSuperLevel = InitialSuperLevel;
            // Written to the field directly, so cRoleLevel is kept even when it exceeds MaxLevel
            // or the star's level limit.
            _currentLevel = cRoleLevel; 
            // The upgrade-screen counters start here; every other constructor leaves them at 0.
            mCurrentRoleLevel = cRoleLevel;
            mCurrentSkillLevel = cSkillLevel;
        }

        #region 有教程，配表数据

        #region 实体本身基本属性

        /// <summary>
        /// 背包ID
        /// </summary>
        public ulong BagID { get;  set; }




        /// <summary>
        /// 配表ID
        /// 更改ID会清空基本数据缓存
        /// </summary>
        public string ResID
        {
            // Returns the raw ID given at construction, not the ID column of the loaded row (that
            // is the ID property).
            get
            {
                return _ID;
            }
            // Changing the ID of an unmanaged role swaps which table rows every property reads.
            set
            {
                // A managed role (BagID other than Unused) cannot be pointed at another table row;
                // assigning the same ID is allowed and does nothing.
                if (_ID != value && BagID != BagReversedID.Unused)
                {
                    throw new Exception("do not change the managed role's id!" + value);
                }
                if (_ID != value)
                {
                    _ID = value;
                    // All four caches are dropped so that the next read loads rows for the new ID;
                    // the stored levels are not clamped again against the new tables.
                    _baseData = null;
                    _levelDataContainer = null;
                    _starLevelDataContainer = null;
                    _superLevelDataContainer = null;
                }
            }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public QualityType Quality
        {
            // The numeric quality from the base row, cast to the QualityType enum.
            get
            {
                return (QualityType)QualityValue;
            }
        }

        /// <summary>
        /// 物品类型
        /// </summary>
        public DataType ItemType
        {
            // Fixed value: this entity only ever reports itself as a role.
            get
            {
                return DataType.Role;
            }
        }

        /// <summary>
        /// 当前角色数量
        /// </summary>
        public uint CurrentNumber
        {
            // One entity stands for one role, so the count is fixed.
            get
            {
                return 1;
            }
        }



        /// <summary>
        /// targetType is ignored; the experience given is the accumulated experience plus the
        /// table's initial experience, e.g. 500 + 100 = 600.
        /// </summary>
        public uint GetExpOfProvide(DataType targetType)
        {
            return CurrentExp + InitialExp;
        }

        /// <summary>
        /// 价格
        /// </summary>
        public uint Price
        {
            // Roles carry no sell price here.
            get
            {
                return 0;
            }
        }

        #endregion

        #region 私有数据容器获取
        /// <summary>
        /// 角色基本数据
        /// </summary>
        [Description("ROLE")]
        public ROLE _ROLE
        {
            // Every ROLE pass-through property below goes through this getter and so shares the
            // one cached row.
            get
            {
                return Get_ROLE();
            }
        }
        /// <summary>
        /// Loads the row once per ID; if the lookup leaves the cache null, the next call looks it
        /// up again.
        /// </summary>
        ROLE Get_ROLE()
        {
            if (_baseData == null)
            {
                // Keyed by ResID, so it reads the current ID even after the ResID setter cleared
                // the cache.
                _baseData = DataContainer<string, ROLE>.Instance[ResID];
            }
            return _baseData;
        }
        /// <summary>
        /// Level-table accessor, created on first use from the role's initial level, level table
        /// index head and max level, and cached until ResID changes.
        /// </summary>
        protected IndexableDataAccessor<ROLE_GROWTH_LV> LevelDataContainer
        {
            get
            {
                if (_levelDataContainer == null)
                {
                    // The constructor arguments come from the base row, so building this loads
                    // _ROLE first.
                    _levelDataContainer = new IndexableDataAccessor<ROLE_GROWTH_LV>(InitialLevel, LevelGrowthIndex, MaxLevel);
                }
                return _levelDataContainer;
            }
        }
        /// <summary>
        /// The star row is not cached: each read indexes with CurrentStarLevel, which lets the
        /// display properties change the star for a moment and read another row.
        /// </summary>
        [Description("ROLE_GROWTH_STAR")]
        public ROLE_GROWTH_STAR _ROLE_GROWTH_STAR
        {
            get
            {
                return Get_ROLE_GROWTH_STAR();
            }
        }
        /// <summary>
        /// Indexed by the current star; the accessor itself is cached.
        /// </summary>
        ROLE_GROWTH_STAR Get_ROLE_GROWTH_STAR()
        {
            return StarLevelDataContainer[CurrentStarLevel];
        }

        /// <summary>
        /// 成长表里角色当前等级的实际数据
        /// </summary>
        [Description("ROLE_GROWTH_LV")]
        public ROLE_GROWTH_LV _ROLE_GROWTH_LV
        {
            // Not cached; all ROLE_GROWTH_LV pass-throughs follow CurrentLevel at the moment they
            // are read.
            get
            {
                return Get_ROLE_GROWTH_LV();
            }
        }
        /// <summary>
        /// Used by the CurrentExp setter's loop, where each CurrentLevel++ moves the next Exp read
        /// to the next row.
        /// </summary>
        ROLE_GROWTH_LV Get_ROLE_GROWTH_LV()
        {
            return LevelDataContainer[CurrentLevel];
        }
        /// <summary>
        /// 成长表里角色下一等级的实际数据
        /// </summary>
        ROLE_GROWTH_LV Get_NEXT_ROLE_GROWTH_LV()
        {
            // Row for one level above the current one; NextMaxHp uses it.
            return LevelDataContainer[CurrentLevel + 1];
        }
        /// <summary>
        /// Star-table accessor built from the role's initial star, star table index head and max
        /// star, and cached until ResID changes.
        /// </summary>
        protected IndexableDataAccessor<ROLE_GROWTH_STAR> StarLevelDataContainer
        {
            get
            {
                if (_starLevelDataContainer == null)
                {
                    _starLevelDataContainer = new IndexableDataAccessor<ROLE_GROWTH_STAR>(InitialStarLevel, StarLevelGrowthIndex, MaxStarLevel);
                }
                return _starLevelDataContainer;
            }
        }
        /// <summary>
        /// 成长表里角色当前超级强化等级的实际数据
        /// </summary>
        [Description("ROLE_GROWTH_SUPER_LV")]

        public ROLE_GROWTH_SUPER_LV _ROLE_GROWTH_SUPER_LV
        {
            // Not cached; follows CurrentSuperLevel on each read.
            get
            {
                return Get_ROLE_GROWTH_SUPER_LV();
            }
        }
        /// <summary>
        /// The super level was already clamped by its setter, so this index stays within
        /// MaxSuperLevel and the star's super limit.
        /// </summary>
        ROLE_GROWTH_SUPER_LV Get_ROLE_GROWTH_SUPER_LV()
        {
            return SuperLevelDataContainer[CurrentSuperLevel];
        }

        /// <summary>
        /// Super-level accessor built from the initial super level, super table index head and max
        /// super level; rebuilt after a ResID change.
        /// </summary>
        protected IndexableDataAccessor<ROLE_GROWTH_SUPER_LV> SuperLevelDataContainer
        {
            get
            {
                if (_superLevelDataContainer == null)
                {
                    _superLevelDataContainer = new IndexableDataAccessor<ROLE_GROWTH_SUPER_LV>(InitialSuperLevel, SuperLevelGrowthIndex, MaxSuperLevel);
                }
                return _superLevelDataContainer;
            }
        }


        #endregion

        #region ROLE

        /// <summary>
        /// 角色ResID
        /// </summary>
        [Description("角色ResID")]
        public string ID { get { return _ROLE.ID; } }

        /// <summary>
        /// 角色名字
        /// </summary>
        [Description("角色名字")]
        public string Name { get { return _ROLE.Name; } }

        /// <summary>
        /// 角色简述
        /// </summary>
        [Description("角色简述")]
        public string Description { get { return _ROLE.Description; } }

        /// <summary>
        /// 角色品质
        /// </summary>
        [Description("角色品质")]
        public uint QualityValue { get { return _ROLE.QualityValue; } }

        /// <summary>
        /// 背包icon
        /// </summary>
        [Description("背包icon")]
        public string BagIcon { get { return _ROLE.BagIcon; } }

        /// <summary>
        /// 头像icon
        /// </summary>
        [Description("头像icon")]
        public string AvatarIcon { get { return _ROLE.AvatarIcon; } }

        /// <summary>
        /// 立绘
        /// </summary>
        [Description("立绘")]
        public string BgPicture { get { return _ROLE.BgPicture; } }

        /// <summary>
        /// 最大堆叠数量
        /// </summary>
        [Description("最大堆叠数量")]
        public uint StackNumber { get { return _ROLE.StackNumber; } }

        /// <summary>
        /// 移动速度(精度0.01)
        /// </summary>
        [Description("移动速度(精度0.01)")]
        public uint MoveSpeed { get { return _ROLE.MoveSpeed; } }

        /// <summary>
        /// 初始星级
        /// </summary>
        [Description("初始星级")]
        public uint InitialStarLevel { get { return _ROLE.InitialStarLevel; } }

        /// <summary>
        /// 最大星级
        /// </summary>
        [Description("最大星级")]
        public uint MaxStarLevel { get { return _ROLE.MaxStarLevel; } }

        /// <summary>
        /// 初始经验
        /// </summary>
        [Description("初始经验")]
        public uint InitialExp { get { return _ROLE.InitialExp; } }

        /// <summary>
        /// 初始强化等级
        /// </summary>
        [Description("初始强化等级")]
        public uint InitialLevel { get { return _ROLE.InitialLevel; } }

        /// <summary>
        /// 最大强化等级
        /// </summary>
        [Description("最大强化等级")]
        public uint MaxLevel { get { return _ROLE.MaxLevel; } }

        /// <summary>
        /// 新版角色系统最大强化等级角色等级、角色技能等级
        /// </summary>
        [Description("新版角色系统最大强化等级角色等级、角色技能等级")]
        public List<uint> MaxLevelList { get { return _ROLE.MaxLevelList; } }

        /// <summary>
        /// 初始超级强化等级
        /// </summary>
        [Description("初始超级强化等级")]
        public uint InitialSuperLevel { get { return _ROLE.InitialSuperLevel; } }

        /// <summary>
        /// 最大超级强化等级
        /// </summary>
        [Description("最大超级强化等级")]
        public uint MaxSuperLevel { get { return _ROLE.MaxSuperLevel; } }

        /// <summary>
        /// 星级成长表索引头
        /// </summary>
        [Description("星级成长表索引头")]
        public uint StarLevelGrowthIndex { get { return _ROLE.StarLevelGrowthIndex; } }

        /// <summary>
        /// 等级成长表索引头
        /// </summary>
        [Description("等级成长表索引头")]
        public uint LevelGrowthIndex { get { return _ROLE.LevelGrowthIndex; } }

        /// <summary>
        /// 超级等级成长表索引头
        /// </summary>
        [Description("超级等级成长表索引头")]
        public uint SuperLevelGrowthIndex { get { return _ROLE.SuperLevelGrowthIndex; } }

        /// <summary>
        /// 超级强化成功率（千分比）
        /// </summary>
        [Description("超级强化成功率（千分比）")]
        public uint SuperLevelGrowthChance { get { return _ROLE.SuperLevelGrowthChance; } }

        /// <summary>
        /// 解锁类型0=默认获得1=通关解锁2=直接解锁
        /// </summary>
        [Description("解锁类型0=默认获得1=通关解锁2=直接解锁")]
        public uint UnLockDiamond { get { return _ROLE.UnLockDiamond; } }

        /// <summary>
        /// 解锁条件
        /// </summary>
        [Description("解锁条件")]
        public string Condition { get { return _ROLE.Condition; } }

        /// <summary>
        /// 武器获得类型1：默认获得={类型，空，空}2：vip限制={类型，VIP等级，显示文字ID}3.礼包获得={类型，跳转礼包ID，显示文字ID}4.签到获得={类型，空，显示文字ID}5.活动获得={类型，活动ID，显示文字ID}
        /// </summary>
        [Description("武器获得类型1：默认获得={类型，空，空}2：vip限制={类型，VIP等级，显示文字ID}3.礼包获得={类型，跳转礼包ID，显示文字ID}4.签到获得={类型，空，显示文字ID}5.活动获得={类型，活动ID，显示文字ID}")]
        public BeldeVia.Deploy.GetType GetType { get { return _ROLE.GetType; } }

        /// <summary>
        /// 武器购买类型1: 默认2：金币3：钻石4：成就币5：pvp币
        /// </summary>
        [Description("武器购买类型1: 默认2：金币3：钻石4：成就币5：pvp币")]
        public uint UnLockType { get { return _ROLE.UnLockType; } }

        /// <summary>
        /// 购买花费
        /// </summary>
        [Description("购买花费")]
        public uint UnLockSpend { get { return _ROLE.UnLockSpend; } }

        /// <summary>
        /// 角色技能描述
        /// </summary>
        [Description("角色技能描述")]
        public string SkillDes { get { return _ROLE.SkillDes; } }

        /// <summary>
        /// 角色技能Icon
        /// </summary>
        [Description("角色技能Icon")]
        public string SkillIcon { get { return _ROLE.SkillIcon; } }

        /// <summary>
        /// Pass-through of the base row's BillingID; it has an empty description.
        /// </summary>
        [Description("")]
        public string BillingID { get { return _ROLE.BillingID; } }

        /// <summary>
        /// 所需碎片数量
        /// </summary>
        [Description("所需碎片数量")]
        public uint PieceNum { get { return _ROLE.PieceNum; } }

        /// <summary>
        /// 统一获得icon
        /// </summary>
        [Description("统一获得icon")]
        public string Icon { get { return _ROLE.Icon; } }

        /// <summary>
        /// 购买后隐藏礼包，没有填999{广告ID，礼包ID}
        /// </summary>
        [Description("购买后隐藏礼包，没有填999{广告ID，礼包ID}")]
        public MaterialItem HideAdd { get { return _ROLE.HideAdd; } }

        /// <summary>
        /// 擅长武器
        /// </summary>
        [Description("擅长武器")]
        public RoleAdeptWeaponType AdeptWeapon { get { return _ROLE.AdeptWeapon; } }

        /// <summary>
        /// 技能释放方式
        /// </summary>
        [Description("技能释放方式")]
        public SkillReleaseType SkillRelease { get { return _ROLE.SkillRelease; } }

        /// <summary>
        /// 技能释放参数
        /// </summary>
        [Description("技能释放参数")]
        public SkillValue SkillReleaseValue { get { return _ROLE.SkillReleaseValue; } }

        /// <summary>
        /// 技能攻击定义
        /// </summary>
        [Description("技能攻击定义")]
        public List<string> SkillAttack { get { return _ROLE.SkillAttack; } }

        /// <summary>
        /// 特性描述
        /// </summary>
        [Description("特性描述")]
        public List<string> Ability { get { return _ROLE.Ability; } }

        #endregion

        #region ROLE_GROWTH_STAR

        /// <summary>
        /// 星级索引
        /// </summary>
        [Description("星级索引")]
        public uint ID__ROLE_GROWTH_STAR { get { return _ROLE_GROWTH_STAR.ID; } }

        /// <summary>
        /// 角色ID
        /// </summary>
        [Description("RoleID")]
        public string RoleID__ROLE_GROWTH_STAR { get { return _ROLE_GROWTH_STAR.RoleID; } }

        /// <summary>
        /// 星级
        /// </summary>
        [Description("星级")]
        public uint StarLevel { get { return _ROLE_GROWTH_STAR.StarLevel; } }

        /// <summary>
        /// 形象ID
        /// </summary>
        [Description("形象ID")]
        public string Prefab { get { return _ROLE_GROWTH_STAR.Prefab; } }

        /// <summary>
        /// 战斗力
        /// </summary>
        [Description("战斗力")]
        public uint FightPoint__ROLE_GROWTH_STAR { get { return _ROLE_GROWTH_STAR.FightPoint; } }

        /// <summary>
        /// 重量
        /// </summary>
        [Description("重量")]
        public uint Weight { get { return _ROLE_GROWTH_STAR.Weight; } }

        /// <summary>
        /// 升到下一星级需要金币数
        /// </summary>
        [Description("升到下一星级需要金币数")]
        public uint Gold__ROLE_GROWTH_STAR { get { return _ROLE_GROWTH_STAR.Gold; } }

        /// <summary>
        /// 升到下一级需要的材料
        /// </summary>
        [Description("升到下一级需要的材料")]
        public List<MaterialItem> MaterialsToNext
        {
            // Comes from the current star row, so it lists the materials for leaving the star the
            // role is at now.
            get { return _ROLE_GROWTH_STAR.MaterialsToNext; }
        }

        /// <summary>
        /// 等级上限
        /// </summary>
        [Description("等级上限")]
        public uint CurrentLevelLimit
        {
            // Level cap of the current star; the CurrentLevel setter and the CurrentExp loop both
            // stop at it, together with MaxLevel.
            get { return _ROLE_GROWTH_STAR.CurrentLevelLimit; }
        }

        /// <summary>
        /// 超级等级上限
        /// </summary>
        [Description("超级等级上限")]
        public uint CurrentSuperLevelLimit
        {
            // Super-level cap of the current star, used by the CurrentSuperLevel setter.
            get { return _ROLE_GROWTH_STAR.CurrentSuperLevelLimit; }
        }

        /// <summary>
        /// Buff列表
        /// </summary>
        [Description("Buff列表")]
        public List<string> BuffList { get { return _ROLE_GROWTH_STAR.BuffList; } }

        /// <summary>
        /// 附加属性描述
        /// </summary>
        [Description("附加属性描述")]
        public List<string> BuffInfo { get { return _ROLE_GROWTH_STAR.BuffInfo; } }

        #endregion

        #region ROLE_GROWTH_LV

        /// <summary>
        /// 成长索引
        /// </summary>
        [Description("成长索引")]
        public uint ID__ROLE_GROWTH_LV { get { return _ROLE_GROWTH_LV.ID; } }

        /// <summary>
        /// 角色ID
        /// </summary>
        [Description("RoleID")]
        public string RoleID__ROLE_GROWTH_LV { get { return _ROLE_GROWTH_LV.RoleID; } }

        /// <summary>
        /// 等级
        /// </summary>
        [Description("等级")]
        public uint Level__ROLE_GROWTH_LV { get { return _ROLE_GROWTH_LV.Level; } }

        /// <summary>
        /// 到下一级需要的金钱
        /// </summary>
        [Description("到下一级需要的金钱")]
        public uint Gold__ROLE_GROWTH_LV { get { return _ROLE_GROWTH_LV.Gold; } }

        /// <summary>
        /// 升到下级的总经验
        /// </summary>
        [Description("升到下级的总经验")]
        public uint Exp
        {
            // Cumulative threshold of the current level row: the CurrentExp setter moves past this
            // level while the total experience is at least this value.
            get { return _ROLE_GROWTH_LV.Exp; }
        }

        /// <summary>
        /// 战斗力
        /// </summary>
        [Description("战斗力")]
        public uint FightPoint__ROLE_GROWTH_LV { get { return _ROLE_GROWTH_LV.FightPoint; } }

        /// <summary>
        /// 生命值
        /// </summary>
        [Description("生命值")]
        public uint MaxHp__ROLE_GROWTH_LV
        {
            // Level part of health only; MaxHp adds the super-level row's share.
            get
            {
                return _ROLE_GROWTH_LV.MaxHp;
            }
        }

        /// <summary>
        /// 体力值
        /// </summary>
        [Description("体力值")]
        public uint MaxSp { get { return _ROLE_GROWTH_LV.MaxSp; } }

        /// <summary>
        /// 体力消耗
        /// </summary>
        [Description("体力消耗")]
        public uint RollSp { get { return _ROLE_GROWTH_LV.RollSp; } }

        /// <summary>
        /// 体力恢复速度
        /// </summary>
        [Description("体力恢复速度")]
        public uint RestoreSp { get { return _ROLE_GROWTH_LV.RestoreSp; } }

        /// <summary>
        /// 暴击伤害
        /// </summary>
        [Description("暴击伤害")]
        public uint CriticalDamage
        {
            // Read from the current level's row, so it changes with CurrentLevel.
            get { return _ROLE_GROWTH_LV.CriticalDamage; }
        }

        /// <summary>
        /// 暴击值
        /// </summary>
        [Description("暴击值")]
        public uint CriticalRate { get { return _ROLE_GROWTH_LV.CriticalRate; } }

        /// <summary>
        /// 韧性值
        /// </summary>
        [Description("韧性值")]
        public uint Tenacity { get { return _ROLE_GROWTH_LV.Tenacity; } }

        /// <summary>
        /// 命中值
        /// </summary>
        [Description("命中值")]
        public uint Hit { get { return _ROLE_GROWTH_LV.Hit; } }

        /// <summary>
        /// 闪避值
        /// </summary>
        [Description("闪避值")]
        public uint Evade { get { return _ROLE_GROWTH_LV.Evade; } }

        /// <summary>
        /// 技能数值成长女警=手雷伤害猎鹰=地雷伤害绫波=加血百分比雷电=落雷伤害小忍=机甲普攻伤害桐人=重力炸弹牵引力（X100）
        /// </summary>
        [Description("技能数值成长女警=手雷伤害猎鹰=地雷伤害绫波=加血百分比雷电=落雷伤害小忍=机甲普攻伤害桐人=重力炸弹牵引力（X100）")]
        public BeldeVia.Deploy.ExtraExpInfo SkillGrowth { get { return _ROLE_GROWTH_LV.SkillGrowth; } }

        #endregion

        #region ROLE_GROWTH_SUPER_LV

        /// <summary>
        /// ID
        /// </summary>
        [Description("ID")]
        public uint ID__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.ID; } }

        /// <summary>
        /// 角色ID
        /// </summary>
        [Description("RoleID")]
        public string RoleID__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.RoleID; } }

        /// <summary>
        /// 等级
        /// </summary>
        [Description("等级")]
        public uint Level__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.Level; } }

        /// <summary>
        /// 到下一级需要的金钱
        /// </summary>
        [Description("到下一级需要的金钱")]
        public uint Gold__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.Gold; } }

        /// <summary>
        /// 生命值
        /// </summary>
        [Description("生命值")]
        public uint MaxHp__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.MaxHp; } }

        /// <summary>
        /// 战斗力
        /// </summary>
        [Description("战斗力")]
        public uint FightPoint__ROLE_GROWTH_SUPER_LV { get { return _ROLE_GROWTH_SUPER_LV.FightPoint; } }

        #endregion

        #endregion
        #region 0.0.1之前的版本的数据，主要是给背包使用
        /// <summary>
        /// 是否装备
        /// </summary>
        public bool isEquiped { get { return false; } }

        /// <summary>
        /// 战斗力
        /// </summary>
        public uint FightPoint
        {
            // The sum of the level, star and super-level rows' fight points at the current
            // indexes, e.g. 120 + 30 + 10 = 160.
            get
            {
                return FightPoint__ROLE_GROWTH_LV + FightPoint__ROLE_GROWTH_STAR +
                    FightPoint__ROLE_GROWTH_SUPER_LV;
            }
        }

        /// <summary>
        /// 当前强化等级
        /// </summary>
        public uint CurrentLevel
        {
            // Raw stored level; in experience mode it is whatever the last CurrentExp assignment
            // derived.
            get { return _currentLevel; }
            set
            {
                // Clamped to the smallest of the value, MaxLevel and the star's CurrentLevelLimit,
                // e.g. 50 with limits 80 and 40 stores 40; changing the star later does not clamp
                // the level again.
                _currentLevel = (uint)Mathf.Min((int)value, (int)MaxLevel, (int)CurrentLevelLimit);
            }
        }

        /// <summary>
        /// The level the experience would reach under the highest star's level limit, so the
        /// current star's cap does not apply; the state is changed and restored around the read.
        /// </summary>
        public uint RealLevel
        {
            get
            {
                uint currentStarLevel = CurrentStarLevel;
                // The star row is read again on each access, so this lifts CurrentLevelLimit to
                // the max star's value.
                CurrentStarLevel = MaxStarLevel;
                // Assigning experience to itself runs the setter, which in experience mode
                // recomputes the level under the lifted limit; otherwise it only stores the same
                // value.
                CurrentExp = CurrentExp;
                uint ret = CurrentLevel;
                // Restores the star, then assigns experience again so that the stored level is
                // clamped back to the real star's limit.
                CurrentStarLevel = currentStarLevel;
                CurrentExp = CurrentExp;
                return ret;
            }
        }

        /// <summary>
        /// Level shown inside the current star's band: at star 1 it is the level capped by the star
        /// limit; above star 1 it counts from 1 after the previous star's limit.
        /// </summary>
        public uint CurrentShowLevel
        {
            get
            {
                if (CurrentStarLevel == 1)
                {
                    return (uint)Mathf.Min((int)RealLevel, (int)CurrentLevelLimit);
                }
                else
                {
                    // The star is lowered for a moment only to read the previous star's level
                    // limit, then restored.
                    uint currentStarLevel = CurrentStarLevel;
                    CurrentStarLevel--;
                    uint limit = CurrentLevelLimit;
                    CurrentStarLevel = currentStarLevel;
                    // E.g. previous limit 40 and RealLevel 55 give 55 - 40 + 1 = 16; the result is
                    // at least 1.
                    int ret = Mathf.Max(1, (int)(RealLevel - limit) + 1);
                    // The band height caps it: with current limit 60 the cap is 60 - 40 + 1 = 21,
                    // so RealLevel 70 shows 21.
                    return (uint)Mathf.Min(ret, (int)(CurrentLevelLimit - limit) + 1);
                }
            }
        }

        /// <summary>
        /// The height of the current star's level band, matching the cap used by CurrentShowLevel.
        /// </summary>
        public uint CurrentShowLevelLimit
        {
            get
            {
                if (CurrentStarLevel == 1)
                {
                    return CurrentLevelLimit;
                }
                else
                {
                    // The same brief step down to read the previous star's limit as in
                    // CurrentShowLevel.
                    uint currentStarLevel = CurrentStarLevel;
                    CurrentStarLevel--;
                    uint limit = CurrentLevelLimit;
                    CurrentStarLevel = currentStarLevel;
                    // E.g. limits 60 and 40 give 21 levels in this band.
                    return (uint)(CurrentLevelLimit - limit + 1);
                }
            }
        }

        /// <summary>
        /// How far the experience-derived level passes the current star's cap, for showing levels
        /// beyond it.
        /// </summary>
        public uint CurrentOverflowShowLevel
        {
            get
            {
                if (CurrentStarLevel == 1)
                {
                    // At star 1 there is no offset: RealLevel 45 over a limit of 40 gives 5; below
                    // the limit it gives 0.
                    int ret = (int)(RealLevel - CurrentLevelLimit);
                    return (uint)(ret < 0 ? 0 : ret);
                }
                else
                {
                    // Above star 1 the count is shifted by one: RealLevel 65 with limit 60 gives
                    // 6.
                    int ret = (int)(RealLevel - CurrentLevelLimit) + 1;
                    return (uint)(ret < 0 ? 0 : ret);
                }
            }
        }

        /// <summary>
        /// Buff texts with each slot taken from the lowest star, from the current one up, that has
        /// an entry there, with the max star's list as the base and setting its length.
        /// </summary>
        public List<string> BuffInfoOfMaxStarLevel
        {
            get
            {
                uint currentStarLevel = CurrentStarLevel;
                // The max star row supplies the starting list and its length; the copy keeps later
                // star changes from touching the row's own list.
                CurrentStarLevel = MaxStarLevel;
                List<string> buffInfo = new List<string>(BuffInfo);
                // Walks downward so that lower stars write last and win each slot. E.g. current 2,
                // max 4: star 4 gives [a4,b4,c4], star 3 [a3,b3] makes [a3,b3,c4], star 2 [a2]
                // makes [a2,b3,c4]; at the max star the loop does not run.
                for (uint i = MaxStarLevel - 1; i >= currentStarLevel; i--)
                {
                    CurrentStarLevel = i;
                    for (int j = 0; j < BuffInfo.Count; j++)
                    {
                        // Slots past the max star's list length are not added.
                        if (j < buffInfo.Count)
                            buffInfo[j] = BuffInfo[j];
                    }
                }
                // Restores the star that the loop changed.
                CurrentStarLevel = currentStarLevel;
                return buffInfo;
            }
        }

        /// <summary>
        /// 当前星级
        /// </summary>
        public uint CurrentStarLevel { get;  set; }

        /// <summary>
        /// 不做处理
        /// </summary>
        public uint CurrentStarLevelLimit
        {
            // Always the table's MaxStarLevel; the star level has no per-state cap.
            get
            {
                return MaxStarLevel;
            }
        }

        /// <summary>
        /// 当前超级强化等级
        /// </summary>
        public uint CurrentSuperLevel
        {
            // Value already clamped by the setter.
            get { return _currentSuperLevel; }
            set
            {
                // Clamped to the smallest of the value, MaxSuperLevel and the current star's
                // CurrentSuperLevelLimit.
                _currentSuperLevel = (uint)Mathf.Min((int)value, (int)MaxSuperLevel, (int)CurrentSuperLevelLimit);
            }
        }

        /// <summary>
        /// Total experience; in experience mode assigning it rebuilds CurrentLevel from scratch,
        /// which RealLevel uses by assigning the value to itself.
        /// </summary>
        public uint CurrentExp
        {
            get
            {
                return _currentExp;
            }
            set
            {
                // Stored first, because the level loops below compare against the new total.
                _currentExp = value;
                if(growthLevelByExp)
                {
                    // Starts from the initial level on every assignment, so lowering the
                    // experience can lower the level.
                    CurrentLevel = InitialLevel;
                    // Exp re-reads the row for the new level on each pass. E.g. thresholds L1=100,
                    // L2=250, L3=450 with total 300: 300≥100 goes to 2, 300≥250 goes to 3, 300<450
                    // stops at 3; the star limit and MaxLevel stop the climb earlier.
                    while (_currentExp >= Exp && CurrentLevel < CurrentLevelLimit && CurrentLevel < MaxLevel)
                    {
                        CurrentLevel++;
                    }
                    if (CurrentLevel > InitialLevel)
                    {
                        // Row of the level below the one reached; its Exp is the total at which
                        // the current level began.
                        ROLE_GROWTH_LV tempLv = LevelDataContainer[CurrentLevel - 1];
                        while (tempLv.Exp > _currentExp && CurrentLevel > 0)
                        {
                            CurrentLevel--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 当前等级至少需要经验
        /// </summary>
        public uint CurrentLevelLeastExp
        {
            // The cumulative experience at which the current level was reached, so the progress
            // inside a level is CurrentExp minus this value.
            get
            {
                // The initial level starts at zero experience.
                if (CurrentLevel == InitialLevel)
                    return 0;
                // With the thresholds L1=100, L2=250, L3=450, level 3 reads row 2 and returns 250.
                ROLE_GROWTH_LV ld = LevelDataContainer[CurrentLevel - 1];
                return ld.Exp;
            }
        }

        /// <summary>
        /// 当前等级与下级等级的经验差
        /// </summary>
        public uint NextLevelExp
        {
            // The current row's cumulative threshold; with the same thresholds, level 3 gives 450,
            // and 450 - CurrentLevelLeastExp (250) is that level's span of 200.
            get
            {
                return Exp;
            }
        }

        /// <summary>
        /// 生命
        /// </summary>
        public uint MaxHp
        {
            // Level row health plus super-level row health at their current indexes.
            get { return MaxHp__ROLE_GROWTH_LV + MaxHp__ROLE_GROWTH_SUPER_LV; }
        }

        /// <summary>
        /// Health after one more level at the same super level: the next level row's value plus the
        /// current super row's value.
        /// </summary>
        public uint NextMaxHp
        {
            get { return Get_NEXT_ROLE_GROWTH_LV().MaxHp + MaxHp__ROLE_GROWTH_SUPER_LV; }
        }
        #endregion

        #region 角色养成界面需要的属性

        /// <summary>
        /// 角色养成界面显示的角色等级
        /// </summary>
        private uint mCurrentRoleLevel = 0;
        /// <summary>
        /// Upgrade-screen role level; changed only by the three-argument constructor and
        /// UpLevelRole, and it indexes the same level table as CurrentLevel.
        /// </summary>
        public uint CurrentRoleLevel
        {
            get { return mCurrentRoleLevel; }
        }

        /// <summary>
        /// 角色养成界面显示的角色技能等级
        /// </summary>
        private uint mCurrentSkillLevel = 0;
        /// <summary>
        /// Upgrade-screen skill level; it indexes the level table independently of the role level.
        /// </summary>
        public uint CurrentSkillLevel
        {
            get { return mCurrentSkillLevel; }
        }

        /// <summary>
        /// ..实际就是CurrentRoleLevel,最大等级
        /// </summary>
        public uint MaxRoleLevel
        {
            // Position 0 of the base row's MaxLevelList; position 1 is the skill cap, so the list
            // needs at least two entries.
            get { return MaxLevelList[0]; }
        }

        /// <summary>
        ///  ..实际就是mCurrentSkillLevel,最大等级
        /// </summary>
        public uint MaxSkillLevel
        {
            // Position 1 of MaxLevelList, used as the cap by every skill-level member below.
            get { return MaxLevelList[1]; }
        }

        /// <summary>
        /// Health from the level row at the upgrade-screen role level, not at CurrentLevel.
        /// </summary>
        public uint CurrentMaxHpValue // 当前最大血量，本级的数值，数值增幅请自行比较NextMaxHpValue 和 CurrentMaxHpValue
        {
            get
            {
                return LevelDataContainer[mCurrentRoleLevel].MaxHp;
            }
        }

        /// <summary>
        /// The skill value is stored in the SkillGrowth.TargetType field of the row at the skill
        /// level.
        /// </summary>
        public uint CurrentSkillDamageValue // 当前技能伤害值，本级的数值，数值增幅请自行比较NextSkillDamageValue 和 CurrentSkillDamageValue
        {
            get
            {
                return LevelDataContainer[mCurrentSkillLevel].SkillGrowth.TargetType;
            }
        }

        /// <summary>
        /// Gold from the row at the role level, which is the row's cost to reach the next level.
        /// </summary>
        public uint CurrentMaxHpCost
        {
            get
            {
                return LevelDataContainer[mCurrentRoleLevel].Gold;
            }
        }

        /// <summary>
        /// The skill cost is stored in the SkillGrowth.Value field of the row at the skill level.
        /// </summary>
        public uint CurrentSkillDamageCost
        {
            get
            {
                return LevelDataContainer[mCurrentSkillLevel].SkillGrowth.Value;
            }
        }

        /// <summary>
        /// Reads the row one above the role level while below the cap in MaxLevelList[0].
        /// </summary>
        public uint NextMaxHpValue // 增加后的，如果满级了，返回0
        {
            get
            {
                // At or past the cap the next row is not read, and 0 is returned.
                if (mCurrentRoleLevel < MaxLevelList[0])
                {
                    return LevelDataContainer[mCurrentRoleLevel + 1].MaxHp;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Reads SkillGrowth.TargetType from the row one above the skill level while below
        /// MaxLevelList[1].
        /// </summary>
        public uint NextSkillDamageValue // 增加后的，如果满级了，返回0
        {
            get
            {
                if (mCurrentSkillLevel < MaxLevelList[1])
                {
                    return LevelDataContainer[mCurrentSkillLevel + 1].SkillGrowth.TargetType;
                }
                else
                {
                    return 0;
                }

            }
        }

        /// <summary>
        /// Reads the current role-level row, whose Gold is the cost of the next step, so below the
        /// cap this equals CurrentMaxHpCost and at the cap it is 0.
        /// </summary>
        public uint NextMaxHpCost // 增加后的，如果满级了，返回0
        {
            get
            {
                if (mCurrentRoleLevel < MaxLevelList[0])
                {
                    return LevelDataContainer[mCurrentRoleLevel].Gold;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Unlike the health cost, this reads SkillGrowth.Value from the row one above the skill
        /// level.
        /// </summary>
        public uint NextSkillDamageCost // 增加后的，如果满级了，返回0
        {
            get
            {
                if (mCurrentSkillLevel < MaxLevelList[1])
                {
                    return LevelDataContainer[mCurrentSkillLevel + 1].SkillGrowth.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Raises one upgrade-screen counter by one if it is below its cap and returns whether it
        /// did; an option not handled here returns false.
        /// </summary>
        public bool UpLevelRole(ERoleUplvOption option)
        {
            bool bRet = false;
            switch (option)
            {
                case ERoleUplvOption.ERO_RoleLevel:
                    if (mCurrentRoleLevel < MaxLevelList[0])
                    {
                        mCurrentRoleLevel += 1;
                        // The raw level field moves in step, without the setter's clamp, so
                        // FightPoint, MaxHp and the other level-row properties follow the
                        // upgrade-screen level.
                        _currentLevel += 1;
                        bRet = true;
                    }
                    break;
                case ERoleUplvOption.ERO_SkillLevel:
                    if (mCurrentSkillLevel < MaxLevelList[1])
                    {
                        // Only the skill counter changes; CurrentLevel and the level-row stats
                        // stay the same.
                        mCurrentSkillLevel += 1;
                        bRet = true;
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Returns [role progress, skill progress], each (level - 1) / (cap - 1), so level 1 gives
        /// 0 and the cap gives 1; e.g. role level 6 with cap 11 gives 5 / 10 = 0.5.
        /// </summary>
        public float[] GetCurUplvProgress()
        {
            float[] fUpLevelProgress = new float[] {
                (float)(mCurrentRoleLevel - 1)/(float)(MaxLevelList[0] - 1),
                (float)(mCurrentSkillLevel - 1)/(float)(MaxLevelList[1] - 1)};
            return fUpLevelProgress;
        }

        /// <summary>
        /// The same fraction as GetCurUplvProgress for one chosen counter; an option not handled
        /// here returns 0.
        /// </summary>
        public float GetCurUplvProjectProgress(ERoleUplvOption option)
        {
            float fCurUplvProress = 0;
            switch (option)
            {
                case ERoleUplvOption.ERO_RoleLevel:
                    fCurUplvProress = (float)(mCurrentRoleLevel - 1) / (float)(MaxLevelList[0] - 1);
                    break;
                case ERoleUplvOption.ERO_SkillLevel:
                    fCurUplvProress = (float)(mCurrentSkillLevel - 1) / (float)(MaxLevelList[1] - 1);
                    break;
                default:
                    break;
            }
            return fCurUplvProress;
        }

        /// <summary>
        /// True once the chosen counter has reached or passed its MaxLevelList cap, the case in
        /// which UpLevelRole refuses and the Next* properties return 0.
        /// </summary>
        public bool IsMaxLevel(ERoleUplvOption option)
        {
            bool bRes = false;
            switch (option)
            {
                case ERoleUplvOption.ERO_RoleLevel:
                    if(mCurrentRoleLevel >= MaxLevelList[0])
                    {
                        bRes = true;
                    }
                    break;
                case ERoleUplvOption.ERO_SkillLevel:
                    if(mCurrentSkillLevel >= MaxLevelList[1])
                    {
                        bRes = true;
                    }
                    break;
            }
            return bRes;
        }

        #endregion

        /// <summary>
        /// Chooses which upgrade-screen counter a call works on; each value matches the
        /// MaxLevelList position that option reads its cap from.
        /// </summary>
        public enum ERoleUplvOption : int
        {
            ERO_RoleLevel = 0,
            ERO_SkillLevel = 1
        }
    }
}
