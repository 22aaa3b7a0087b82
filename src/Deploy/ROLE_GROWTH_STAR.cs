using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One role star row with no behavior; its material list is named MaterialsToNext, whereas
    /// WEAPON_GROWTH_STAR names the matching list MaterialToNext.
    /// </summary>
    public class ROLE_GROWTH_STAR
    {
        public uint ID;
        public string RoleID;
        public uint StarLevel;
        public string Prefab;
        public uint FightPoint;
        public uint Weight;
        public uint Gold;
        public List<MaterialItem> MaterialsToNext;
        public uint CurrentLevelLimit;
        public uint CurrentSuperLevelLimit;
        public List<string> BuffList;
        public List<string> BuffInfo;
    }
}
