/*
 * Declares no members, so only the default 0 or cast integers occur.
 */
namespace BeldeVia.Deploy
{
    public enum LevelType
    {
    }
}
