/*
 * One growth-target row; Type uses GrowTargetType, whose numbers come from its declaration order.
 */
using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    public class GROWTARGET
    {
        public List<MaterialItem> Awards;
        public uint CompleteStep;
        public string Describe;
        public string ID;
        public string Name;
        public GrowTargetType Type;
    }
}
