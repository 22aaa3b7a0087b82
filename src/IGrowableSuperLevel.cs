/*
 * Exposes the initial, current and maximum super level, plus the current super level limit.
 */
namespace BeldeVia
{
    public interface IGrowableSuperLevel
    {
        uint InitialSuperLevel { get; }
        uint CurrentSuperLevel { get; }
        uint CurrentSuperLevelLimit { get; }
        uint MaxSuperLevel { get; }
    }
}
