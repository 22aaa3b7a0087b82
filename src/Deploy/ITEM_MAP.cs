/*
 * One item row; DropThingManager fetches these from DataContainer<string, ITEM_MAP> by
 * DropMsg.DropID and counts a drop only when TypeValue is 6 and SubTypeValue is 0.
 */
namespace BeldeVia.Deploy
{
    public class ITEM_MAP
    {
        public string BGM;
        public string BagItemResID;
        public int CanSale;
        public GrowthInfo GrowthInfo;
        public string ID;
        public string IconValue;
        public string ItemDesc;
        public string Name;
        public uint PieceNum;
        public uint Price;
        public uint SubTypeValue;
        public uint TypeValue;
        public string UnlockId;
        public string UnlockType;
    }
}
