/*
 * Five quality tiers whose underlying values run 0 to 4.
 */
namespace BeldeVia
{
    public enum StrategicPropQuality
    {
        Quality1,
        Quality2,
        Quality3,
        Quality4,
        Quality5
    }
}
