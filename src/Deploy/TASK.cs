namespace BeldeVia.Deploy
{
    /// <summary>
    /// One task row with no behavior; the level, degree and growth-index fields are uint, and Type
    /// and TaskType are separate uint fields.
    /// </summary>
    public class TASK
    {
        public string ID;
        public uint Type;
        public string TaskName;
        public uint TaskType;
        public string TaskDescribe;
        public uint InitialLevel;
        public uint InitialDegree;
        public uint MaxLevel;
        public uint LevelGrowthIndex;
        public string Icon;
    }
}
