/*
 * One prop row with no behavior; DropMsgs is a DropMsg list that stays null until assigned.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class PROP
    {
        public string ID;
        public uint QualityValue;
        public string Name;
        public string Description;
        public string BagIcon;
        public string Prefab;
        public uint StackNumber;
        public List<DropMsg> DropMsgs;
    }
}
