/*
 * Holds one monster level row with no behavior. ID is a uint while MonsterID is a string, and
 * Drops is a DropMsg list beside a separate DropsWeight value.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class MONSTER_GROWTH_LV
    {
        public uint ID;
        public string MonsterID;
        public uint Level;
        public uint MaxHp;
        public uint CriticalDamage;
        public uint CriticalRate;
        public uint Tenacity;
        public uint Hit;
        public uint Evade;
        public uint PhysicalAttack;
        public uint IceAttack;
        public uint FireAttack;
        public uint ThunderAttack;
        public uint PhysicalResistance;
        public uint IceResistance;
        public uint FireResistance;
        public uint ThunderResistance;
        public uint ChaseDist;
        public uint AttackDist;
        public List<DropMsg> Drops;
        public uint DropsWeight;
        public List<string> BuffList;
        public uint MonsterPoint;
        /// <summary>
        /// Elements are of the SkillAttack class, which declares no fields; ROLE.SkillAttack is a
        /// string list instead.
        /// </summary>
        public List<SkillAttack> SkillAttack;
    }
}
