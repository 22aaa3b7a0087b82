namespace BeldeVia.Deploy
{
    /// <summary>
    /// Declares no members; only the default 0 or cast integers occur.
    /// </summary>
    public enum RoleAdeptWeaponType
    {
    }
}
