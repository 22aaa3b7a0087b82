using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One suit row with no behavior; Active here is a string list, whereas SuitAttribute.Active is
    /// a single uint.
    /// </summary>
    public class Suit
    {
        public string ID;
        public string Name;
        public uint Num;
        public List<string> Active;
        public uint Attribute;
        public List<string> CollectSuitRewardIdList;
        public List<uint> CollectSuitRewardAmountList;
        public uint Sort;
    }
}
