/*
 * Purchase currencies numbered from 1, Gold 1 through Special 4; no member is 0.
 */
namespace BeldeVia
{
    public enum EStroePurchaseType
    {
        Gold = 1,
        Diamond,
        Money,
        Special
    }
}
