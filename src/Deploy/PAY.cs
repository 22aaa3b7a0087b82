/*
 * ExtraNum, FixedNum and SDKnum also appear, with the same types, in GoldDiamondStore.
 */
namespace BeldeVia.Deploy
{
    public class PAY
    {
        public uint ExtraNum;
        public uint FixedNum;
        public string SDKnum;
    }
}
