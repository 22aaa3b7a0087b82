/*
 * Five ordered quality grades, with default underlying values zero to four.
 */
namespace BeldeVia
{
    public enum WeaponQuality
    {
        Quality1,
        Quality2,
        Quality3,
        Quality4,
        Quality5
    }
}
