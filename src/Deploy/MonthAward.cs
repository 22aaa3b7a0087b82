/*
 * An item ID with uint Num and VipDouble values.
 */
namespace BeldeVia.Deploy
{
    public class MonthAward
    {
        public string ItemID;
        public uint Num;
        public uint VipDouble;
    }
}
