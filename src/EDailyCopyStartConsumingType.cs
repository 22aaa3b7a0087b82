/*
 * power is 0, gold 1 and diamond 2, by declaration order.
 */
namespace BeldeVia
{
    public enum EDailyCopyStartConsumingType
    {
        power,
        gold,
        diamond
    }
}
