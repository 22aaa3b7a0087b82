/*
 * Exposes five unsigned experience figures of a growable item, from initial to next level.
 */
namespace BeldeVia
{
    public interface IGrowableExp
    {
        uint InitialExp { get; }
        uint CurrentExp { get; }
        uint Exp { get; }
        uint NextLevelExp { get; }
        uint CurrentLevelLeastExp { get; }
    }
}
