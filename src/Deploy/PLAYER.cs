/*
 * Holds the player setup row as one wide set of public fields with no behavior. Starting values,
 * unlock lists, gift lists and PVP limits sit side by side. Every list is null until assigned, and
 * several names nearly collide, so each field must be picked with care.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class PLAYER
    {
        public string ID;
        public uint InitalExp;
        public uint InitialLevel;
        public uint MaxLevel;
        public uint LevelGrowthIndex;
        public uint InitalGold;
        public uint InitalDiamond;
        public uint InitalAchievementCoin;
        public uint InitalPvpCoin;
        public List<string> Weapons;
        public List<string> Roles;
        public string InitalWeapon;
        public string InitalRole;
        public string LevelName;
        public string RoleID;
        public uint RoleLv;
        /// <summary>
        /// A list of strings, while WeaponId further down is a single string; the two names differ
        /// only in letter case.
        /// </summary>
        public List<string> WeaponID;
        public uint WeaponLv;
        public List<string> GiftBags;
        public List<string> Advertisements;
        public List<ExtraExpInfo> EquipmentCopyUnlock;
        public string WeaponId;
        public List<string> WeaponList;
        public List<uint> PlayerKills;
        public List<string> RebornCost;
        public List<string> ChapterName;
        public uint Price;
        public uint OriginalPrice;
        public uint ItemPrice;
        public uint ItemOriginalPrice;
        public List<ExtraExpInfo> RebornGift;
        public List<string> MainAD;
        public List<string> UnlockEquip;
        public List<ExtraExpInfo> SignGift;
        public List<ExtraExpInfo> BlueGift;
        public List<ExtraExpInfo> PurpleGift;
        public List<ExtraExpInfo> BuyGold;
        public List<string> Tips;
        public uint VideoReward;
        public List<GoodsGroupInfo> WeaponRecom;
        public uint InitialEnergy;
        public uint EnergyRecovery;
        public uint PurchaseEnergy;
        /// <summary>
        /// An int, unlike the uint energy values around it, so it can hold negative numbers.
        /// </summary>
        public int GivePowerNum;
        public List<string> ComposeCost;
        public List<string> LvUpChance;
        /// <summary>
        /// Five separate fields rather than one indexed collection, so there is no single list to
        /// index by target number.
        /// </summary>
        public List<GoodsGroupInfo> ComposeTarget1;
        public List<GoodsGroupInfo> ComposeTarget2;
        public List<GoodsGroupInfo> ComposeTarget3;
        public List<GoodsGroupInfo> ComposeTarget4;
        public List<GoodsGroupInfo> ComposeTarget5;
        public uint PvpNum;
        public uint PvpPower;
        public uint SPvpAward;
        public uint FPvpAward;
        public uint PVPUnlockLevelID;
        public List<string> SDK_ID;
        /// <summary>
        /// A list of costs, kept beside a single PvpTimesPurchaseCostType value.
        /// </summary>
        public List<uint> PvpTimesPurchaseCost;
        public uint PvpTimesPurchaseCostType;
        public uint PvpPurchaseTimes;
        public uint MaxPvpPurchaseTimes;
        /// <summary>
        /// Kept as text; nothing here parses it into a time.
        /// </summary>
        public string PvpResetTime;
        public List<ItemInitialInfo> Items;
    }
}
