/*
 * Four role kinds, numbered 0 to 3 in declared order.
 */
namespace BeldeVia
{
    public enum ERoleType
    {
        Speed,
        Snipe,
        Scope,
        Near
    }
}
