namespace BeldeVia.Deploy
{
    /// <summary>
    /// One weapon level row with no behavior; MaxMagazineNum and PhysicalAttack are ExtraExpInfo
    /// objects, while the ice, fire and thunder values are plain uints.
    /// </summary>
    public class WEAPON_GROWTH_LV
    {
        public uint ID;
        public string WeaponID;
        public uint Level;
        public uint Gold;
        public uint Exp;
        public uint FightPoint;
        public ExtraExpInfo MaxMagazineNum;
        public ExtraExpInfo PhysicalAttack;
        public uint IceAttack;
        public uint IceBuff;
        public uint FireAttack;
        public uint FireBuff;
        public uint ThunderAttack;
        public uint ThunderBuff;
        /// <summary>
        /// Null when a row sets no cost and distance.
        /// </summary>
        public ShootDistance ShootDistance;
        public MaterialItem WeaponCore;
    }
}
