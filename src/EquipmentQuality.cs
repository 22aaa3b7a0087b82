/*
 * Six equipment quality grades, numbered 0 to 5 in order.
 */
namespace BeldeVia
{
    public enum EquipmentQuality
    {
        Quality1,
        Quality2,
        Quality3,
        Quality4,
        Quality5,
        Quality6
    }
}
