namespace BeldeVia.Deploy
{
    /// <summary>
    /// EWT_Speed is 0 through EWT_Near at 3, by declaration order.
    /// </summary>
    public enum WeaponType
    {
        EWT_Speed,
        EWT_Scope,
        EWT_Snipe,
        EWT_Near
    }
}
