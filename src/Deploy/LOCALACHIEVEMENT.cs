using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One achievement row with no behavior; CompleteValue is an int, and AwardItems stays null
    /// until assigned.
    /// </summary>
    public class LOCALACHIEVEMENT
    {
        public List<MaterialItem> AwardItems;
        public int CompleteValue;
        public string Describe;
        public string Icon;
        public uint Index;
        public string Name;
        public LocalAchievementType Type;
    }
}
