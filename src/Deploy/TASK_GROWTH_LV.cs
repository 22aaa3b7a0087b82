namespace BeldeVia.Deploy
{
    /// <summary>
    /// Awards holds one MaterialItem, not a list, beside the uint Award and AwardDiamond.
    /// </summary>
    public class TASK_GROWTH_LV
    {
        public uint ID;
        public uint CompletionValue;
        public uint Level;
        public uint Award;
        public uint AwardDiamond;
        public MaterialItem Awards;
    }
}
