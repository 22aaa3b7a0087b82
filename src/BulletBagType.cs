/*
 * Two kinds of bullet bag, EBA_Number and EBA_Percent; EBA_Number is 0.
 */
namespace BeldeVia
{
    public enum BulletBagType
    {
        EBA_Number,
        EBA_Percent
    }
}
