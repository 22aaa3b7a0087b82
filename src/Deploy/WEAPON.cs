using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// Holds one weapon row as public fields with no behavior; its level, star, unlock and billing
    /// fields mirror ROLE's.
    /// </summary>
    public class WEAPON
    {
        public string ID;
        public WeaponType Type;
        public uint value;
        public MyVector3 ShowPos;
        public MyVector3 ShowScale;
        public string Name;
        public string Description;
        public string BagIcon;
        public uint QualityValue;
        public uint HandType;
        public string NumericalType;
        public uint StackNumber;
        /// <summary>
        /// A string, while ShootDist and SearchDist are uints, so it must be parsed before any
        /// arithmetic.
        /// </summary>
        public string ShootSpeed;
        public uint ShootDist;
        public uint SearchDist;
        public uint MagazineBullets;
        /// <summary>
        /// Signed ints, unlike the other stats, so these bonuses can be negative.
        /// </summary>
        public int SpeedBonus;
        public int AttackSpeedBonus;
        public uint InitialStarLevel;
        public uint MaxStarLevel;
        public uint InitialExp;
        public uint InitialLevel;
        public uint MaxLevel;
        /// <summary>
        /// Kept as a list beside MaxLevel; nothing here relates the two.
        /// </summary>
        public List<uint> MaxLevelList;
        public uint InitialSuperLevel;
        public uint MaxSuperLevel;
        public uint StarLevelGrowthIndex;
        public uint LevelGrowthIndex;
        public uint SuperLevelGrowthIndex;
        public uint SuperLevelGrowthChance;
        public string Condition;
        public uint UnLockDiamond;
        public GetType GetType;
        public uint UnLockType;
        public uint UnLockSpend;
        public string DropEffect;
        public string BillingID;
        /// <summary>
        /// A string, the same key type that ITEM_MAP rows use for ID.
        /// </summary>
        public string ItemMapId;
        public uint PieceNum;
        public string Icon;
        public MaterialItem HideAdd;
        public uint ManualAim;
        public List<string> Ability;
        public string Hint;
    }
}
