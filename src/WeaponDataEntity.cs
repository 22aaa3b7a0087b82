/*
 * Wraps one weapon's configuration rows and its per-instance progress into a single object.
 * Progress covers star, level, super level, experience and four upgrade tracks. The base WEAPON
 * row is looked up by ResID and cached. Three growth rows come from lazily built
 * IndexableDataAccessor instances indexed by the current star, level or super level, so most
 * properties just forward a field of whichever row matches the current state. Several derived
 * getters briefly rewrite CurrentStarLevel or CurrentExp to read another star's row and then
 * restore them, so reads can change and reset shared state. Changing ResID clears every cache, and
 * all shown constructors set the star level before the level so the level clamp reads the right
 * star row.
 */
using System;
using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Acts as a bag item, equipable item and growable entity at once. Every stored progress value
    /// is a plain number, and every table value is fetched on demand from the configuration
    /// containers through the Get_ helpers below.
    /// </summary>
    public class WeaponDataEntity : IBaseDataItem, IBagItem, IEquipable, IGrowableExp, IGrowableLevel, IGrowableStarLevel, IGrowableSuperLevel
    {
        //武器基础数据
        private Deploy.WEAPON BaseData;
        //强化等级
        private IndexableDataAccessor<Deploy.WEAPON_GROWTH_LV> _levelDataContainer;
         //星级
        private IndexableDataAccessor<Deploy.WEAPON_GROWTH_STAR> _starLevelDataContainer;
        //超级等级
        private IndexableDataAccessor<Deploy.WEAPON_GROWTH_SUPER_LV> _superLevelDataContainer;
        //攻击升级等级
        private uint mCurrentAttackLv;
        //弹夹升级等级
        private uint mCurrentMaxMagazineNumLv;
        //射击距离升级等级
        private uint mCurrentShootDistLv;
        //特殊弹药升级等级
        private uint mCurrentBuffLv;


        /// <summary>
        /// Selects one of four independent upgrade tracks. Each value's number matches the
        /// MaxLevelList slot that UpLevelWeapon, IsMaxLevel and the Next* getters use for it:
        /// Attack 0, MaxMagazineNum 1, ShootDist 2, Buff 3.
        /// </summary>
        public enum EWeaponUplvOption
        {
            EWO_Attack = 0,
            EWO_MaxMagazineNum,
            EWO_ShootDist,
            EWO_Buff
        }

        public enum SkillActiveType
        {
            /// <summary>
            /// 直接激活
            /// </summary>
            Direct = 1,
            /// <summary>
            /// 低于要求星级的情况下使用
            /// </summary>
            UnderStarLevel = 2,
        }
        /// <summary>
        /// 背包使用　lv=经验
        /// </summary>
        public WeaponDataEntity(ulong _bagID, string _resID, uint _levelFactor, uint _superLevel, uint _starLevel, bool _growthLevelByExp = false)
        {
            // The resource id is written straight to _ID rather than through ResID. The caches are
            // still empty on a new object, so nothing needs resetting, and the managed-id check
            // does not apply.
            BagID = _bagID;
            _ID = _resID;
            // Star level must be set before any level assignment, because the CurrentLevel setter
            // clamps to CurrentLevelLimit, which is read from the growth row of the current star.
            CurrentStarLevel = _starLevel;
            // The flag is assigned before CurrentExp below so the CurrentExp setter sees the
            // caller's choice rather than the field initializer.
            growthLevelByExp = _growthLevelByExp;
            // With growthLevelByExp the factor is treated as accumulated experience and the level
            // is derived from it; otherwise the factor is the level itself and is only clamped.
            if (growthLevelByExp)
            {
                CurrentLevel = InitialLevel;
                // Assigning CurrentExp runs the setter's level walk from InitialLevel, so the
                // explicit level assignment above is overwritten by the derived level.
                CurrentExp = _levelFactor;
            }
            else
            {
                // The setter clamps to both MaxLevel and the star's level limit. For example, 35
                // with a star limit of 20 is stored as 20.
                CurrentLevel = _levelFactor;
            }
            // Set last so its clamp against CurrentSuperLevelLimit uses the star row chosen above.
            CurrentSuperLevel = _superLevel;
        }
        /// <summary>
        /// 背包使用
        /// </summary>
        /// <param name="item"></param>
        public WeaponDataEntity(VALLANIA.DT_AVATAR_ITEM item):this(item.id, item.itemid, item.exp, item.superLv, item.star, true)
        {
        }

        /// <summary>
        /// Chains with BagReversedID.Unused. Such an entity is not treated as managed, so its ResID
        /// can later be changed without the setter throwing.
        /// </summary>
        public WeaponDataEntity(string _resID, uint _level, uint _superLevel, uint _starLevel, bool _growthLevelByExp = false) : this(BagReversedID.Unused, _resID, _level, _superLevel, _starLevel, _growthLevelByExp)
        {

        }
        /// <summary>
        /// 商店使用
        /// </summary>
        /// <param name="_resID"></param>
        public WeaponDataEntity(string _resID)
        {
            // _ID is assigned before the Initial* values are read, because those getters go
            // through Get_WEAPON, which looks the row up by ResID.
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = _resID;
            CurrentStarLevel = InitialStarLevel;
            CurrentLevel = InitialLevel;
            CurrentSuperLevel = InitialSuperLevel;
        }
        /// <summary>
        /// 意图用于展示界面，摄像头外部等场景
        /// </summary>
        /// <param name="_resID"></param>
        /// <param name="lv"></param>
        public WeaponDataEntity(string _resID, uint lv)
        {
            // The given level still passes through the setter, so it is capped by MaxLevel and by
            // the level limit of the initial star.
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = _resID;
            CurrentStarLevel = InitialStarLevel;
            CurrentLevel = lv;
            CurrentSuperLevel = InitialSuperLevel;
        }
        /// <summary>
        /// 意图用于展示界面，摄像头外部等场景
        /// </summary>
        /// <param name="resID"></param>
        public WeaponDataEntity(string resID, uint cAttackLv, uint cMaxMagazineNumLv, uint cShootDistLv, uint cBuffLv)
        {
            // Same starting star, level and super level as the shop constructor; this one also
            // fills the four upgrade tracks.
            growthLevelByExp = false;
            BagID = BagReversedID.Unused;
            _ID = resID;
            CurrentStarLevel = InitialStarLevel;
            CurrentLevel = InitialLevel;
            CurrentSuperLevel = InitialSuperLevel;
            // Track levels are stored as given with no clamp against MaxLevelList. Other
            // constructors leave them at 0.
            mCurrentAttackLv = cAttackLv;
            mCurrentMaxMagazineNumLv = cMaxMagazineNumLv;
            mCurrentShootDistLv = cShootDistLv;
            mCurrentBuffLv = cBuffLv;
        }
        #region  V2
        /// <summary>
        /// Each of these four properties calls its Get_ helper on every access, so the returned row
        /// always matches the current ResID and current star, level or super level.
        /// </summary>
        [System.ComponentModel.Description("WEAPON")]
        public Deploy.WEAPON _WEAPON
        {
            get { return Get_WEAPON(); }
        }
        [System.ComponentModel.Description("WEAPON_GROWTH_STAR")]
        public Deploy.WEAPON_GROWTH_STAR _WEAPON_GROWTH_STAR
        {
            get { return Get_WEAPON_GROWTH_STAR(); }
        }
        [System.ComponentModel.Description("WEAPON_GROWTH_LV")]
        public Deploy.WEAPON_GROWTH_LV _WEAPON_GROWTH_LV
        {
            get { return Get_WEAPON_GROWTH_LV(); }
        }
        [System.ComponentModel.Description("WEAPON_GROWTH_SUPER_LV")]
        public Deploy.WEAPON_GROWTH_SUPER_LV _WEAPON_GROWTH_SUPER_LV
        {
            get { return Get_WEAPON_GROWTH_SUPER_LV(); }

        }
        /*WEAPON表字段*/
        /// <summary>
        /// 武器资源ID
        /// </summary>
        [System.ComponentModel.Description("武器资源ID")]
        public string ID
        {
            // Comes from the loaded row, not from ResID, although ResID is the key used to load
            // that row.
            get { return _WEAPON.ID; }
        }
        /// <summary>
        /// 武器类型0=速射1=范围2=狙击3=近战
        /// </summary>
        [System.ComponentModel.Description("武器类型0=速射1=范围2=狙击3=近战")]
        public Deploy.WeaponType Type
        {
            get { return _WEAPON.Type; }
        }
        /// <summary>
        /// 武器价值越大越好0为最小价值
        /// </summary>
        [System.ComponentModel.Description("武器价值越大越好0为最小价值")]
        public uint value
        {
            get { return _WEAPON.value; }
        }
        /// <summary>
        /// 展示位置
        /// </summary>
        [System.ComponentModel.Description("展示位置")]
        public Deploy.MyVector3 ShowPos
        {
            get { return _WEAPON.ShowPos; }
        }
        /// <summary>
        /// 展示比例
        /// </summary>
        [System.ComponentModel.Description("展示比例")]
        public Deploy.MyVector3 ShowScale
        {
            get { return _WEAPON.ShowScale; }
        }
        /// <summary>
        /// 武器名字
        /// </summary>
        [System.ComponentModel.Description("武器名字")]
        public string Name
        {
            get { return _WEAPON.Name; }
        }
        /// <summary>
        /// 武器描述
        /// </summary>
        [System.ComponentModel.Description("武器描述")]
        public string Description
        {
            get { return _WEAPON.Description; }
        }
        /// <summary>
        /// 背包Icon
        /// </summary>
        [System.ComponentModel.Description("背包Icon")]
        public string BagIcon
        {
            get { return _WEAPON.BagIcon; }
        }
        /// <summary>
        /// 品质0；白色1；绿色2；蓝色3；紫色4；橙色
        /// </summary>
        [System.ComponentModel.Description("品质0；白色1；绿色2；蓝色3；紫色4；橙色")]
        public uint QualityValue
        {
            get { return _WEAPON.QualityValue; }
        }

        /// <summary>
        /// 手持类型1:主手2:副手3：战略道具4：基础
        /// </summary>
        [System.ComponentModel.Description("手持类型1:主手2:副手3：战略道具4：基础")]
        public uint HandType
        {
            get { return _WEAPON.HandType; }
        }
        /// <summary>
        /// 武器数值类型
        /// </summary>
        [System.ComponentModel.Description("武器数值类型")]
        public string NumericalType
        {
            get { return _WEAPON.NumericalType; }
        }
        /// <summary>
        /// 最大堆叠数量
        /// </summary>
        [System.ComponentModel.Description("最大堆叠数量")]
        public uint StackNumber
        {
            get { return _WEAPON.StackNumber; }
        }
        /// <summary>
        /// 射速客户端显示用，代表每秒射出子弹数量
        /// </summary>
        [System.ComponentModel.Description("射速客户端显示用，代表每秒射出子弹数量")]
        public string ShootSpeed
        {
            get { return _WEAPON.ShootSpeed; }
        }
        /// <summary>
        /// 射击距离
        /// </summary>
        [System.ComponentModel.Description("射击距离")]
        public uint ShootDist
        {
            get { return _WEAPON.ShootDist; }
        }
        /// <summary>
        /// 索敌距离
        /// </summary>
        [System.ComponentModel.Description("索敌距离")]
        public uint SearchDist
        {
            get { return _WEAPON.SearchDist; }
        }
        /// <summary>
        /// 弹夹容量
        /// </summary>
        [System.ComponentModel.Description("弹夹容量")]
        public uint MagazineBullets
        {
            get { return _WEAPON.MagazineBullets; }
        }
        /// <summary>
        /// 移动速度加成(精度0.01)
        /// </summary>
        [System.ComponentModel.Description("移动速度加成(精度0.01)")]
        public int SpeedBonus
        {
            get { return _WEAPON.SpeedBonus; }
        }
        /// <summary>
        /// 攻击移动速度，影响某些武器攻击时可移动，此为武器攻击状态对移动速度的影响
        /// </summary>
        [System.ComponentModel.Description("攻击移动速度影响某些武器攻击时可移动，此为武器攻击状态对移动速度的影响")]

        public int AttackSpeedBonus
        {
            get { return _WEAPON.AttackSpeedBonus; }
        }
        /// <summary>
        /// 初始星级
        /// </summary>
        [System.ComponentModel.Description("初始星级")]
        public uint InitialStarLevel
        {
            // Read by the shop and display constructors as the starting star and by the star
            // accessor as its lower bound.
            get { return _WEAPON.InitialStarLevel; }
        }
        /// <summary>
        /// 最大星级
        /// </summary>
        [System.ComponentModel.Description("最大星级")]
        public uint MaxStarLevel
        {
            get { return _WEAPON.MaxStarLevel; }
        }
        /// <summary>
        /// 初始经验
        /// </summary>
        [System.ComponentModel.Description("初始经验")]
        public uint InitialExp
        {
            get { return _WEAPON.InitialExp; }
        }
        /// <summary>
        /// 初始强化等级
        /// </summary>
        [System.ComponentModel.Description("初始强化等级")]
        public uint InitialLevel
        {
            // Starting point of the experience walk in the CurrentExp setter and the point where
            // CurrentLevelLeastExp returns 0.
            get { return _WEAPON.InitialLevel; }
        }
        /// <summary>
        /// 最大强化等级
        /// </summary>
        [System.ComponentModel.Description("最大强化等级")]
        public uint MaxLevel
        {
            get { return _WEAPON.MaxLevel; }
        }
        /// <summary>
        /// 新版武器系统最大强化等级【攻击， 弹药，射击距离， buff】
        /// </summary>
        [System.ComponentModel.Description("新版武器系统最大强化等级攻击 弹药 射击距离 buff")]
        public System.Collections.Generic.List<uint> MaxLevelList
        {
            // Holds the four upgrade-track caps, indexed by the numeric value of
            // EWeaponUplvOption.
            get { return _WEAPON.MaxLevelList; }
        }
        /// <summary>
        /// 初始超级强化等级
        /// </summary>
        [System.ComponentModel.Description("初始超级强化等级")]
        public uint InitialSuperLevel
        {
            get { return _WEAPON.InitialSuperLevel; }
        }
        /// <summary>
        /// 最大超级强化等级
        /// </summary>
        [System.ComponentModel.Description("最大超级强化等级")]
        public uint MaxSuperLevel
        {
            get { return _WEAPON.MaxSuperLevel; }
        }
        /// <summary>
        /// 星级成长表索引头
        /// </summary>
        [System.ComponentModel.Description("星级成长表索引头")]
        public uint StarLevelGrowthIndex
        {
            // Passed with the initial and maximum star levels when the star accessor is first
            // built.
            get { return _WEAPON.StarLevelGrowthIndex; }
        }
        /// <summary>
        /// 等级成长表索引头
        /// </summary>
        [System.ComponentModel.Description("等级成长表索引头")]
        public uint LevelGrowthIndex
        {
            get { return _WEAPON.LevelGrowthIndex; }
        }
        /// <summary>
        /// 超级等级成长表索引头
        /// </summary>
        [System.ComponentModel.Description("超级等级成长表索引头")]
        public uint SuperLevelGrowthIndex
        {
            get { return _WEAPON.SuperLevelGrowthIndex; }
        }
        /// <summary>
        /// 超级强化成功率（千分比）
        /// </summary>
        [System.ComponentModel.Description("超级强化成功率（千分比）")]
        public uint SuperLevelGrowthChance
        {
            get { return _WEAPON.SuperLevelGrowthChance; }
        }
        /// <summary>
        /// 解锁条件
        /// </summary>
        [System.ComponentModel.Description("解锁条件")]
        public string Condition
        {
            get { return _WEAPON.Condition; }
        }
        /// <summary>
        /// 解锁类型0=默认获得1=通关解锁2=直接解锁
        /// </summary>
        [System.ComponentModel.Description("解锁类型0=默认获得1=通关解锁2=直接解锁")]
        public uint UnLockDiamond
        {
            get { return _WEAPON.UnLockDiamond; }
        }
        /// <summary>
        /// 武器获得类型1：默认获得={类型，空，空}2：vip限制={类型，VIP等级，显示文字ID}3.礼包获得={类型，跳转礼包ID，显示文字ID}4.签到获得={类型，空，显示文字ID}5.活动获得={类型，活动ID，显示文字ID}
        /// </summary>
        [System.ComponentModel.Description("武器获得类型1：默认获得={类型，空，空}2：vip限制={类型，VIP等级，显示文字ID}3.礼包获得={类型，跳转礼包ID，显示文字ID}4.签到获得={类型，空，显示文字ID}5.活动获得={类型，活动ID，显示文字ID}")]
        public Deploy.GetType GetType
        {
            get { return _WEAPON.GetType; }
        }
        /// <summary>
        /// 武器购买类型1: 默认2：金币3：钻石4：成就币5：pvp币
        /// </summary>
        [System.ComponentModel.Description("武器购买类型1: 默认2：金币3：钻石4：成就币5：pvp币")]
        public uint UnLockType
        {
            get { return _WEAPON.UnLockType; }
        }
        /// <summary>
        /// 购买花费
        /// </summary>
        [System.ComponentModel.Description("购买花费")]
        public uint UnLockSpend
        {
            get { return _WEAPON.UnLockSpend; }
        }
        /// <summary>
        /// 掉落武器特效
        /// </summary>
        [System.ComponentModel.Description("掉落武器特效")]
        public string DropEffect
        {
            get { return _WEAPON.DropEffect; }
        }
        /// <summary>
        /// 付费编号
        /// </summary>
        [System.ComponentModel.Description("付费编号")]
        public string BillingID
        {
            get { return _WEAPON.BillingID; }
        }
        /// <summary>
        /// 武器对应映射表ID
        /// </summary>
        [System.ComponentModel.Description("武器对应映射表ID")]
        public string ItemMapId
        {
            get { return _WEAPON.ItemMapId; }
        }
        /// <summary>
        /// 所需碎片数量
        /// </summary>
        [System.ComponentModel.Description("所需碎片数量")]
        public uint PieceNum
        {
            get { return _WEAPON.PieceNum; }
        }
        /// <summary>
        /// 购买获得icon
        /// </summary>
        [System.ComponentModel.Description("购买获得icon")]
        public string Icon
        {
            get { return _WEAPON.Icon; }

        }
        /// <summary>
        /// 购买后隐藏礼包，没有填999{广告ID，礼包ID}
        /// </summary>
        [System.ComponentModel.Description("购买后隐藏礼包，没有填999{广告ID，礼包ID}")]
        public Deploy.MaterialItem HideAdd
        {
            get { return _WEAPON.HideAdd; }
        }
        /// <summary>
        /// 是否能手动瞄准
        /// </summary>
        [System.ComponentModel.Description("是否能手动瞄准")]
        public uint ManualAim
        {
            get { return _WEAPON.ManualAim; }
        }
        /// <summary>
        /// 武器特性描述
        /// </summary>
        [System.ComponentModel.Description("武器特性描述")]
        public System.Collections.Generic.List<string> Ability
        {
            get { return _WEAPON.Ability; }
        }
        /// <summary>
        /// 武器适用章节描述
        /// </summary>
        [System.ComponentModel.Description("武器适用章节描述")]
        public string Hint
        {
            get { return _WEAPON.Hint; }
        }
        /*WEAPON_GROWTH_STAR表字段*/

        /// <summary>
        /// 星级索引
        /// </summary>
        [System.ComponentModel.Description("星级索引")]
        public uint ID__WEAPON_GROWTH_STAR
        {
            // Every property in this group forwards a field of the star growth row selected by
            // CurrentStarLevel, so its value changes whenever the star changes.
            get { return _WEAPON_GROWTH_STAR.ID; }
        }

        /// <summary>
        /// WeaponID
        /// </summary>
        [System.ComponentModel.Description("WeaponID")]
        public string WeaponID__WEAPON_GROWTH_STAR
        {
            get { return _WEAPON_GROWTH_STAR.WeaponID; }
        }

        /// <summary>
        /// 星级
        /// </summary>
        [System.ComponentModel.Description("星级")]
        public uint StarLevel
        {
            get { return _WEAPON_GROWTH_STAR.StarLevel; }
        }

        /// <summary>
        /// 模型预知件
        /// </summary>
        [System.ComponentModel.Description("模型预知件")]
        public string Prefab
        {
            get { return _WEAPON_GROWTH_STAR.Prefab; }
        }

        /// <summary>
        /// 战斗力
        /// </summary>
        [System.ComponentModel.Description("战斗力")]
        public uint FightPoint__WEAPON_GROWTH_STAR
        {
            get { return _WEAPON_GROWTH_STAR.FightPoint; }
        }

        /// <summary>
        /// 重量
        /// </summary>
        [System.ComponentModel.Description("重量")]
        public uint Weight
        {
            get { return _WEAPON_GROWTH_STAR.Weight; }
        }

        /// <summary>
        /// 升到下一星级需要金币数
        /// </summary>
        [System.ComponentModel.Description("升到下一星级需要金币数")]
        public uint Gold__WEAPON_GROWTH_STAR
        {
            get { return _WEAPON_GROWTH_STAR.Gold; }
        }

        /// <summary>
        /// 升到下一级需要的材料
        /// </summary>
        [System.ComponentModel.Description("升到下一级需要的材料")]
        public System.Collections.Generic.List<Deploy.MaterialItem> MaterialToNext
        {
            get { return _WEAPON_GROWTH_STAR.MaterialToNext; }
        }

        /// <summary>
        /// 等级上限
        /// </summary>
        [System.ComponentModel.Description("等级上限")]
        public uint CurrentLevelLimit
        {
            // The cap the CurrentLevel setter applies for the current star. The show-level getters
            // also compare the current star's cap with the previous star's cap.
            get { return _WEAPON_GROWTH_STAR.CurrentLevelLimit; }
        }

        /// <summary>
        /// 超级等级上限
        /// </summary>
        [System.ComponentModel.Description("超级等级上限")]
        public uint CurrentSuperLevelLimit
        {
            // Upper bound applied by the CurrentSuperLevel setter on top of MaxSuperLevel.
            get { return _WEAPON_GROWTH_STAR.CurrentSuperLevelLimit; }
        }

        /// <summary>
        /// Buff列表 用于客户端描述，注意这里的buff不是游戏内的最后数值buff，是客户端描述的buff
        /// </summary>
        [System.ComponentModel.Description("Buff列表")]
        public System.Collections.Generic.List<string> BuffList
        {
            get { return _WEAPON_GROWTH_STAR.BuffList; }
        }

        /// <summary>
        /// 附加属性描述
        /// </summary>
        [System.ComponentModel.Description("附加属性描述")]
        public System.Collections.Generic.List<string> BuffInfo
        {
            get { return _WEAPON_GROWTH_STAR.BuffInfo; }
        }
        /*WEAPON_GROWTH_LV表字段*/

        /// <summary>
        /// 成长索引
        /// </summary>
        [System.ComponentModel.Description("成长索引")]
        public uint ID__WEAPON_GROWTH_LV
        {
            // Every property in this group forwards a field of the level growth row selected by
            // CurrentLevel.
            get { return _WEAPON_GROWTH_LV.ID; }
        }

        /// <summary>
        /// WeaponID
        /// </summary>
        [System.ComponentModel.Description("WeaponID")]
        public string WeaponID__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.WeaponID; }
        }

        /// <summary>
        /// 等级
        /// </summary>
        [System.ComponentModel.Description("等级")]
        public uint Level__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.Level; }
        }

        /// <summary>
        /// 到下一级需要的金钱（消耗一个材料需要的金钱）
        /// </summary>
        [System.ComponentModel.Description("到下一级需要的金钱（消耗一个材料需要的金钱）")]
        public uint Gold__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.Gold; }
        }

        /// <summary>
        /// 升到下级的总经验（累计到此值即升到该等级）
        /// </summary>
        [System.ComponentModel.Description("升到下级的总经验（累计到此值即升到该等级）")]
        public uint Exp
        {
            // The CurrentExp setter compares this with the stored experience to decide whether to
            // step up one more level.
            get { return _WEAPON_GROWTH_LV.Exp; }
        }

        /// <summary>
        /// 战斗力
        /// </summary>
        [System.ComponentModel.Description("战斗力")]
        public uint FightPoint__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.FightPoint; }
        }

        /// <summary>
        /// 弹药上限
        /// </summary>
        [System.ComponentModel.Description("弹药上限")]
        public Deploy.ExtraExpInfo MaxMagazineNum
        {
            // Both ExtraExpInfo fields are used elsewhere: TargetType as the magazine value and
            // Value as the upgrade cost.
            get { return _WEAPON_GROWTH_LV.MaxMagazineNum; }
        }

        /// <summary>
        /// 物理攻击
        /// </summary>
        [System.ComponentModel.Description("物理攻击")]
        public Deploy.ExtraExpInfo PhysicalAttack__WEAPON_GROWTH_LV
        {
            // Its TargetType is the physical part of CurAttack, PhysicalAttack and
            // CurrentAttackValue; its Value is read as the attack upgrade cost.
            get { return _WEAPON_GROWTH_LV.PhysicalAttack; }
        }

        /// <summary>
        /// 冰冻攻击
        /// </summary>
        [System.ComponentModel.Description("冰冻攻击")]
        public uint IceAttack__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.IceAttack; }
        }

        /// <summary>
        /// 冰冻buff
        /// </summary>
        [System.ComponentModel.Description("冰冻buff")]
        public uint IceBuff
        {
            get { return _WEAPON_GROWTH_LV.IceBuff; }
        }

        /// <summary>
        /// 火焰攻击
        /// </summary>
        [System.ComponentModel.Description("火焰攻击")]
        public uint FireAttack__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.FireAttack; }
        }

        /// <summary>
        /// 火焰buff
        /// </summary>
        [System.ComponentModel.Description("火焰buff")]
        public uint FireBuff
        {
            get { return _WEAPON_GROWTH_LV.FireBuff; }
        }

        /// <summary>
        /// 雷电攻击
        /// </summary>
        [System.ComponentModel.Description("雷电攻击")]
        public uint ThunderAttack__WEAPON_GROWTH_LV
        {
            get { return _WEAPON_GROWTH_LV.ThunderAttack; }
        }

        /// <summary>
        /// 雷电buff
        /// </summary>
        [System.ComponentModel.Description("雷电buff")]
        public uint ThunderBuff
        {
            get { return _WEAPON_GROWTH_LV.ThunderBuff; }
        }

        /// <summary>
        /// 射击距离
        /// </summary>
        [System.ComponentModel.Description("射击距离")]
        public Deploy.ShootDistance ShootDistance
        {
            // Distance is read as the range value and Cost as the range upgrade cost by the
            // shoot-distance track getters.
            get { return _WEAPON_GROWTH_LV.ShootDistance; }
        }

        /// <summary>
        /// Buff
        /// </summary>
        [System.ComponentModel.Description("Buff")]
        public Deploy.MaterialItem WeaponCore
        {
            // For the buff track, ID is read as the value and Number as the cost.
            get { return _WEAPON_GROWTH_LV.WeaponCore; }
        }
        /*WEAPON_GROWTH_SUPER_LV表字段*/

        /// <summary>
        /// 成长索引
        /// </summary>
        [System.ComponentModel.Description("成长索引")]
        public uint ID__WEAPON_GROWTH_SUPER_LV
        {
            // Every property in this group forwards a field of the super level growth row selected
            // by CurrentSuperLevel.
            get { return _WEAPON_GROWTH_SUPER_LV.ID; }
        }

        /// <summary>
        /// WeaponID
        /// </summary>
        [System.ComponentModel.Description("WeaponID")]
        public string WeaponID__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.WeaponID; }
        }

        /// <summary>
        /// 等级
        /// </summary>
        [System.ComponentModel.Description("等级")]
        public uint Level__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.Level; }
        }

        /// <summary>
        /// 到下一级需要的金钱
        /// </summary>
        [System.ComponentModel.Description("到下一级需要的金钱")]
        public uint Gold__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.Gold; }
        }

        /// <summary>
        /// 物理攻击
        /// </summary>
        [System.ComponentModel.Description("物理攻击")]
        public uint PhysicalAttack__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.PhysicalAttack; }
        }

        /// <summary>
        /// 冰霜攻击
        /// </summary>
        [System.ComponentModel.Description("冰霜攻击")]
        public uint IceAttack__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.IceAttack; }
        }

        /// <summary>
        /// 火焰攻击
        /// </summary>
        [System.ComponentModel.Description("火焰攻击")]
        public uint FireAttack__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.FireAttack; }
        }

        /// <summary>
        /// 雷电攻击
        /// </summary>
        [System.ComponentModel.Description("雷电攻击")]
        public uint ThunderAttack__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.ThunderAttack; }
        }

        /// <summary>
        /// 战斗力
        /// </summary>
        [System.ComponentModel.Description("战斗力")]
        public uint FightPoint__WEAPON_GROWTH_SUPER_LV
        {
            get { return _WEAPON_GROWTH_SUPER_LV.FightPoint; }
        }
        #endregion
        #region Data To Entity
        /// <summary>
        /// 获取武器基础数据
        /// </summary>
        /// <returns>返回武器基础数据</returns>
        private Deploy.WEAPON Get_WEAPON()
        {
            //采用缓存对象 避免重复读取
            if (BaseData == null)
            {
                // The row is fetched once and reused until the ResID setter clears BaseData.
                BaseData = DataContainer<string, Deploy.WEAPON>.Instance[ResID];
            }
            return BaseData;
        }
        #endregion
        /// <summary>
        /// 强化等级根据等级来区分而 ，因此根据当前等级获取强化等级数据
        /// </summary>
        protected IndexableDataAccessor<Deploy.WEAPON_GROWTH_LV> LevelDataContainer
        {
            get
            {
                if (_levelDataContainer == null)
                {
                    // Built once from the base row's initial level, table index head and maximum
                    // level. It is tied to the current ResID, which is why the ResID setter nulls
                    // it.
                    _levelDataContainer = new IndexableDataAccessor<Deploy.WEAPON_GROWTH_LV>(InitialLevel, LevelGrowthIndex, MaxLevel);
                }
                return _levelDataContainer;
            }
        }
        /// <summary>
        /// 获取强化等级
        /// </summary>
        /// <returns>返回当前这类武器的强化等级那一行</returns>
        private Deploy.WEAPON_GROWTH_LV Get_WEAPON_GROWTH_LV()
        {
            // The accessor is indexed with the level at call time, so the row follows every change
            // to CurrentLevel.
            return LevelDataContainer[CurrentLevel];
        }
        /// <summary>
        /// 获取下一级强化等级
        /// </summary>
        /// <returns>返回当前这类武器下一级强化等级那一行</returns>
        private Deploy.WEAPON_GROWTH_LV Get_NEXT_WEAPON_GROWTH_LV()
        {
            // Row one level above the current one; NextAttack and NextMaxMagazineNum preview their
            // values from it.
            return LevelDataContainer[CurrentLevel + 1];
        }

        /// <summary>
        /// 星级根据等级来区分而 ，因此根据当前等级获取强化等级数据
        /// </summary>
        protected IndexableDataAccessor<Deploy.WEAPON_GROWTH_STAR> StarLevelDataContainer
        {
            get
            {
                if (_starLevelDataContainer == null)
                {
                    // Same lazy pattern as the level accessor, with the star table's initial,
                    // index-head and maximum values.
                    _starLevelDataContainer = new IndexableDataAccessor<Deploy.WEAPON_GROWTH_STAR>(InitialStarLevel, StarLevelGrowthIndex, MaxStarLevel);
                }
                return _starLevelDataContainer;
            }
        }
        /// <summary>
        /// 获取星级
        /// </summary>
        /// <returns>返回当前这类武器的星级那一行</returns>
        private Deploy.WEAPON_GROWTH_STAR Get_WEAPON_GROWTH_STAR()
        {
            // Because this reads CurrentStarLevel at call time, getters that briefly assign a
            // different star get that star's row.
            return StarLevelDataContainer[CurrentStarLevel];
        }


        /// <summary>
        /// 超级等级根据等级来区分而 ，因此根据当前等级获取强化等级数据
        /// </summary>
        protected IndexableDataAccessor<Deploy.WEAPON_GROWTH_SUPER_LV> SuperLevelDataContainer
        {
            get
            {
                if (_superLevelDataContainer == null)
                {
                    // Same lazy pattern, bounded by InitialSuperLevel and MaxSuperLevel.
                    _superLevelDataContainer = new IndexableDataAccessor<Deploy.WEAPON_GROWTH_SUPER_LV>(InitialSuperLevel, SuperLevelGrowthIndex, MaxSuperLevel);
                }
                return _superLevelDataContainer;
            }
        }
        /// <summary>
        /// 获取超级等级
        /// </summary>
        /// <returns>返回当前这类武器的超级等级那一行</returns>
        private Deploy.WEAPON_GROWTH_SUPER_LV Get_WEAPON_GROWTH_SUPER_LV()
        {
            return SuperLevelDataContainer[CurrentSuperLevel];
        }
        /// <summary>
        /// 武器当前攻击力
        /// </summary>
        /// <returns>返回武器攻击力</returns>
        public uint CurAttack()
        {
            // Adds the level row's four attack values, taking physical from its TargetType, to the
            // super level row's four. For example, level row 100 physical, 10 ice, 0 fire, 5
            // thunder plus super row 20 physical gives 135, the same total as PhysicalAttack +
            // IceAttack + FireAttack + ThunderAttack.
            return ( PhysicalAttack__WEAPON_GROWTH_LV.TargetType + IceAttack__WEAPON_GROWTH_LV + FireAttack__WEAPON_GROWTH_LV + ThunderAttack__WEAPON_GROWTH_LV
                + PhysicalAttack__WEAPON_GROWTH_SUPER_LV + IceAttack__WEAPON_GROWTH_SUPER_LV + ThunderAttack__WEAPON_GROWTH_SUPER_LV + FireAttack__WEAPON_GROWTH_SUPER_LV );
        }

        /// <summary>
        /// 武器当前威力
        /// </summary>
        /// <returns>返回武器威力</returns>
        public uint CurDamage()
        {
            // Unlike CurAttack, the physical part comes from CurrentAttackValue, the level row at
            // the attack track level, not at CurrentLevel. The elemental parts still combine the
            // CurrentLevel row and the super row.
            return CurrentAttackValue + FireAttack + IceAttack + ThunderAttack;
        }

        /// <summary>
        /// 武器下一级攻击力
        /// </summary>
        /// <returns>返回武器攻击力</returns>
        public uint NextAttack()
        {
            // Reads the level row above the current one for all four level values while keeping
            // the current super level row. Each Get_NEXT call looks the row up again.
            return (Get_NEXT_WEAPON_GROWTH_LV().PhysicalAttack.TargetType + Get_NEXT_WEAPON_GROWTH_LV().IceAttack + Get_NEXT_WEAPON_GROWTH_LV().ThunderAttack + Get_NEXT_WEAPON_GROWTH_LV().FireAttack
                + PhysicalAttack__WEAPON_GROWTH_SUPER_LV + IceAttack__WEAPON_GROWTH_SUPER_LV + ThunderAttack__WEAPON_GROWTH_SUPER_LV + FireAttack__WEAPON_GROWTH_SUPER_LV);
        }

        /// <summary>
        /// 下一等级弹药上限
        /// </summary>
        public uint NextMaxMagazineNum
        {
            get
            {
                // Only the TargetType of the next row's magazine info is shown; its Value is the
                // cost field.
                return Get_NEXT_WEAPON_GROWTH_LV().MaxMagazineNum.TargetType;
            }
        }

        /// <summary>
        /// Each shown constructor assigns this. When false, the CurrentExp setter only stores the
        /// number and leaves CurrentLevel alone.
        /// </summary>
        bool growthLevelByExp = true;
        /// <summary>
        /// 武器在背包中的ID
        /// </summary>
        public ulong BagID { get; set; }
        /// <summary>
        /// 背包中武器资源ID_
        /// </summary>        
        string _ID = "";
        /// <summary>
        /// Key for the WEAPON row lookup and, through that row, for all three growth accessors.
        /// </summary>
        public string ResID
        {
            get { return _ID; }
            set
            {
                // An entity whose BagID is not BagReversedID.Unused may not switch weapons.
                // Assigning the same id is still allowed because of the inequality test.
                if (_ID != value && BagID != BagReversedID.Unused)
                {
                    throw new Exception("do not change the managed weapon's id!" + value);
                }
                // Dropping the cached row and accessors makes the next read reload everything for
                // the new id; without it, stale rows of the old weapon would be returned.
                if (_ID != value)
                {
                    _ID = value;
                    BaseData = null;
                    _levelDataContainer = null;
                    _starLevelDataContainer = null;
                    _superLevelDataContainer = null;
                }
            }
        }

        /// <summary>
        /// Direct numeric cast of the table's quality number to QualityType.
        /// </summary>
        public QualityType Quality
        {
            get
            {
                return (QualityType)QualityValue;
            }
        }


        /// <summary>
        /// The table's hand type number is cast straight to DataType.
        /// </summary>
        public DataType ItemType
        {
            get
            {
                return (DataType)HandType;
            }
        }

        /// <summary>
        /// 1 by default 
        /// </summary>
        public uint CurrentNumber
        {
            // Constant 1, so a weapon entity never counts as a stack.
            get { return 1u; }
        }

        /// <summary>
        ///  insulation function 
        /// </summary>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public uint GetExpOfProvide(DataType targetType)
        {
            // targetType is ignored. The result is stored experience plus the table's initial
            // experience, for example 300 + 50 = 350.
            return CurrentExp + InitialExp;
        }

        /// <summary>
        /// 不现实
        /// </summary>
        public uint Price
        {
            // Constant 0 for weapons.
            get { return 0; }
        }

        /// <summary>
        /// 现在星级
        /// </summary>
        public uint CurrentStarLevel
        {
            // Plain auto-property with no clamp. Changing it swaps the star row and thus
            // CurrentLevelLimit, but it does not re-clamp the stored CurrentLevel; reassigning
            // CurrentExp or CurrentLevel does.
            get;
            set;
        }

        /// <summary>
        /// 等级
        /// </summary>
        uint _currentLevel = 0;
        /// <summary>
        /// Returns the weapon's maximum star, not a per-star value.
        /// </summary>
        public uint CurrentStarLevelLimit
        {
            get
            {
                return MaxStarLevel;
            }
        }


        /// <summary>
        /// The setter stores min(value, MaxLevel, CurrentLevelLimit), so with MaxLevel 60 and a
        /// star limit of 20, assigning 35 stores 20. Raising the star later does not lift the
        /// stored value by itself.
        /// </summary>
        public uint CurrentLevel
        {
            get { return _currentLevel; }
            //根据当前级别数值最大值修改
            set { _currentLevel = (uint)(Math.Min(Math.Min(value, MaxLevel), CurrentLevelLimit)); }
        }
        /// <summary>
        /// 经验最终计算的级别
        /// </summary>
        public uint RealLevel
        {
            get
            {
                // RealLevel is the level the experience alone would reach with no star cap.
                uint backupStarLevel = CurrentStarLevel;

                // Switching to the maximum star lifts CurrentLevelLimit as high as the table
                // allows, so the following self-assignment of CurrentExp reruns the setter's walk
                // with that cap.
                CurrentStarLevel = MaxStarLevel;

                //实际级别，最多级别
                CurrentExp = CurrentExp;
                // Captured while the star is still at maximum, before it is restored below.
                uint ret = CurrentLevel;

                // Restores the caller's star.
                CurrentStarLevel =  backupStarLevel;
                // Reruns the walk under the restored star. Without it, CurrentLevel would keep the
                // uncapped value from the maximum-star pass. When growthLevelByExp is false the
                // setter does not walk, so RealLevel is just CurrentLevel.
                CurrentExp = CurrentExp;

                return  ret;
            }
        }
        /// <summary>
        /// 本星级显示的从1开始的level，用于战术背包和背包中显示其进阶情况
        /// </summary>
        public uint CurrentShowLevel
        {
            get
            {
                // At star 1 the shown level is the real level capped at this star's limit.
                if (CurrentStarLevel == 1)
                    return (uint)Math.Min(RealLevel, CurrentLevelLimit);

                // Lowers the star by one just long enough to read the previous star's level cap,
                // then restores it.
                var backupStarLevel = CurrentStarLevel;
                CurrentStarLevel -= 1;
                var backupLimit = CurrentLevelLimit;
                CurrentStarLevel = backupStarLevel;
                // Counts levels within this star from 1. With a previous cap of 20, a current cap
                // of 40 and a real level of 27, the result is 27 - 20 + 1 = 8. The cap on the next
                // line is 21, so 50 gives 21. In an unchecked context a real level below 20 wraps
                // the unsigned difference to a negative int, which Math.Max lifts to 1.
                var showLevel = Math.Max(1, (int)(RealLevel - backupLimit+1)) ;
                return (uint)Math.Min(showLevel, ( CurrentLevelLimit - backupLimit + 1));
            }
        }
        /// <summary>
        /// 本星级能显示的级别数量（可能存在因为成长数值问题出现了比显示允许数量大的溢出问题）级别
        /// </summary>
        public uint CurrentShowLevelLimit
        {
            get
            {
                // At star 1 the whole level cap of that star is shown.
                if (CurrentStarLevel == 1)
                    return ( CurrentLevelLimit);

                // Same temporary one-star drop as CurrentShowLevel to read the previous cap.
                var backupStarLevel = CurrentStarLevel;
                CurrentStarLevel = CurrentStarLevel - 1;
                var backupLimit = CurrentLevelLimit;
                CurrentStarLevel = backupStarLevel;
                // Number of levels this star adds: a previous cap of 20 and a current cap of 40
                // give 21 slots, matching the upper bound of CurrentShowLevel.
                return CurrentLevelLimit-backupLimit + 1;
            }
        }
        /// <summary>
        /// 溢出数值
        /// </summary>
        public uint CurrentOverflowShowLevel
        {
            get
            {
                if (CurrentStarLevel == 1)
                {
                    // Levels the experience reaches beyond the current star's cap, never below 0.
                    // For example, a real level of 25 with a cap of 20 gives 5.
                    var overflowLevel =  (int)(RealLevel - CurrentLevelLimit);
                    return (uint)(overflowLevel < 0 ? 0 : overflowLevel);
                }
                else
                {
                   // Higher stars add one to the same difference. With a cap of 40, a real level
                   // of 45 gives 6, while 30 gives -10 + 1 = -9, which becomes 0.
                   var  overflowLevel = (int)(RealLevel - CurrentLevelLimit) + 1;
                   return (uint) (overflowLevel < 0 ? 0 : overflowLevel);

                }
            }
        }
        /// <summary>
        /// Builds a description list as long as the maximum star's BuffInfo. Each slot that a star
        /// at or above the current one fills comes from the lowest such star.
        /// </summary>
        public System.Collections.Generic.List<string> BuffInfoOfMaxStarLevel
        {
            get
            {
                var backupStarLevel = CurrentStarLevel;
                this.CurrentStarLevel = MaxStarLevel;
                var tempList = new List<string>(this.BuffInfo);
                // Walks downward from the star below the maximum to the current star, so later
                // iterations overwrite earlier ones. With the current star 2 of 4, where star 4
                // has [a4,b4,c4], star 3 has [a3,b3] and star 2 has [a2], the result is
                // [a2,b3,c4].
                for (var i = MaxStarLevel - 1; i >= backupStarLevel; i--)
                {
                    this.CurrentStarLevel = i;
                    for (int j = 0; j < this.BuffInfo.Count; j++)
                    {
                        // Slots beyond the maximum star's list length are never added, so the
                        // result length stays fixed.
                        if (j < tempList.Count)
                        {
                            tempList[j] = this.BuffInfo[j];
                        }
                    }
                }
                // Restores the real star after the temporary reassignments.
                this.CurrentStarLevel = backupStarLevel;
                return tempList;
            }
        }
        /// <summary>
        /// 超级等级
        /// </summary>
        uint _currentSuperLevel = 0;
        /// <summary>
        /// The setter stores min(value, MaxSuperLevel, CurrentSuperLevelLimit), so 5 with a maximum
        /// of 10 and a star limit of 3 becomes 3.
        /// </summary>
        public uint CurrentSuperLevel
        {
            get { return _currentSuperLevel; }
            set { _currentSuperLevel = (uint)(Math.Min(Math.Min(value, MaxSuperLevel), CurrentSuperLevelLimit)); }
        }
        public bool isEquiped
        {
            // Constant false.
            get { return false; }
        }
        /// <summary>
        /// 战力
        /// </summary>
        public uint FightPoint
        {
            // Sum of the fight points from the level, star and super level rows currently
            // selected.
            get { return FightPoint__WEAPON_GROWTH_LV + FightPoint__WEAPON_GROWTH_STAR + FightPoint__WEAPON_GROWTH_SUPER_LV; }
        }

        /// <summary>
        /// 经验值
        /// / level与exp同步
        /// </summary>
        uint _currentExp = 0;
        /// <summary>
        /// The setter is where experience turns into a level; constructors, RealLevel and the
        /// show-level getters all rely on it.
        /// </summary>
        public uint CurrentExp
        {
            get
            {
                return _currentExp;
            }
            set
            {
                // The raw experience is kept as given even when the derived level is capped.
                _currentExp = value;
                if (growthLevelByExp)
                {
                    // Each assignment restarts from InitialLevel, so lowering experience also
                    // lowers the level.
                    CurrentLevel = InitialLevel;
                    // Steps up while the experience reaches the current row's Exp and both caps
                    // allow it, re-reading Exp from each new row. With rows L1 = 100, L2 = 250 and
                    // L3 = 450 and experience 300, it goes 1 to 2 to 3 and stops at 3.
                    while (_currentExp >= Exp
                        && CurrentLevel < CurrentLevelLimit
                        && CurrentLevel < MaxLevel)
                    {
                        // The loop conditions keep the value under both caps, so the clamping
                        // setter does not cut the step short.
                        CurrentLevel++;
                    }

                    if (CurrentLevel > InitialLevel)
                    {
                        // The row just below the reached level is fetched once for the check
                        // below. The last step up was taken only because that row's Exp was at
                        // most the experience.
                        var lastLvGrowthEntity = this.LevelDataContainer[CurrentLevel - 1];
                        while (0 < CurrentLevel && lastLvGrowthEntity.Exp > _currentExp ) //可能会存在溢出问题--显示级数小于当前星级的最大级数
                        {
                            CurrentLevel--;
                        }

                    }
                }
            }
        }


        /// <summary>
        /// 到达当前级别所需的经验
        /// </summary>
        public uint CurrentLevelLeastExp
        {
            get
            {
                // The initial level needs no experience.
                if (CurrentLevel == InitialLevel)
                {
                    return 0;
                }
                // The row below holds the total needed to reach this level; at level 3 in the
                // example above that is L2's 250.
                var curLvGrowthEntity = this.LevelDataContainer[CurrentLevel - 1];
                return curLvGrowthEntity.Exp;
            }
        }


        /// <summary>
        /// 下一等级所需的经验
        /// </summary>
        public uint NextLevelExp
        {
            get
            {
                // The current row's Exp is the total that must be reached to leave this level.
                return Exp;
            }
        }


        /// <summary>
        /// 升级强化武器等级需要的钱
        /// </summary>
        public uint NextLevelCostGold
        {
            get
            {
                // Gold comes from the row of the current level, not the next one.
                return Gold__WEAPON_GROWTH_LV;
            }
        }

        /// <summary>
        /// 升级强化武器等级需要的钱
        /// </summary>
        public uint NextSuperLevelCostGold
        {
            get
            {
                // Read from the super level row selected by CurrentSuperLevel.
                return Gold__WEAPON_GROWTH_SUPER_LV;
            }
        }
        /// <summary>
        /// 升级星级需要的钱
        /// </summary>
        public uint NextStarLevelCostGold
        {
            get
            {
                // Read from the star row selected by CurrentStarLevel.
                return Gold__WEAPON_GROWTH_STAR;
            }
        }

        /// <summary>
        /// 物理攻击力
        /// </summary>
        public uint PhysicalAttack
        {
            get
            {
                // Level-row physical attack (its TargetType) plus the super level row's physical
                // attack.
                return PhysicalAttack__WEAPON_GROWTH_LV.TargetType + PhysicalAttack__WEAPON_GROWTH_SUPER_LV;
            }
        }

        /// <summary>
        /// 冰冻攻击力
        /// </summary>
        public uint IceAttack
        {
            get
            {
                return IceAttack__WEAPON_GROWTH_LV + IceAttack__WEAPON_GROWTH_SUPER_LV;
            }
        }

        /// <summary>
        /// 火焰攻击力
        /// </summary>
        public uint FireAttack
        {
            get
            {
                // The doubled plus sign is a unary plus, so this is the plain sum of the two fire
                // values.
                return FireAttack__WEAPON_GROWTH_LV + + FireAttack__WEAPON_GROWTH_SUPER_LV;
            }
        }

        /// <summary>
        /// 雷电攻击力
        /// </summary>
        public uint ThunderAttack
        {
            get
            {
                return ThunderAttack__WEAPON_GROWTH_LV + ThunderAttack__WEAPON_GROWTH_SUPER_LV;
            }
        }

        /// <summary>
        /// 当前攻击升级等级 1-n
        /// </summary>
        public uint CurrentAttackLv
        {
            get
            {
                // Track levels only change through the five-value constructor and UpLevelWeapon.
                return mCurrentAttackLv;
            }
        }
        /// <summary>
        /// 当前弹夹升级等级 1-n
        /// </summary>
        public uint CurrentMaxMagazineNumLv
        {
            get
            {
                return mCurrentMaxMagazineNumLv;
            }
        }

        /// <summary>
        /// 当前射击距离升级等级 1-n
        /// </summary>
        public uint CurrentShootDistLv
        {
            get
            {
                return mCurrentShootDistLv;
            }
        }

        /// <summary>
        /// 当前特殊弹药升级等级 1-n
        /// </summary>
        public uint CurrentBuffLv
        {
            get
            {
                return mCurrentBuffLv;
            }
        }

        /// <summary>
        /// 攻击升级最大等级
        /// </summary>
        public uint MaxAttackLv
        {
            get
            {
                // Each Max*Lv getter reads the MaxLevelList slot that matches its
                // EWeaponUplvOption value.
                return MaxLevelList[0];
            }
        }
        /// <summary>
        /// 弹夹升级最大等级
        /// </summary>
        public uint MaxMaxMagazineNumLv
        {
            get
            {
                return MaxLevelList[1];
            }
        }

        /// <summary>
        /// 射击距离升级最大等级
        /// </summary>
        public uint MaxShootDistLv
        {
            get
            {
                return MaxLevelList[2];
            }
        }
        /// <summary>
        /// 特殊弹药升级最大等级
        /// </summary>
        public uint MaxBuffLv
        {
            get
            {
                return MaxLevelList[3];
            }
        }

        /// <summary>
        /// 当前攻击数值
        /// </summary>
        public uint CurrentAttackValue
        {
            get
            {
                // The upgrade tracks share the level growth table. Each reads its own column at
                // its own track level, independent of CurrentLevel.
                var lvEntity = LevelDataContainer[mCurrentAttackLv];
                // TargetType is the attack value; the same row's Value is read as the cost by
                // CurrentAttackCost.
                return lvEntity.PhysicalAttack.TargetType;
            }
        }
        /// <summary>
        /// 当前弹夹数值
        /// </summary>
        public uint CurrentMaxMagazineNumLvValue
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentMaxMagazineNumLv];
                // The magazine track shows the TargetType of the row at its own level.
                return lvEntity.MaxMagazineNum.TargetType;
            }
        }

        /// <summary>
        /// 当前射击距离数值
        /// </summary>
        public float CurrentShootDistValue
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentShootDistLv];
                // Range comes from the ShootDistance field of the row at the range track level.
                return lvEntity.ShootDistance.Distance;
            }
        }
        /// <summary>
        /// 当前弹药数值
        /// </summary>
        public string CurrentBuffValue
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentBuffLv];
                // For the buff track the shown value is the WeaponCore id of its row.
                return lvEntity.WeaponCore.ID;
            }
        }

        /// <summary>
        /// 当前攻击升级费用
        /// </summary>
        public uint CurrentAttackCost
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentAttackLv];
                // Cost of the attack track's current level is the Value half of the same
                // ExtraExpInfo.
                return lvEntity.PhysicalAttack.Value;
            }
        }
        /// <summary>
        /// 当前弹夹升级费用
        /// </summary>
        public uint CurrentMaxMagazineNumCost
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentMaxMagazineNumLv];
                // Value half of the magazine info at the magazine track level.
                return lvEntity.MaxMagazineNum.Value;
            }
        }
        /// <summary>
        /// 当前射击距离升级费用
        /// </summary>
        public uint CurrentShootDistCost
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentShootDistLv];
                // ShootDistance carries its own Cost field, read at the range track level.
                return lvEntity.ShootDistance.Cost;
            }
        }
        /// <summary>
        /// 当前特殊弹药升级费用
        /// </summary>
        public uint CurrentBuffCost
        {
            get
            {
                var lvEntity = LevelDataContainer[mCurrentBuffLv];
                // WeaponCore's Number is used as the buff track's cost.
                return lvEntity.WeaponCore.Number;
            }
        }

        /// <summary>
        /// 下级攻击数值
        /// </summary>
        public uint NextAttackValue
        {
            get
            {
                // Only previews a row when the track is below its cap. At the cap, for example
                // attack level 5 of 5, it returns 0 instead of reading a row.
                if (mCurrentAttackLv < MaxLevelList[0])
                {
                    var lvEntity = LevelDataContainer[mCurrentAttackLv + 1];
                    return lvEntity.PhysicalAttack.TargetType;
                }
                return 0u;
            }
        }

        /// <summary>
        /// 下级弹夹数值
        /// </summary>
        public uint NextMaxMagazineNumLvValue
        {
            get
            {
                // Same cap guard for the magazine track, slot 1.
                if (mCurrentMaxMagazineNumLv < MaxLevelList[1])
                {
                    var lvEntity = LevelDataContainer[mCurrentMaxMagazineNumLv + 1];
                    return lvEntity.MaxMagazineNum.TargetType;
                }
                return 0u;
            }
        }

        /// <summary>
        /// 下级射击距离数值
        /// </summary>
        public float NextShootDistValue
        {
            get
            {
                // Range track uses slot 2 and returns 0f at its cap.
                if (mCurrentShootDistLv < MaxLevelList[2])
                {
                    var lvEntity = LevelDataContainer[mCurrentShootDistLv + 1];
                    return lvEntity.ShootDistance.Distance;
                }
                return 0f;
            }
        }

        /// <summary>
        /// 下级弹药数值
        /// </summary>
        public string NextBuffValue
        {
            get
            {
                // Buff track uses slot 3. Because its value is a string id, the capped case
                // returns the string "0".
                if (mCurrentBuffLv < MaxLevelList[3])
                {
                    var lvEntity = LevelDataContainer[mCurrentBuffLv + 1];
                    return lvEntity.WeaponCore.ID;
                }
                return "0";
            }
        }

        /// <summary>
        /// 下级攻击升级费用
        /// </summary>
        public uint NextAttackCost
        {
            get
            {
                // Next-level costs use the same guard and row as the Next*Value getters; only the
                // field differs.
                if (mCurrentAttackLv < MaxLevelList[0])
                {
                    var lvEntity = LevelDataContainer[mCurrentAttackLv + 1];
                    return lvEntity.PhysicalAttack.Value;
                }
                return 0u;
            }
        }
        /// <summary>
        /// 下级弹夹升级费用
        /// </summary>
        public uint NextMaxMagazineNumCost
        {
            get
            {
                // Magazine cost at the next track level, or 0 once slot 1's cap is reached.
                if (mCurrentMaxMagazineNumLv < MaxLevelList[1])
                {
                    var lvEntity = LevelDataContainer[mCurrentMaxMagazineNumLv + 1];
                    return lvEntity.MaxMagazineNum.Value;
                }
                return 0u;
            }
        }
        /// <summary>
        /// 下级射击距离升级费用
        /// </summary>
        public uint NextShootDistCost
        {
            get
            {
                // Next range cost, or 0 at slot 2's cap.
                if (mCurrentShootDistLv < MaxLevelList[2])
                {
                    var lvEntity = LevelDataContainer[mCurrentShootDistLv + 1];
                    return lvEntity.ShootDistance.Cost;
                }
                return 0u;
            }
        }
        /// <summary>
        /// 下级特殊弹药升级费用
        /// </summary>
        public uint NextBuffCost
        {
            get
            {
                // Next buff cost, read from WeaponCore's Number, or 0 at slot 3's cap.
                if (mCurrentBuffLv < MaxLevelList[3])
                {
                    var lvEntity = LevelDataContainer[mCurrentBuffLv + 1];
                    return lvEntity.WeaponCore.Number;
                }
                return 0u;
            }
        }

        /// <summary>
        /// 武器升级
        /// </summary>
        /// <param name="option">升级选项<see cref="EWeaponUplvOption"/></param>
        /// <returns>升级成功则返回true，否则false，ps:已达最大等级则升级失败</returns>
        public bool UpLevelWeapon(EWeaponUplvOption option)
        {
            // Raises one track by exactly one level if it is below its cap and reports whether it
            // moved. It charges nothing and changes no other state, and an unrecognised option
            // returns false.
            bool retResult = false;
            switch (option)
            {
                case EWeaponUplvOption.EWO_Attack:
                    // Strictly less than, so a track set at or above its cap by the constructor is
                    // never incremented.
                    if (mCurrentAttackLv < MaxLevelList[0])
                    {
                       mCurrentAttackLv++;
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_MaxMagazineNum:
                    if (mCurrentMaxMagazineNumLv < MaxLevelList[1])
                    {
                        mCurrentMaxMagazineNumLv++;
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_ShootDist:
                    if (mCurrentShootDistLv < MaxLevelList[2])
                    {
                        mCurrentShootDistLv++;
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_Buff:
                    if (mCurrentBuffLv < MaxLevelList[3])
                    {
                        mCurrentBuffLv++;
                        retResult = true;
                    }
                    break;
                default:
                    break;
            }
            return retResult;
        }

        /// <summary>
        /// 获取 各个选项的当前升级进度
        /// </summary>
        /// <returns>返回 四个选项的升级进度 0：攻击，1：射击距离，2：弹夹，3：特殊弹药 范围0-1</returns>
        public float[] GetCurUplvProgress()
        {
            // Each entry is (level - 1) / (cap - 1), which treats 1 as the lowest track level;
            // level 3 of 5 gives 0.5. The array order is attack, range, magazine, buff, which
            // differs from the enum order.
            float[] arrayProgress = new float[4] {(float)(mCurrentAttackLv-1) / (float)(MaxLevelList[0] - 1),
                                                    (float)(mCurrentShootDistLv - 1) / (float)(MaxLevelList[2] - 1),
                                                   (float)(mCurrentMaxMagazineNumLv - 1) / (float)(MaxLevelList[1] - 1),
                                                   (float)(mCurrentBuffLv - 1) / (float)(MaxLevelList[3] - 1)};
            return arrayProgress;
        }

        public float GetCurUplvProjectProgress(EWeaponUplvOption option)
        {
            // An unrecognised option falls through and returns 0.
            var progress = 0.0f;
            switch (option)
            {
                case EWeaponUplvOption.EWO_Attack:
                    {
                        // Per-track form of the same formula, chosen by option instead of returned
                        // as an array.
                        progress = (float)(mCurrentAttackLv - 1) / (float)(MaxLevelList[0] - 1);
                    }
                    break;
                case EWeaponUplvOption.EWO_MaxMagazineNum:
                    {
                        progress = (float)(mCurrentMaxMagazineNumLv - 1) / (float)(MaxLevelList[1] - 1);
                    }
                    break;
                case EWeaponUplvOption.EWO_ShootDist:
                    {
                        progress = (float)(mCurrentShootDistLv - 1) / (float)(MaxLevelList[2] - 1);
                    }
                    break;
                case EWeaponUplvOption.EWO_Buff:
                    {
                        progress = (float)(mCurrentBuffLv - 1) / (float)(MaxLevelList[3] - 1);
                    }
                    break;
                default:
                    break;
            }
            return progress;
        }

        /// <summary>
        /// 强化进度
        /// </summary>
        /// <returns></returns>
        public float GetProgress()
        {
            // Overall progress pools all four tracks and subtracts 4, one per track starting at 1.
            // Levels 3, 1, 2, 1 with caps of 5 each give (7 - 4) / (20 - 4) = 0.1875.
            float fProgress = (float)((mCurrentAttackLv + mCurrentShootDistLv +mCurrentMaxMagazineNumLv + mCurrentBuffLv) - 4) / (float)((MaxLevelList[0] + MaxLevelList[1] + MaxLevelList[2] + MaxLevelList[3]) - 4);
            return fProgress;
        }

        /// <summary>
        /// 是否已达到最大等级
        /// </summary>
        /// <param name="option">升级选项<see cref="EWeaponUplvOption"/></param>
        /// <returns>当前选项已达到最大等级则返回true，否则返回false</returns>
        public bool IsMaxLevel(EWeaponUplvOption option)
        {
            // Uses greater-or-equal, so a track whose level exceeds its cap also reports as maxed.
            // An unrecognised option returns false.
            bool retResult = false;
            switch (option)
            {
                case EWeaponUplvOption.EWO_Attack:
                    if (mCurrentAttackLv >= MaxLevelList[0])
                    {
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_MaxMagazineNum:
                    if (mCurrentMaxMagazineNumLv >= MaxLevelList[1])
                    {
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_ShootDist:
                    if (mCurrentShootDistLv >= MaxLevelList[2])
                    {
                        retResult = true;
                    }
                    break;
                case EWeaponUplvOption.EWO_Buff:
                    if (mCurrentBuffLv >= MaxLevelList[3])
                    {
                        retResult = true;
                    }
                    break;
                default:
                    break;
            }
            return retResult;
        }         
    }
}
