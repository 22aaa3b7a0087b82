// Stand-in for the game server's player record (not part of the game): what the stand-in server stores for one player.
using System.Collections.Generic;
using PB;

namespace BeldeVia.Server
{
    public class ServerPlayer
    {
        public string Id;
        public uint DbId;
        public string Password;
        public string Nick;
        public CH_SET_PLAYER_DATA Save;
        public int Gold;
        public int Diamond;
        public int AchieveGold;
        public int PvpGold;
        public List<item_purchase> Purchases = new List<item_purchase>();
        public List<item_mail> Mail = new List<item_mail>();
        public item_pvp Pvp;
        public int JoinWeek;
        public int ClaimWeek;
        public bool ResJoined;
        public int Jifen = 1000;
        public int Win;
        public int Lost;
        public List<res_item_role> Defend = new List<res_item_role>();

        public string Name
        {
            get
            {
                if (Nick != null) return Nick;
                if (Pvp != null) return PB.Helper.ConvertByteArrayToStringForProtocolBuffer(Pvp.name);
                if (Save != null) return PB.Helper.ConvertByteArrayToStringForProtocolBuffer(Save.hero_name);
                return Id;
            }
        }
    }
}
