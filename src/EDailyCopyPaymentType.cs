/*
 * Starts at Gold = 1, so the default value 0 names no member.
 */
namespace BeldeVia
{
    public enum EDailyCopyPaymentType
    {
        Gold = 1,
        Diamond
    }
}
