/*
 * Wraps one player's static configuration row, which is looked up by resource ID, and adds level
 * and experience tracking on top of it. Setting ResID clears the cached PLAYER row and the cached
 * level-growth accessor, so both are rebuilt lazily the next time they are read. CurrentExp drives
 * CurrentLevel by walking up or down the growth rows, and each level assignment broadcasts a
 * RefreshPlayerLevel message. Rank, growth and PLAYER fields are exposed as pass-through
 * properties tagged with their table column labels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BeldeVia.Deploy;
using UnityEngine;


namespace BeldeVia
{
    /// <summary>
    /// Experience thresholds and the current rank both come from the growth row selected by
    /// CurrentLevel, so every level change changes what Exp, RankID and the rank properties return.
    /// </summary>
    public class PlayerDataEntity : IGrowableLevel
    {
        /// <summary>
        /// Key into the string-keyed PLAYER data container; changing it through ResID invalidates
        /// both caches below.
        /// </summary>
        string _resID;
        /// <summary>
        /// Lazily filled by Get_PLAYER and reset to null whenever ResID changes.
        /// </summary>
        BeldeVia.Deploy.PLAYER _baseData;
        /// <summary>
        /// Built on first use from the PLAYER row's level bounds and growth index, and reset when
        /// ResID changes so a different player never reads stale rows.
        /// </summary>
        IndexableDataAccessor<BeldeVia.Deploy.PLAYER_GROWTH_LV> _levelDataContainer;

        /// <summary>
        /// Backing store for CurrentLevel; written only through the property so that every change
        /// is broadcast.
        /// </summary>
        uint _currentLevel;
        /// <summary>
        /// Backing store for CurrentExp; it starts at 0, so constructing with exp 0 leaves the
        /// level at InitialLevel because the setter returns early.
        /// </summary>
        uint _currentExp;

        public PlayerDataEntity(string resID, uint exp)
        {
            // ResID has to be set first, because InitialLevel reads the PLAYER row that ResID
            // selects.
            this.ResID = resID;
            // The level starts at the configured floor, and the exp assignment on the next line
            // then climbs from it.
            this.CurrentLevel = this.InitialLevel;
            // Runs the level-adjustment logic in the CurrentExp setter, which may raise the level
            // several times and send one message per step.
            this.CurrentExp = exp;
        }

        public string ResID
        {
            get
            {
                return _resID;
            }
            set
            {
                // Only a real change clears the caches, so assigning the same ID keeps the already
                // loaded rows.
                if (_resID != value)
                {
                    _resID = value;
                    _baseData = null;
                    _levelDataContainer = null;
                }
            }
        }

        /// <summary>
        /// The first call fetches the row from the data container and caches it; later calls reuse
        /// the cached row until ResID changes.
        /// </summary>
        BeldeVia.Deploy.PLAYER Get_PLAYER()
        {
            if (_baseData == null)
                _baseData = DataContainer<string, BeldeVia.Deploy.PLAYER>.Instance[ResID];
            return _baseData;
        }

        protected IndexableDataAccessor<BeldeVia.Deploy.PLAYER_GROWTH_LV> LevelDataContainer
        {
            get
            {
                if (_levelDataContainer == null)
                    _levelDataContainer = new IndexableDataAccessor<BeldeVia.Deploy.PLAYER_GROWTH_LV>( InitialLevel, LevelGrowthIndex, MaxLevel);
                return _levelDataContainer;
            }
        }

        /// <summary>
        /// Not cached: it indexes the accessor with CurrentLevel on every call, so it always
        /// reflects the current level.
        /// </summary>
        BeldeVia.Deploy.PLAYER_GROWTH_LV Get_PLAYER_GROWTH_LV()
        {
            return LevelDataContainer[CurrentLevel];
        }

        #region Inplement IGrowableLevel
        //当前等级
        public uint CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
            set
            {
                // The message is sent on every assignment, even when the value is unchanged, and
                // the level loops in CurrentExp send one message per level step.
                _currentLevel = value;
                Message message = new Message("RefreshPlayerLevel");
                message.AddArg("Level", _currentLevel);
                Singleton<MsgManager>.Instance.SendMessage(message);

            }
        }
        //当前等级限制
        public uint CurrentLevelLimit { get { return MaxLevel; } }

        public uint CurrentExp
        {
            get
            {
                return _currentExp;
            }
            set
            {
                // An unchanged value skips both level loops and sends no messages.
                if (_currentExp == value)
                    return;
                // Exp is the current level's threshold for the next level, and it is re-read after
                // each increment. CurrentLevelLimit returns MaxLevel, so both bounds stop the
                // climb at MaxLevel. Example with InitialLevel 1, MaxLevel 4 and thresholds of
                // 100, 250 and 500 for levels 1 to 3: setting exp to 300 from level 1 passes 100
                // and 250, then stops at level 3 because 300 is below 500.
                _currentExp = value;
                //更新等级信息
                while (_currentExp >= Exp && CurrentLevel < CurrentLevelLimit && CurrentLevel < MaxLevel)
                    CurrentLevel++;
                // The downward pass handles lowered experience: it compares the previous level's
                // threshold, which is the amount needed to have entered the current level. At
                // InitialLevel no previous row exists, so the pass is skipped.
                if (CurrentLevel > InitialLevel)
                {
                    var tmp_ld = LevelDataContainer[CurrentLevel - 1];
                    // With the example thresholds, setting exp to 120 at level 3 drops to level 2
                    // because 250 is greater than 120, then stops because 100 is not greater than
                    // 120.
                    while (tmp_ld.Exp > _currentExp && CurrentLevel > InitialLevel)
                    {
                        CurrentLevel--;
                        // The guard stops the loop from reading a row below InitialLevel once the
                        // level reaches the floor.
                        if (CurrentLevel > InitialLevel)
                            tmp_ld = LevelDataContainer[CurrentLevel - 1];
                    }
                }
            }
        }

        // 复数经验的下限级
        public uint CurrentLevelLeastExp
        {
            get
            {
                // At the floor level no lower threshold exists, so the level's progress starts
                // from 0.
                if (CurrentLevel == InitialLevel)
                    return 0;

                // This returns the experience that was required to reach CurrentLevel. For
                // example, at level 3 with the thresholds above it returns 250.
                var data = LevelDataContainer[CurrentLevel - 1];
                return data.Exp;
            }
        }
        #endregion

        /// <summary>
        /// The rank ID comes from the current growth row, so the rank changes along with the level.
        /// The lookup goes through the container's Items collection, whereas the PLAYER row is
        /// looked up through the container's indexer.
        /// </summary>
        BeldeVia.Deploy.PLAYER_RANK Get_PLAYER_RANK()
        {
            return DataContainer<uint, BeldeVia.Deploy.PLAYER_RANK>.Instance.Items[RankID];
        }


        /// <summary>
        /// The Description strings are the source table's column labels. Each forwarding property
        /// below them goes through these three accessors.
        /// </summary>
        [DescriptionAttribute("PLAYER")]
        public BeldeVia.Deploy.PLAYER _PLAYER { get { return Get_PLAYER(); } }

        [DescriptionAttribute("PLAYER_RANK")]
        public BeldeVia.Deploy.PLAYER_RANK _PLAYER_RANK { get { return Get_PLAYER_RANK(); } }

        [DescriptionAttribute("PLAYER_GROWTH_LV")]
        public BeldeVia.Deploy.PLAYER_GROWTH_LV _PLAYER_GROWTH_LV { get { return Get_PLAYER_GROWTH_LV(); } }



        /// <summary>
        /// Every PLAYER pass-through goes through Get_PLAYER, so only the first read after a ResID
        /// change hits the data container.
        /// </summary>
        [DescriptionAttribute("ID")]
        public string ID { get { return _PLAYER.ID; } }
        [DescriptionAttribute("初始经验")]
        public uint InitalExp { get { return _PLAYER.InitalExp; } }
        [DescriptionAttribute("初始等级")]
        public uint InitialLevel { get { return _PLAYER.InitialLevel; } }
        [DescriptionAttribute("最大等级")]
        public uint MaxLevel { get { return _PLAYER.MaxLevel; } }
        [DescriptionAttribute("等级成长索引头")]
        public uint LevelGrowthIndex { get { return _PLAYER.LevelGrowthIndex; } }
        [DescriptionAttribute("初始金钱")]
        public uint InitalGold { get { return _PLAYER.InitalGold; } }
        [DescriptionAttribute("初始钻石")]
        public uint InitalDiamond { get { return _PLAYER.InitalDiamond; } }
        [DescriptionAttribute("初始成就币")]
        public uint InitalAchievementCoin { get { return _PLAYER.InitalAchievementCoin; } }
        [DescriptionAttribute("初始PVP币")]
        public uint InitalPvpCoin { get { return _PLAYER.InitalPvpCoin; } }
        [DescriptionAttribute("玩家能够拥有的武器")]
        public List<string> Weapons { get { return _PLAYER.Weapons; } }
        [DescriptionAttribute("玩家能够拥有的角色")]
        public List<string> Roles { get { return _PLAYER.Roles; } }
        [DescriptionAttribute("初始武器")]
        public string InitalWeapon { get { return _PLAYER.InitalWeapon; } }
        [DescriptionAttribute("初始角色")]
        public string InitalRole { get { return _PLAYER.InitalRole; } }
        [DescriptionAttribute("新手关卡名")]
        public string LevelName { get { return _PLAYER.LevelName; } }
        [DescriptionAttribute("教学角色ID")]
        public string RoleID { get { return _PLAYER.RoleID; } }
        [DescriptionAttribute("教学角色等级")]
        public uint RoleLv { get { return _PLAYER.RoleLv; } }
        [DescriptionAttribute("教学武器ID")]
        public List<string> WeaponID { get { return _PLAYER.WeaponID; } }
        [DescriptionAttribute("教学武器等级")]
        public uint WeaponLv { get { return _PLAYER.WeaponLv; } }
        [DescriptionAttribute("玩家能够购买的礼包")]
        public List<string> GiftBags { get { return _PLAYER.GiftBags; } }
        [DescriptionAttribute("游戏中的付费引导广告")]
        public List<string> Advertisements { get { return _PLAYER.Advertisements; } }
        [DescriptionAttribute("多人副本解锁等级及消耗{{解锁等级，钻石消耗}}")]
        public List<ExtraExpInfo> EquipmentCopyUnlock { get { return _PLAYER.EquipmentCopyUnlock; } }
        [DescriptionAttribute("初始武器映射表ID")]
        public string WeaponId { get { return _PLAYER.WeaponId; } }
        [DescriptionAttribute("武器推荐顺序优先级高的排后面")]
        public List<string> WeaponList { get { return _PLAYER.WeaponList; } }
        [DescriptionAttribute("玩家连杀")]
        public List<uint> PlayerKills { get { return _PLAYER.PlayerKills; } }
        [DescriptionAttribute("复活消耗钻石{首次复活消耗，普通复活消耗}")]
        public List<string> RebornCost { get { return _PLAYER.RebornCost; } }
        [DescriptionAttribute("章节名字")]
        public List<string> ChapterName { get { return _PLAYER.ChapterName; } }
        [DescriptionAttribute("一键满级现价（钻石）")]
        public uint Price { get { return _PLAYER.Price; } }
        [DescriptionAttribute("一键满级原价（钻石）")]
        public uint OriginalPrice { get { return _PLAYER.OriginalPrice; } }
        [DescriptionAttribute("道具礼包现价（钻石）")]
        public uint ItemPrice { get { return _PLAYER.ItemPrice; } }
        [DescriptionAttribute("道具礼包原价（钻石）")]
        public uint ItemOriginalPrice { get { return _PLAYER.ItemOriginalPrice; } }
        [DescriptionAttribute("复活赠送道具{{赠送物品ID，数量}}")]
        public List<ExtraExpInfo> RebornGift { get { return _PLAYER.RebornGift; } }
        [DescriptionAttribute("主界面广告弹出ID从上到下")]
        public List<string> MainAD { get { return _PLAYER.MainAD; } }
        [DescriptionAttribute("关卡对应解锁装备星级")]
        public List<string> UnlockEquip { get { return _PLAYER.UnlockEquip; } }
        [DescriptionAttribute("签到奖励{物品索引id,数量}")]
        public List<ExtraExpInfo> SignGift { get { return _PLAYER.SignGift; } }
        [DescriptionAttribute("蓝装礼包{物品索引id,数量}")]
        public List<ExtraExpInfo> BlueGift { get { return _PLAYER.BlueGift; } }
        [DescriptionAttribute("紫装礼包{物品索引id,数量}")]
        public List<ExtraExpInfo> PurpleGift { get { return _PLAYER.PurpleGift; } }
        [DescriptionAttribute("金币兑换{第一档兑换金币数量，消耗钻石}")]
        public List<ExtraExpInfo> BuyGold { get { return _PLAYER.BuyGold; } }
        [DescriptionAttribute("loading随机文本{文本编号}")]
        public List<string> Tips { get { return _PLAYER.Tips; } }
        [DescriptionAttribute("视频奖励")]
        public uint VideoReward { get { return _PLAYER.VideoReward; } }
        [DescriptionAttribute("战败武器推荐{武器ID，是否推荐}0不推荐，1推荐")]
        public List<GoodsGroupInfo> WeaponRecom { get { return _PLAYER.WeaponRecom; } }

        [DescriptionAttribute("初始体力")]
        public uint InitialEnergy { get { return _PLAYER.InitialEnergy; } }
        [DescriptionAttribute("体力回复速度（多少秒钟回复1点体力）")]
        public uint EnergyRecovery { get { return _PLAYER.EnergyRecovery; } }
        [DescriptionAttribute("购买体力花费钻石")]
        public uint PurchaseEnergy { get { return _PLAYER.PurchaseEnergy; } }
        [DescriptionAttribute("赠送体力数量")]
        public int GivePowerNum { get { return _PLAYER.GivePowerNum; } }
        [DescriptionAttribute("装备合成消耗（白，绿，蓝，紫，橙）")]
        public List<string> ComposeCost { get { return _PLAYER.ComposeCost; } }
        [DescriptionAttribute("强化概率千分比（同样品质或高于的概率，-1品质概率，-2品质概率，-3品质概率，-4品质概率，-5品质概率）")]
        public List<string> LvUpChance { get { return _PLAYER.LvUpChance; } }

        [DescriptionAttribute("白色装备合成目标{目标ID，目标权重}")]
        public List<GoodsGroupInfo> ComposeTarget1 { get { return _PLAYER.ComposeTarget1; } }
        [DescriptionAttribute("绿色装备合成目标{目标ID，目标权重}")]
        public List<GoodsGroupInfo> ComposeTarget2 { get { return _PLAYER.ComposeTarget2; } }
        [DescriptionAttribute("蓝色装备合成目标{目标ID，目标权重}")]
        public List<GoodsGroupInfo> ComposeTarget3 { get { return _PLAYER.ComposeTarget3; } }
        [DescriptionAttribute("紫色装备合成目标{目标ID，目标权重}")]
        public List<GoodsGroupInfo> ComposeTarget4 { get { return _PLAYER.ComposeTarget4; } }
        [DescriptionAttribute("橙色装备合成目标{目标ID，目标权重}")]
        public List<GoodsGroupInfo> ComposeTarget5 { get { return _PLAYER.ComposeTarget5; } }

        [DescriptionAttribute("Pvp次数")]
        public uint PvpNum { get { return _PLAYER.PvpNum; } }
        [DescriptionAttribute("Pvp消耗体力")]
        public uint PvpPower { get { return _PLAYER.PvpPower; } }
        [DescriptionAttribute("胜利Pvp奖励数量")]
        public uint SPvpAward { get { return _PLAYER.SPvpAward; } }
        [DescriptionAttribute("失败Pvp奖励数量")]
        public uint FPvpAward { get { return _PLAYER.FPvpAward; } }
        [DescriptionAttribute("排位解锁关卡")]
        public uint PVPUnlockLevelID { get { return _PLAYER.PVPUnlockLevelID; } }

        [DescriptionAttribute("SKD付费ID")]
        public List<string> SDK_ID { get { return _PLAYER.SDK_ID; } }

        [DescriptionAttribute("pvp购买消耗")]
        public List<uint> PvpTimesPurchaseCost { get { return _PLAYER.PvpTimesPurchaseCost; } }
        [DescriptionAttribute("pvp购买消耗类型")]
        public uint PvpTimesPurchaseCostType { get { return _PLAYER.PvpTimesPurchaseCostType; } }
        [DescriptionAttribute("pvp基本购买次数")]
        public uint PvpPurchaseTimes { get { return _PLAYER.PvpPurchaseTimes; } }
        [DescriptionAttribute("pvp最大购买次数")]
        public uint MaxPvpPurchaseTimes { get { return _PLAYER.MaxPvpPurchaseTimes; } }
        [DescriptionAttribute("pvp重置时间")]
        public string PvpResetTime { get { return _PLAYER.PvpResetTime; } }

        [DescriptionAttribute("礼包内容")]
        public List<ItemInitialInfo> Items { get { return _PLAYER.Items; } }

        /// <summary>
        /// The rank properties resolve through the current level's RankID on every read.
        /// </summary>
        [DescriptionAttribute("ID")]
        public uint ID__PLAYER_RANK { get { return _PLAYER_RANK.ID; } }
        [DescriptionAttribute("名字")]
        public string Name { get { return _PLAYER_RANK.Name; } }
        [DescriptionAttribute("图标")]
        public string Icon { get { return _PLAYER_RANK.Icon; } }

        
        /// <summary>
        /// The growth properties read the row for CurrentLevel on every access, so they change
        /// whenever the experience setter moves the level.
        /// </summary>
        [DescriptionAttribute("ID")]
        public uint ID__PLAYER_GROWTH_LV { get { return _PLAYER_GROWTH_LV.ID; } }
        /// <summary>
        /// This is the cumulative experience that CurrentExp must reach to leave the current level,
        /// and it is the value both level loops compare against.
        /// </summary>
        [DescriptionAttribute("到达下一级经验")]
        public uint Exp { get { return _PLAYER_GROWTH_LV.Exp; } }
        [DescriptionAttribute("等级")]
        public uint Level { get { return _PLAYER_GROWTH_LV.Level; } }
        [DescriptionAttribute("承重")]
        public uint Weight { get { return _PLAYER_GROWTH_LV.Weight; } }
        /// <summary>
        /// Used by Get_PLAYER_RANK to choose the rank row for the current level.
        /// </summary>
        [DescriptionAttribute("军衔id")]
        public uint RankID { get { return _PLAYER_GROWTH_LV.RankID; } }


    }
}
