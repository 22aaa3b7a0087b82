/*
 * Country row with a continent id, a uint ID, an icon and a name.
 */
namespace BeldeVia.Deploy
{
    public class Country
    {
        public int ContinentId;
        public uint ID;
        public string Icon;
        public string Name;
    }
}
