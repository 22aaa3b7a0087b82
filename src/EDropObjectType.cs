namespace BeldeVia
{
    /// <summary>
    /// EDOT_Weapon is 0 and EDOT_BaoXiang 1, by declaration order.
    /// </summary>
    public enum EDropObjectType
    {
        EDOT_Weapon,
        EDOT_BaoXiang
    }
}
