/*
 * Reads a level's type from the LEVEL table row keyed by the level name.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public static class LevelHelper
    {
        public static LevelType GetLevelType(string levelName)
        {
            return DataContainer<string, LEVEL>.Instance[levelName].LevelType;
        }
    }
}
