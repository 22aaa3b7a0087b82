/*
 * Military rank window that shows an experience progress bar, the current rank's icon, name and
 * promotion condition, and a row of rank buttons tinted white up to the current rank and gray
 * beyond it. OnOpen binds the widgets and registers for RefreshPlayerCurrentRankInfo messages;
 * OnClose unregisters. OnShow disables the model arc-ball and refreshes, and OnHide re-enables it.
 * Clicking a rank button shows that rank's details and sets isSelectedRank, which keeps later
 * refreshes from overwriting them until the window is hidden.
 */
using System;
using UnityEngine;
using BeldeVia.Deploy;
namespace BeldeVia
{
    public class WndAccountMilitary : Window<WndAccountMilitary>
    {
        private UISprite mSprite_RankIcon;
        private UILabel mLabel_RankName;
        private UILabel mLabel_Condition;
        private UIProgressBar mProgressBarExp;

        /// <summary>
        /// True after a rank button has shown a rank; while set, UpdatePlayerCurrentRankInfo leaves
        /// the icon, name and condition alone. Cleared in OnHide.
        /// </summary>
        private bool isSelectedRank;

        public WndAccountMilitary()
        {

        }

        public override string PrefabName
        {
            get
            {
                return "WndAccountMilitary";
            }
        }

        protected override bool OnOpen()
        {
            mSprite_RankIcon = Sprite("Sprite_RankIcon");
            mLabel_RankName = Label("Label_RankName");
            mLabel_Condition = Label("Label_Condition");
            mProgressBarExp = Progressbar("ProgressBar_Exp");

            MsgManager.Instance.Register("RefreshPlayerCurrentRankInfo", OnMessage);

            return base.OnOpen();
        }

        protected override bool OnShow()
        {
            UIHelper.ActionModelArcBall(false);
            UpdatePlayerCurrentRankInfo();
            return true;
        }

        protected override bool OnHide()
        {
            UIHelper.ActionModelArcBall(true);
            isSelectedRank = false;
            return true;
        }

        protected override bool OnClose()
        {
            MsgManager.Instance.Unregister("RefreshPlayerCurrentRankInfo", OnMessage);
            return base.OnClose();
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "RefreshPlayerCurrentRankInfo":
                    UpdatePlayerCurrentRankInfo();
                    break;
            }
        }

