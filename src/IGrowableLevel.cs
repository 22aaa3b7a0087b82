/*
 * Exposes a growable item's initial, current and maximum level as unsigned numbers.
 */
namespace BeldeVia
{
    public interface IGrowableLevel
    {
        uint InitialLevel { get; }
        uint CurrentLevel { get; }
        uint MaxLevel { get; }
    }
}
