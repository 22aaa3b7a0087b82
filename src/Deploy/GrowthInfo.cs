/*
 * Three uint values; ITEM_MAP holds one in its GrowthInfo field.
 */
namespace BeldeVia.Deploy
{
    public class GrowthInfo
    {
        public uint Level;
        public uint MagazineBullets;
        public uint MaxMagazineNum;
    }
}
