/*
 * Day of week as a uint; start and end times as strings.
 */
namespace BeldeVia.Deploy
{
    public class PVPWEEKLYSETTLECONFIG
    {
        public uint SettleDayOfWeek;
        public string SettleEndTime;
        public string SettleStartTime;
    }
}
