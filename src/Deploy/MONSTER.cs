/*
 * Holds one monster row with no behavior. KillBonusIdList and KillBonusAmountList are separate
 * lists beside a single KillBonusAmount, and nothing here keeps the two lists the same length.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class MONSTER
    {
        public string ID;
        public string Name;
        public string Description;
        public uint Quality;
        public uint MoveSpeed;
        public uint IsBoss;
        public uint InitialLevel;
        public uint MaxLevel;
        public uint LevelGrowthIndex;
        /// <summary>
        /// Reference types, so these are null when a row gives no display position or scale.
        /// </summary>
        public MyVector3 ShowPos;
        public MyVector3 ShowScale;
        public uint HPLevel;
        public string HandbookIcon;
        public uint ATKLevel;
        public uint SpeedLevel;
        public uint RangeLevel;
        public string StoryDesc;
        public string SkillDesc;
        public string From;
        public uint KillBonusAmount;
        public List<string> KillBonusIdList;
        public List<uint> KillBonusAmountList;
        public uint Shield;
    }
}
