/*
 * Leaderboard window whose rows are supplied by the caller. InitWndPvpResRanking replaces any
 * existing rows with one ItemPvpResRankingPlayer per entry, in list order. OnClose destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Resource-battle leaderboard: one ItemPvpResRankingPlayer a player
    public class WndPvpResLeaderBoard : Window<WndPvpResLeaderBoard>
    {
        private UIGrid mGrid_Players;
        private List<ItemPvpResRankingPlayer> mItemPlayers = new List<ItemPvpResRankingPlayer>();

        public override string PrefabName { get { return "WndPvpResLeaderBoard"; } }

        protected override bool OnOpen()
        {
            mGrid_Players = Grid("Grid_Players");
            UButton("Button_Close");
            return base.OnOpen();
        }

        /// <summary>
        /// Needs the window open first, because mGrid_Players is set only in OnOpen. Calling it
        /// again rebuilds the rows rather than appending to them.
        /// </summary>
        public void InitWndPvpResRanking(List<PB.item_res_pvp> rank)
        {
            DestroyRankingPlayer();
            for (int i = 0; i < rank.Count; i++)
            {
                // Names use the list position, for example Player_0 for the first entry, so they
                // stay unique within one fill.
                ItemPvpResRankingPlayer item = new ItemPvpResRankingPlayer(this, mGrid_Players.gameObject, "Player_" + i);
                item.InitInfo(rank[i]);
                mItemPlayers.Add(item);
            }
            mGrid_Players.Reposition();
        }

        private void DestroyRankingPlayer()
        {
            foreach (ItemPvpResRankingPlayer item in mItemPlayers)
            {
                item.Destroy();
            }
            mItemPlayers.Clear();
        }

        protected override bool OnClose()
        {
            DestroyRankingPlayer();
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Close")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                Close();
            }
        }
    }
}
