using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One weapon star row with no behavior; the material list is named MaterialToNext, not
    /// MaterialsToNext as in ROLE_GROWTH_STAR, so code shared by both must use each spelling.
    /// </summary>
    public class WEAPON_GROWTH_STAR
    {
        public uint ID;
        public string WeaponID;
        public uint StarLevel;
        public string Prefab;
        public uint FightPoint;
        public uint Weight;
        public uint Gold;
        public List<MaterialItem> MaterialToNext;
        public uint CurrentLevelLimit;
        public uint CurrentSuperLevelLimit;
        public List<string> BuffList;
        public List<string> BuffInfo;
    }
}
