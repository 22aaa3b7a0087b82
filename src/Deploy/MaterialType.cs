/*
 * Upgrade is the only member and equals 0, the default.
 */
namespace BeldeVia.Deploy
{
    public enum MaterialType
    {
        Upgrade
    }
}
