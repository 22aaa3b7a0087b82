/*
 * Two reward value kinds: Num is 0 and Percent is 1.
 */
namespace BeldeVia
{
    public enum EVipRewardType
    {
        Num,
        Percent
    }
}
