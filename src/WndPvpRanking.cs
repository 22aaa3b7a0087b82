/*
 * Runs the PvP lobby: a list of opponent rows, four weapon slots to choose from, and labels for
 * award, rank, challenge count and energy. WndPvpMain opens it and calls InitWndPvpRanking with
 * the opponents. OnShow refreshes the weapon slots and labels and shows the player's model, OnHide
 * hides the model, and OnClose unregisters the refresh message and destroys the rows. Buttons
 * select a weapon, open the defend setup, fetch the match ranking or combat history from the
 * server, or ask for fresh PvP data. While the settlement period is active, only Return works;
 * every other button shows a prompt. A "UI_RefreshWndPvpRanking" message, registered from OnOpen
 * until OnClose, re-runs RefreshData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia;
using PB;

namespace BeldeVia
{
    public class WndPvpRanking : Window<WndPvpRanking>
    {
        /// <summary>
        /// One option per weapon slot. The slot index equals the weapon type: 0 speed, 1 scope, 2
        /// snipe, 3 near.
        /// </summary>
        private WeaponSwitchOption[] mWeaponSwitchOption = new WeaponSwitchOption[4];
        /// <summary>
        /// The option currently drawn as selected; SelectWeaponSwitchOption uses it to deselect the
        /// previous slot.
        /// </summary>
        private WeaponSwitchOption mCurSelectOption;

        /// <summary>
        /// The weapon of the selected slot, taken from that option's WeaponEnity.
        /// </summary>
        private WeaponDataEntity mCurSelectWeapon;
        public WeaponDataEntity CurSelWeapon
        {
            get { return mCurSelectWeapon; }
        }

        private UIScrollView mScrollView_Players;
        private UIGrid mGrid_Players;

        private UILabel mLabel_Award;
        private UILabel mLabel_Rank;
        private UILabel mLabel_ChallengeNum;
        private UILabel mLabel_EnergyNum;

        public UILabel Label_Rank
        {
            get { return mLabel_Rank; }
        }

        public UIGrid Grid_Players
        {
            get
            {
                return mGrid_Players;
            }
        }

        #region Panel logic

        /// <summary>
        /// The opponent rows currently under the grid.
        /// </summary>
        private List<ItemPvpPlayer> mItemPlayers = new List<ItemPvpPlayer>();

        #endregion

        public WndPvpRanking() : base() { }

        public override string PrefabName
        {
            get { return "WndPvpRanking"; }
        }

        private void RegisterMsg()
        {
            // Registration happens in OnOpen and removal in OnClose, so the refresh runs while the
            // window is open, even when it is hidden.
            Singleton<MsgManager>.Instance.Register("UI_RefreshWndPvpRanking", OnMessage);
        }

        private void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_RefreshWndPvpRanking", OnMessage);
        }

        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_RefreshWndPvpRanking":
                    RefreshData();
                    break;
                default:
                    break;
            }
        }
        
        protected override bool OnOpen()
        {
            RegisterMsg();
            for (int i = 0; i < mWeaponSwitchOption.Length; i++)
            {
                // Widgets are found by name, with the slot index after "#", matching the button
                // names handled in OnClicked.
                mWeaponSwitchOption[i] = new WeaponSwitchOption(Button("Button_WeaponSwitch_1#" + i), Sprite("Sprite_Icon_1#" + i),
                    Sprite("Sprite_Select_1#" + i), Sprite("Sprite_Lock#" + i));
                InitWeaponSwitchOption(i);
            }

            mScrollView_Players = base.ScrollView("ScrollView_Players");
            mGrid_Players = base.Grid("Grid_Players");

            mLabel_Award = base.Label("Label_Award");
            mLabel_Rank = base.Label("Label_Rank");
            mLabel_ChallengeNum = base.Label("Label_ChallengeNum");
            mLabel_EnergyNum = base.Label("Label_EnergyNum");
            return true;
        }

        private void InitWeaponSwitchOption(int index)
        {
            // Each slot reads its weapon from GameDataManager. The slot is locked when that weapon
            // is null and selected when it is the current weapon; its progress comes from the
            // weapon, or is 0 when the slot is locked.
            int weaponType = 0;
            bool weaponLock = false;
            bool weaponSelected = false;
            float weaponProgress = 0.0f;
            switch (index)
            {
                case 0:
                    {
                        weaponType = 0;
                        weaponLock = (Singleton<GameDataManager>.Instance.CurSpeedWeapon == null);
                        weaponSelected = (weaponLock) ? false
                            : (Singleton<GameDataManager>.Instance.CurSpeedWeapon != null && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurSpeedWeapon);
                        weaponProgress = Singleton<GameDataManager>.Instance.CurSpeedWeapon == null ? 0f : Singleton<GameDataManager>.Instance.CurSpeedWeapon.GetProgress();
                        break;
                    }
                case 3:
                    {
                        weaponType = 3;
                        weaponLock = (Singleton<GameDataManager>.Instance.CurNearWeapon == null);
                        weaponSelected = (weaponLock) ? false
                            : ((Singleton<GameDataManager>.Instance.CurNearWeapon != null && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurNearWeapon));
                        weaponProgress = Singleton<GameDataManager>.Instance.CurNearWeapon == null ? 0f : Singleton<GameDataManager>.Instance.CurNearWeapon.GetProgress();
                        break;
                    }
                case 2:
                    {
                        weaponType = 2;
                        weaponLock = (Singleton<GameDataManager>.Instance.CurSnipeWeapon == null);
                        weaponSelected = (weaponLock) ? false
                            : (Singleton<GameDataManager>.Instance.CurSnipeWeapon != null && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurSnipeWeapon);
                        weaponProgress = Singleton<GameDataManager>.Instance.CurSnipeWeapon == null ? 0.0f : Singleton<GameDataManager>.Instance.CurSnipeWeapon.GetProgress();
                        break;
                    }
                case 1:
                    {
                        weaponType = 1;
                        weaponLock = (Singleton<GameDataManager>.Instance.CurScopeWeapon == null);
                        weaponSelected = (weaponLock) ? false
                            : (Singleton<GameDataManager>.Instance.CurScopeWeapon != null && Singleton<GameDataManager>.Instance.CurWeapon == Singleton<GameDataManager>.Instance.CurScopeWeapon);
                        weaponProgress = Singleton<GameDataManager>.Instance.CurScopeWeapon == null ? 0.0f : Singleton<GameDataManager>.Instance.CurScopeWeapon.GetProgress();
                        break;
                    }
            }

            mWeaponSwitchOption[index].InitOption(weaponType, weaponLock, weaponSelected, weaponProgress);

            // mCurSelectOption and mCurSelectWeapon change only when a slot is selected, so if no
            // slot matches the current weapon they keep their previous values.
            if (weaponSelected)
            {
                mCurSelectOption = mWeaponSwitchOption[index];
                mCurSelectWeapon = mCurSelectOption.WeaponEnity;
            }
        }

        public void InitWndPvpRanking(List<item_pvp> playerInfos)
        {
            // The labels are filled before the rows are created.
            RefreshData();
            CreatePvpPlayers(playerInfos);
        }

        private void RefreshData()
        {
            // Runs first so the counts read afterwards reflect any reset it applies.
            Singleton<GameDataManager>.Instance.CheckAndResetPvpCopy();

            mLabel_Award.text = Singleton<GameDataManager>.Instance.PvpSucceedAward.ToString();
            mLabel_Rank.text = Singleton<GameDataManager>.Instance.PvpRank.ToString();
            // For example, 3 used of 5 shows the localized text followed by "3/5".
            mLabel_ChallengeNum.text = Localization.Get("1140026") + " " + Singleton<GameDataManager>.Instance.PvpNum + "/"
                + Singleton<GameDataManager>.Instance.MaxPvpNum;
            mLabel_EnergyNum.text = Localization.Get("1220014") + " " + Singleton<GameDataManager>.Instance.PvpPower;
        }

        public void CreatePvpPlayers(List<item_pvp> playerInfos)
        {
            // Only the tracking list is cleared here; GetPvpPlayersSucceed destroys the old rows
            // through DestroyPvpPlayers before rebuilding.
            mItemPlayers.Clear();
            for (int i = 0; i < playerInfos.Count; i++)
            {
                // The player's own entry is skipped by comparing the decoded user_id with the
                // logged-in id.
                if (Helper.ConvertByteArrayToStringForProtocolBuffer(playerInfos[i].user_id) != Singleton<AccountDataManager>.Instance.User_id)
                {
                    // Row names keep the original list index, so skipping the own entry leaves a
                    // gap, such as Player_0 followed by Player_2.
                    ItemPvpPlayer itemPlayer = new ItemPvpPlayer(this, mGrid_Players.gameObject, "Player_" + i);
                    mItemPlayers.Add(itemPlayer);

                    itemPlayer.InitInfo(playerInfos[i]);
                }
            }
        }

        public void DestroyPvpPlayers()
        {
            for (int i = 0; i < mItemPlayers.Count; i++)
            {
                mItemPlayers[i].Destroy();
            }
            mItemPlayers.Clear();
        }

        protected override bool OnShow()
        {
            #region 显示自己的模型

            Message msgShow = new Message("UI_ShowRole");
            Singleton<MsgManager>.Instance.SendMessage(msgShow);

            #endregion

            // All four slots are rebuilt each time the window is shown, so their lock, selection
            // and progress follow the current GameDataManager weapons.
            for (int i = 0; i < mWeaponSwitchOption.Length; i++)
            {
                InitWeaponSwitchOption(i);
            }

            RefreshData();
            
            return true;
        }

        protected override bool OnClose()
        {
            UnRegisterMsg();
            DestroyPvpPlayers();
            return true;
        }

        protected override bool OnHide()
        {
            #region 隐藏自己的模型

            Message msgHide = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(msgHide);

            #endregion

            return base.OnHide();
        }

        protected override void OnClicked(GameObject go)
        {
            // Return is checked before the settlement guard, so it always closes this window and
            // reopens WndPvpMain.
            if (go.name.Equals("Button_Return"))
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", Audio3DType.None);

                Close();

                WndPvpMain.Instance.Open();

                return;
            }

            // During settlement the prompt shown here has confirm and cancel callbacks that both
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
                case "Button_WeaponSwitch_1#0":
                    SelectWeaponSwitchOption(0);
                    break;
                case "Button_WeaponSwitch_1#1":
                    SelectWeaponSwitchOption(1);
                    break;
                case "Button_WeaponSwitch_1#2":
                    SelectWeaponSwitchOption(2);
                    break;
                case "Button_WeaponSwitch_1#3":
                    SelectWeaponSwitchOption(3);
                    break;

                case "Button_Defend":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", Audio3DType.None);

                        // Using Hide instead of Close keeps the rows and the message registration
                        // for when this window is shown again.
                        Hide();
                        Window<WndPvpRankingDefend>.Instance.Open();
                    }
                    break;
                case "Button_Ranking":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", Audio3DType.None);

                        // Requests the own-rank list (false), which matches WndPvpMatchRanking
                        // treating its first list as that view.
                        Singleton<AccountDataManagerHelper>.Instance.GetPvpRank(false, GetPvpRankSucceed);
                    }
                    break;
                case "Button_History":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", Audio3DType.None);

                        // The combat history window opens from GetPvpCombatSucceed once the server
                        // replies.
                        Singleton<AccountDataManagerHelper>.Instance.GetPvpCombat(GetPvpCombatSucceed);
                    }
                    break;
                case "Button_Change":
                    {
                        Singleton<AccountDataManagerHelper>.Instance.UpDataPvpDataForWnd();
                    }
                    break;
                case "Button_Regulation":
                    {
                        Window<WndPvpRegulation>.Instance.Open();
                    }
                    break;
            }
        }

        private void SelectWeaponSwitchOption(int index)
        {
            // Clicking the slot that is already selected does nothing, so no sound plays and no
            // weapon message is sent.
            if (mCurSelectOption != null && mCurSelectOption == mWeaponSwitchOption[index])
            {
                return;
            }

            if (mCurSelectOption != null)
            {
                mCurSelectOption.SelectOptin(false);
            }

            mCurSelectOption = mWeaponSwitchOption[index];
            mCurSelectOption.SelectOptin(true);

            mCurSelectWeapon = mCurSelectOption.WeaponEnity;

            Singleton<AudioManager>.Instance.Play("Audio_Player_SwitchWeapon", Audio3DType.None);

            // Announces the new weapon's ResID under the "ID" argument.
            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", mCurSelectWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Sends the same weapon-change message as SelectWeaponSwitchOption for a given id, without
        /// changing the slot selection.
        /// </summary>
        private void ChangeWeapon(string id)
        {
            Message msg = new Message("UI_ChangeWeapon");
            msg.AddArg("ID", id);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        /// <summary>
        ///  外部获取新手教学按钮用
        /// </summary>
        public UIButton GetNewbieCourseUIButton()
        {
            // Returns the first opponent row's Button_Go, or null when there are no rows.
            if (mItemPlayers.Count > 0 && mItemPlayers[0] != null)
            {
                return mItemPlayers[0].UButton("Button_Go");
            }
            else
            {
                return null;
            }
        }

        #region Handle Server Return

        private void GetPvpPlayersSucceed(HC_GET_PVP_DATA ret)
        {
            // An empty opponent list keeps the current rows.
            if (ret.enemy.Count > 0)
            {
                DestroyPvpPlayers();

                CreatePvpPlayers(ret.enemy);
                // Enabling and repositioning the grid lays out the rebuilt rows.
                mGrid_Players.enabled = true;
                mGrid_Players.Reposition();
            }
        }

        private void GetPvpRankSucceed(HC_GET_PVP_RANK ret)
        {            
            // Only a non-empty list opens WndPvpMatchRanking; an empty one does nothing.
            if (ret.rank_list.Count > 0)
            {
                Window<WndPvpMatchRanking>.Instance.Open();

                Window<WndPvpMatchRanking>.Instance.InitWndPvpMatchRanking(ret.rank_list);
            }
        }

        private void GetPvpCombatSucceed(HC_GET_COMBAT ret)
        {
            // The history window opens even when the combat list is empty.
            Window<WndPvpHistoryRanking>.Instance.Open();

            Window<WndPvpHistoryRanking>.Instance.InitWndPvpHistoryRanking(ret.combat_list);
        }

        #endregion

    }
}
