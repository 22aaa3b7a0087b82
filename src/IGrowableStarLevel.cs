/*
 * Exposes only the current star level of a growable item.
 */
namespace BeldeVia
{
    public interface IGrowableStarLevel
    {
        uint CurrentStarLevel { get; }
    }
}
