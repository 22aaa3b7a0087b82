namespace BeldeVia.Deploy
{
    /// <summary>
    /// One strategic prop row with no behavior; Type uses StrategicType, which declares no members,
    /// so it holds 0 unless a cast integer was stored.
    /// </summary>
    public class STRATEGIC_PROP
    {
        public string ID;
        public StrategicType Type;
        public string Name;
        public string Description;
        public string BagIcon;
        public uint QualityValue;
        public uint StackNumber;
        public string WeaponResID;
        public string GundamResID;
        public uint UseCD;
        public uint DiamondPrice;
        public uint Num;
    }
}
