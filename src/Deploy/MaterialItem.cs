/*
 * An item ID with a uint count, reused by many rows for item and count pairs.
 */
namespace BeldeVia.Deploy
{
    public class MaterialItem
    {
        public string ID;
        public uint Number;
    }
}
