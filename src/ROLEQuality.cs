/*
 * Five role grades, Hero1 through Hero5, with underlying values 0 to 4.
 */
namespace BeldeVia
{
    public enum ROLEQuality
    {
        Hero1,
        Hero2,
        Hero3,
        Hero4,
        Hero5
    }
}
