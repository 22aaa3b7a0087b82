/*
 * One material row with no behavior; MaterialType defaults to Upgrade, because Upgrade is that
 * enum's only member and equals 0.
 */
namespace BeldeVia.Deploy
{
    public class MATERIAL
    {
        public string ID;
        public MaterialType MaterialType;
        public string Name;
        public string Description;
        public uint QualityValue;
        public string BagIcon;
        public uint StackNumber;
        public uint Exp;
        public ExtraExpInfo ExtraExp;
        public uint Price;
        public ComposeInfo ComposeInfo;
    }
}
