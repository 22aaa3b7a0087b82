/*
 * LevelType here is the Deploy enum that declares no members.
 */
namespace BeldeVia.Deploy
{
    public class LEVEL
    {
        public uint GoldStack;
        public LevelType LevelType;
    }
}
