/*
 * Four role kinds, valued 0 to 3 in declaration order.
 */
namespace BeldeVia
{
    public enum PVPRESRoleType
    {
        SpeedRole,
        scopeRole,
        snipeRole,
        nearRole
    }
}