        public void UpdatePlayerCurrentRankInfo()
        {
            #region 经验进度条
            // Above level 0 the bar measures progress from the growth row's Exp to Player.Exp; at
            // level 0 it is CurrentExp over Player.Exp.
            uint expPlayerGrowthID = 0;
            if (GameDataManager.Instance.Player.CurrentLevel > 0)
            {
                expPlayerGrowthID = GameDataManager.Instance.Player.ID__PLAYER_GROWTH_LV;
                // The growth ID is stepped back by one when it is past LevelGrowthIndex.
                if (expPlayerGrowthID > GameDataManager.Instance.Player.LevelGrowthIndex)
                {
                    expPlayerGrowthID--;
                }

                PLAYER_GROWTH_LV playerGrowthData = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[expPlayerGrowthID];
                // Example: growth row Exp 100, Player.Exp 300, CurrentExp 200 gives (200 - 100) /
                // (300 - 100) = 0.5.
                mProgressBarExp.value = (float)(GameDataManager.Instance.Player.CurrentExp - playerGrowthData.Exp) / (float)(GameDataManager.Instance.Player.Exp - playerGrowthData.Exp);
            }
            else
            {
                mProgressBarExp.value = (float)GameDataManager.Instance.Player.CurrentExp / (float)GameDataManager.Instance.Player.Exp;
            }
            #endregion

            PLAYER_RANK currentRank = MilitaryRankManager.Instance.GetCurrentRankInfo();

            // Skipped when a rank button is being viewed or there is no current rank; the progress
            // bar above is still updated.
            if (!isSelectedRank && currentRank != null)
            {
                if (mSprite_RankIcon != null)
                {
                    mSprite_RankIcon.spriteName = currentRank.Icon;
                }
                if (mLabel_RankName != null)
                {
                    mLabel_RankName.text = Localization.Get(currentRank.Name);
                }
                if (mLabel_Condition != null)
                {
                    // At level 1 or below the condition is always text 1300023; otherwise it
                    // compares CurrentExp with the Exp of growth row Level - 1.
                    if (GameDataManager.Instance.Player.Level <= 1)
                    {
                        mLabel_Condition.text = Localization.Get("1300023");
                    }
                    else
                    {
                        PLAYER_GROWTH_LV playerGrowthData = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[GameDataManager.Instance.Player.Level - 1];
                        if (GameDataManager.Instance.Player.CurrentExp >= playerGrowthData.Exp)
                        {
                            mLabel_Condition.text = Localization.Get("1300023");
                        }
                        else
                        {
                            // Example: row Exp 500 and CurrentExp 320 replace "$" with 180.
                            mLabel_Condition.text = Localization.Get("1300024").Replace("$", (playerGrowthData.Exp - GameDataManager.Instance.Player.CurrentExp).ToString());
                        }
                    }
                }
            }

            UIButton mButton_Rank = null;
            int i = 1;
            Transform tflbl;
            UISprite uislbl;

            // Each channel is 120/255, about 0.47.
            Color _gray = new Color((float)120 / 255, (float)120 / 255, (float)120 / 255);
            // j <= 1 forces the first lookup, then the loop continues while the last lookup found
            // a button, so buttons must be numbered without gaps from 1. With Button_Rank_1 to
            // Button_Rank_5 present, j runs 1 to 6 and stops after 6 finds nothing.
            for (int j = i; j <= 1 || mButton_Rank != null; j++)
            {
                mButton_Rank = UButton("Button_Rank_" + j);
                if (mButton_Rank != null)
                {
                    tflbl = mButton_Rank.transform.FindChild("Icon");

                    if (tflbl)
                    {
                        uislbl = tflbl.GetComponent<UISprite>();
                        if (uislbl != null)
                        {
                            if (currentRank != null)
                            {
                                // Rank 1 is always white when a current rank exists; later ranks
                                // are white up to the current rank's ID. With no current rank
                                // every icon is gray.
                                if (j <= (long)currentRank.ID || j <= 1)
                                {
                                    uislbl.color = Color.white;
                                }
                                else
                                {
                                    uislbl.color = _gray;
                                }
                            }
                            else
                            {
                                uislbl.color = _gray;
                            }
                        }
                    }
                }
            }

        }

        protected override void OnClicked(GameObject go)
        {
			AudioManager.Instance.Play("Audio_Button_True",3);
            switch (go.name)
            {
                case "Button_Close":
                    // Returns to the player info window, which opened this one.
                    Hide();
                    (Window<WndAccountPlayerInfo>.Instance).Show();

                    break;
            }
            // Checked after the switch; Substring(12) drops the 12-character "Button_Rank_"
            // prefix, so "Button_Rank_3" yields 3.
            if (go.name.StartsWith("Button_Rank_"))
            {
                uint index = (uint)int.Parse(go.name.Substring(12));
                Button_Rank_OnClick(index);
            }
        }

        /// <summary>
        /// Looks up the clicked rank by number and shows it in place of the current rank. An
        /// unknown number leaves the display and isSelectedRank unchanged.
        /// </summary>
        private void Button_Rank_OnClick(uint index)
        {
            PLAYER_RANK playerRank = MilitaryRankManager.Instance.GetMilitaryRankInfoByLevel(index);
            if (playerRank != null)
            {
                isSelectedRank = true;

                if (mSprite_RankIcon != null)
                {
                    mSprite_RankIcon.spriteName = playerRank.Icon;
                }
                if (mLabel_RankName != null)
                {
                    mLabel_RankName.text = Localization.Get(playerRank.Name);
                }
                if (mLabel_Condition != null)
                {
                    // Uses the same condition rules as UpdatePlayerCurrentRankInfo, but with the
                    // clicked rank number where that method uses the player level.
                    if (index <= 1)
                    {
                        mLabel_Condition.text = Localization.Get("1300023");
                    }
                    else
                    {
                        PLAYER_GROWTH_LV playerGrowthData = DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[index - 1];
                        if (GameDataManager.Instance.Player.CurrentExp >= playerGrowthData.Exp)
                        {
                            mLabel_Condition.text = Localization.Get("1300023");
                        }
                        else
                        {
                            mLabel_Condition.text = Localization.Get("1300024").Replace("$", (playerGrowthData.Exp - GameDataManager.Instance.Player.CurrentExp).ToString());
                        }
                    }
                }
            }
        }
    }
}
