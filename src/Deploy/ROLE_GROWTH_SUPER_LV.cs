namespace BeldeVia.Deploy
{
    /// <summary>
    /// One role super-level row: a uint ID and uint stats, with a string RoleID.
    /// </summary>
    public class ROLE_GROWTH_SUPER_LV
    {
        public uint ID;
        public string RoleID;
        public uint Level;
        public uint Gold;
        public uint MaxHp;
        public uint FightPoint;
    }
}
