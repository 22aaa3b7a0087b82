/*
 * One drop entry; DropThingManager looks DropID up in ITEM_MAP and sums Number.
 */
namespace BeldeVia.Deploy
{
    public class DropMsg
    {
        public string DropID;
        public uint Group;
        public uint Number;
        public uint Weight;
    }
}
