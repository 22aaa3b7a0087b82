/*
 * Four store goods categories, numbered 0 to 3 in declared order.
 */
namespace BeldeVia
{
    public enum EStoreGoodsType
    {
        Diamond,
        Gold,
        Discount,
        Special
    }
}
