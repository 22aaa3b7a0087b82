/*
 * One role level row with no behavior; its stats are uint, so they never go negative, and
 * SkillGrowth is an ExtraExpInfo object that stays null until assigned.
 */
namespace BeldeVia.Deploy
{
    public class ROLE_GROWTH_LV
    {
        public uint ID;
        public string RoleID;
        public uint Level;
        public uint Gold;
        public uint Exp;
        public uint FightPoint;
        public uint MaxHp;
        public uint MaxSp;
        public uint RollSp;
        public uint RestoreSp;
        public uint CriticalDamage;
        public uint CriticalRate;
        public uint Tenacity;
        public uint Hit;
        public uint Evade;
        public ExtraExpInfo SkillGrowth;
    }
}
