/*
 * Looks up player rank rows. The current rank comes straight from the player's RankID. By level,
 * it scans the growth table for a row with that level and returns that row's rank, or null when
 * none matches.
 */
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class MilitaryRankManager : Singleton<MilitaryRankManager>
    {
        public PLAYER_RANK GetCurrentRankInfo()
        {
            return DataContainer<uint, PLAYER_RANK>.Instance[Singleton<GameDataManager>.Instance.Player.RankID];
        }

        public PLAYER_RANK GetMilitaryRankInfoByLevel(uint level)
        {
            foreach (PLAYER_GROWTH_LV row in DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items.Values)
            {
                if (row.Level == level)
                {
                    return DataContainer<uint, PLAYER_RANK>.Instance[row.RankID];
                }
            }
            return null;
        }
    }
}
