/*
 * Read-only wrapper over one BUFF row from the data table, exposing its fields as properties.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class BuffDataEntity
    {
        private BUFF mBuff;

        /// <summary>
        /// The indexer returns null for an unknown or null resID, so that ID must exist in the BUFF
        /// table, or every property getter throws.
        /// </summary>
        public BuffDataEntity(string resID)
        {
            mBuff = DataContainer<string, BUFF>.Instance[resID];
        }

        public string Name
        {
            get { return mBuff.Name; }
        }

        public BuffTriggerType BuffTriggerType
        {
            get { return mBuff.BuffTriggerType; }
        }

        public uint TargetVariable
        {
            get { return mBuff.TargetVariable; }
        }

        public int AddValue
        {
            get { return mBuff.AddValue; }
        }

        public int MulValue
        {
            get { return mBuff.MulValue; }
        }

        public string WeaponID
        {
            get { return mBuff.WeaponID; }
        }
    }
}
