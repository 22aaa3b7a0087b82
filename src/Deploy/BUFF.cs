/*
 * Row of the BUFF table, read by string ID and wrapped by BuffDataEntity.
 */
namespace BeldeVia.Deploy
{
    public class BUFF
    {
        public string Name;
        public BuffTriggerType BuffTriggerType;
        public uint TargetVariable;
        public int AddValue;
        public int MulValue;
        public string WeaponID;
    }
}
