/*
 * Holds one role row as public fields with no behavior; most of its level, star, unlock and
 * billing fields match WEAPON's by name and type.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class ROLE
    {
        public string ID;
        public string Name;
        public string Description;
        public uint QualityValue;
        public string BagIcon;
        public string AvatarIcon;
        public string BgPicture;
        public uint StackNumber;
        public uint MoveSpeed;
        public uint InitialStarLevel;
        public uint MaxStarLevel;
        public uint InitialExp;
        public uint InitialLevel;
        public uint MaxLevel;
        /// <summary>
        /// Kept as a list beside the single MaxLevel; nothing here relates the two.
        /// </summary>
        public List<uint> MaxLevelList;
        public uint InitialSuperLevel;
        public uint MaxSuperLevel;
        public uint StarLevelGrowthIndex;
        public uint LevelGrowthIndex;
        public uint SuperLevelGrowthIndex;
        public uint SuperLevelGrowthChance;
        public uint UnLockDiamond;
        public string Condition;
        public GetType GetType;
        public uint UnLockType;
        public uint UnLockSpend;
        public string SkillDes;
        public string SkillIcon;
        public string BillingID;
        public uint PieceNum;
        public string Icon;
        public MaterialItem HideAdd;
        /// <summary>
        /// These three use enums that declare no members, so each holds 0 unless a cast integer was
        /// stored.
        /// </summary>
        public RoleAdeptWeaponType AdeptWeapon;
        public SkillReleaseType SkillRelease;
        public SkillValue SkillReleaseValue;
        /// <summary>
        /// Strings, unlike MONSTER_GROWTH_LV.SkillAttack, which holds SkillAttack objects.
        /// </summary>
        public List<string> SkillAttack;
        public List<string> Ability;
    }
}
