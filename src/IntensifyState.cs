/*
 * Outcome of an intensify attempt: none yet, failed, or succeeded.
 */
namespace BeldeVia
{
    public enum IntensifyState
    {
        NONE,
        FAIL,
        SUCCEED,
    }
}
