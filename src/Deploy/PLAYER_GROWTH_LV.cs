/*
 * RankID is a uint, the same type as PLAYER_RANK.ID.
 */
namespace BeldeVia.Deploy
{
    public class PLAYER_GROWTH_LV
    {
        public uint ID;
        public uint Exp;
        public uint Level;
        public uint Weight;
        public uint RankID;
    }
}
