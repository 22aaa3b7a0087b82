namespace BeldeVia.Deploy
{
    /// <summary>
    /// One weapon super-level row: a uint ID and uint stats, with WeaponID as a string.
    /// </summary>
    public class WEAPON_GROWTH_SUPER_LV
    {
        public uint ID;
        public string WeaponID;
        public uint Level;
        public uint Gold;
        public uint PhysicalAttack;
        public uint IceAttack;
        public uint FireAttack;
        public uint ThunderAttack;
        public uint FightPoint;
    }
}
