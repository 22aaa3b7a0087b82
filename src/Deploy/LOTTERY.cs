/*
 * One lottery row with no behavior; all counts are uint, while Box and SpecialBox are strings.
 */
namespace BeldeVia.Deploy
{
    public class LOTTERY
    {
        public string ID;
        public string Name;
        public uint Type;
        public uint Cost;
        public uint Times;
        public uint TotalTimes;
        public string Describe;
        public string Box;
        public string SpecialBox;
    }
}
