/*
 * Shows a ranking list that switches between two server views: the top-30 list and the list around
 * the player's own rank. mIsTop30 records which view is on screen. The Top30 button sends a
 * request only when it is false, and MyRank only when it is true; GetPvpRankSucceed rebuilds the
 * rows and flips the flag for each non-empty answer. Rows are ItemPvpMatchRankingPlayer objects
 * parented to the grid and destroyed when the window closes.
 */
using System;
using System.Collections.Generic;
using PB;
using UnityEngine;
namespace BeldeVia
{
    public class WndPvpMatchRanking : Window<WndPvpMatchRanking>
    {
        private UIScrollView mScrollView_Players;
        private UIGrid mGrid_Players;
        #region Panel Logic

        /// <summary>
        /// InitWndPvpMatchRanking sets this to false, so the first list passed in is treated as the
        /// own-rank view.
        /// </summary>
        private bool mIsTop30;

        #endregion

        /// <summary>
        /// Tracks the live rows so they can be destroyed before a rebuild and when the window
        /// closes.
        /// </summary>
        private System.Collections.Generic.List<ItemPvpMatchRankingPlayer> mItemPlayers = new List<ItemPvpMatchRankingPlayer>();
        public WndPvpMatchRanking() : base() { }

        public override string PrefabName
        {
            get { return "WndPvpMatchRanking"; }
        }

        protected override bool OnOpen()
        {
            mScrollView_Players = base.ScrollView("ScrollView_Players");
            mGrid_Players = base.Grid("Grid_Players");
            return true;
        }

        protected override bool OnClose()
        {
            DestroyRankingPlayer();
            return true;
        }

        public void InitWndPvpMatchRanking(List<item_pvp> playerInfos)
        {
            mIsTop30 = false;

            CreateRankingPlayer(playerInfos);
        }

        private void CreateRankingPlayer(List<item_pvp> playerInfos)
        {
            // Only the tracking list is cleared here; existing rows are destroyed by
            // DestroyRankingPlayer, which GetPvpRankSucceed calls first.
            mItemPlayers.Clear();

            for (int i = 0; i < playerInfos.Count; i++)
            {
                // Each row is created under the grid and named "Player_" followed by its index.
                ItemPvpMatchRankingPlayer itemPlayer = new ItemPvpMatchRankingPlayer(this, mGrid_Players.gameObject, "Player_" + i);
                mItemPlayers.Add(itemPlayer);

                itemPlayer.InitInfo(playerInfos[i]);
            }
        }

        private void DestroyRankingPlayer()
        {
            for (int i = 0; i < mItemPlayers.Count; i++)
            {
                mItemPlayers[i].Destroy();
            }
            mItemPlayers.Clear();
        }

        protected override void OnClicked(GameObject go)
        {
            // Close works even during settlement; outside that period it also asks
            // AccountDataManagerHelper to refresh the PvP data.
            if (go.name.Equals("Button_Close"))
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", Audio3DType.None);

                Close();
                if (!Singleton<GameDataManager>.Instance.CheckIsPvpSettlementTime())
                {
                    Singleton<AccountDataManagerHelper>.Instance.UpDataPvpDataForWnd();
                }
                return;
            }

            // During settlement the two view buttons only show a prompt, and both of its buttons
            // just hide it.
            if (Singleton<GameDataManager>.Instance.CheckIsPvpSettlementTime())
            {
                System.Action callback = () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                };
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1140021"),
                                                           callback, callback, "确定");
                Window<WndPromptBox>.Instance.Show();

                return;
            }

            switch (go.name)
            {
                case "Button_Top30":
                    {
                        if (mIsTop30 == false)
                        {
                            Singleton<AccountDataManagerHelper>.Instance.GetPvpRank(true, GetPvpRankSucceed);
                        }
                    }
                    break;
                case "Button_MyRank":
                    {
                        if (mIsTop30)
                        {
                            Singleton<AccountDataManagerHelper>.Instance.GetPvpRank(false, GetPvpRankSucceed);
                        }
                    }
                    break;
            }
        }

        private void GetPvpRankSucceed(HC_GET_PVP_RANK ret)
        {            
            // An empty list leaves the rows and the flag unchanged.
            if (ret.rank_list.Count > 0)
            {
                DestroyRankingPlayer();

                CreateRankingPlayer(ret.rank_list);
                // Enabling and repositioning the grid lays out the newly created rows.
                mGrid_Players.enabled = true;
                mGrid_Players.Reposition();

                // The flag is flipped so the next button press requests the other view.
                if (mIsTop30)
                {
                    mIsTop30 = false;
                }
                else
                {
                    mIsTop30 = true;
                }
            }
        }
    }
}
