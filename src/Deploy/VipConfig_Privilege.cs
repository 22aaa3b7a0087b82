using System.Collections.Generic;

namespace BeldeVia.Deploy
{
    /// <summary>
    /// One privilege row with no behavior; Sort is an int, so negatives are allowed, and ItemList
    /// holds DropMsg entries.
    /// </summary>
    public class VipConfig_Privilege
    {
        public uint AddAmount;
        public uint AddType;
        public string DailyGiftRefreshTime;
        public string Desc;
        public string Icon;
        public List<DropMsg> ItemList;
        public int Sort;
        public uint Type;
    }
}
