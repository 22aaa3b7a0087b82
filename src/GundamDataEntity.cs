/*
 * Looks up a GUNDAM record by resource ID at construction and exposes its Perfab value.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class GundamDataEntity
    {
        private GUNDAM mGundam;

        public GundamDataEntity(string resID)
        {
            mGundam = DataContainer<string, GUNDAM>.Instance[resID];
        }

        public string Perfab
        {
            get { return mGundam.Perfab; }
        }
    }
}
