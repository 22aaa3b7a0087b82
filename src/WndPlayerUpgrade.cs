/*
 * Shows a popup each time the player's rank goes up. On open it subscribes to two messages, finds
 * its controls and records the growth entry for the player's current level as the baseline.
 * RefreshPlayerLevel messages queue a level only when its rank id is above the baseline's, which
 * then moves to that level. An externally driven Update pops one queued level into the panel and
 * shows it while the window is hidden. When ControlShow is set, Update waits for ShowPlayerUpgrade
 * first. The OK button resets both flags, sends a hide message, refreshes daily copy unlock state
 * and hides the window.
 */
using BeldeVia;
using BeldeVia.Deploy;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndPlayerUpgrade : Window<WndPlayerUpgrade>
    {
        private UISprite mSpriteRankIcon;

        private UILabel mLabelUpgradeInfo;

        /// <summary>
        /// Levels waiting to be shown, one per popup, in arrival order.
        /// </summary>
        private Queue<uint> mUpgradeInfoQueue = new Queue<uint>();
        
        private uint mCurLevel;

        /// <summary>
        /// Growth entry of the baseline level; only a higher RankID than this queues a popup.
        /// </summary>
        private BeldeVia.Deploy.PLAYER_GROWTH_LV mCurPlayerGrowthLv;

        private const string FORMATUPGRADEINFO = "等级{0}-{1}";

        /// <summary>
        /// When true, queued popups are held until a ShowPlayerUpgrade message sets canshow.
        /// </summary>
        private bool mControlShow = false;
        public bool ControlShow
        {
            get { return mControlShow; }
            set { mControlShow = value; }
        }

        protected override bool OnOpen()
        {
            RegisterMsg();
            RegisterControl();
            return base.OnOpen();
        }

        private void RegisterMsg()
        {
            Singleton<MsgManager>.Instance.Register("RefreshPlayerLevel", OnMessage);
            Singleton<MsgManager>.Instance.Register("ShowPlayerUpgrade", OnMessage);
        }

        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "RefreshPlayerLevel":
                    {
                        // The unboxing cast needs the argument to be boxed as uint, or it throws
                        // InvalidCastException.
                        uint level = (uint)msg.GetArg("Level");
                        PushPlayerUpgradeInfo(level);
                    }
                    break;
                case "ShowPlayerUpgrade":
                    {
                        canshow = true;
                    }
                    break;
                default:
                    break;
            }
        }

        protected override bool OnClose()
        {
            UnRegisterMsg();
            return base.OnHide();
        }

        private void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("RefreshPlayerLevel", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("ShowPlayerUpgrade", OnMessage);
        }

        private void RegisterControl()
        {
            mSpriteRankIcon = Sprite("Sprite_RankIcon");
            mLabelUpgradeInfo = Label("Label_UpgradeInfo");
            // The baseline starts at the player's level at open time, so only rank rises after
            // that point are queued.
            UpdateCurUpgradeInfo(Singleton<GameDataManager>.Instance.Player.CurrentLevel);
        }

        private void UpdateCurUpgradeInfo(uint level)
        {
            mCurLevel = level;
            mCurPlayerGrowthLv = GetPlayerGrowthLv(level);
        }

        private BeldeVia.Deploy.PLAYER_GROWTH_LV GetPlayerGrowthLv(uint level)
        {
            return DataContainer<uint, PLAYER_GROWTH_LV>.Instance.Items[level];
        }

        private void PushPlayerUpgradeInfo(uint level)
        {
            BeldeVia.Deploy.PLAYER_GROWTH_LV param = GetPlayerGrowthLv(level);
            // Example: baseline rank 2, a level with rank 2 is ignored, while a level with rank 3
            // is queued and becomes the new baseline, so later rank-3 levels are ignored.
            if (param.RankID > mCurPlayerGrowthLv.RankID)
            {
                mUpgradeInfoQueue.Enqueue(level);
                UpdateCurUpgradeInfo(level);
            }
        }

        /// <summary>
        /// Set only by the ShowPlayerUpgrade message and cleared by the OK button.
        /// </summary>
        private bool canshow = false;

        public void Update(float fTick)
        {
            // While a popup is visible nothing more is dequeued, so queued rank-ups appear one at
            // a time, each after OK hides the previous one.
            if (!Window<WndPlayerUpgrade>.Exist || IsVisible)
            {
                return;
            }

            if (mControlShow && !canshow)
            {
                return;
            }

            if (mUpgradeInfoQueue != null && mUpgradeInfoQueue.Count > 0)
            {
                // UpdatePanel dequeues the level, so each queued entry is shown exactly once.
                UpdatePanel();
                Show();
            }
        }

        private void UpdatePanel()
        {
            uint level = mUpgradeInfoQueue.Dequeue();
            BeldeVia.Deploy.PLAYER_GROWTH_LV playerGrowthLvParam = GetPlayerGrowthLv(level);
            PLAYER_RANK rankParam = DataContainer<uint, PLAYER_RANK>.Instance.Items[playerGrowthLvParam.RankID];
            mSpriteRankIcon.spriteName = rankParam.Icon;
            // The text is the localized prefix, then the level number, a dash and the localized
            // rank name.
            mLabelUpgradeInfo.text = Localization.Get("1040007") + playerGrowthLvParam.Level + "-" + Localization.Get(rankParam.Name);
        }

        protected override void OnClicked(GameObject go)
        {
            string s1 = go.name;
            switch (s1)
            {
                case "Button_Ok":
                    ClickOkBtn(); break;
            }
        }

        private void ClickOkBtn()
        {
            // After OK, later popups no longer wait for ShowPlayerUpgrade unless ControlShow is
            // set again.
            mControlShow = false;
            canshow = false;
            Message msg = new Message("UI_HideDailyCopyPoint");
            Singleton<MsgManager>.Instance.SendMessage(msg);
            Singleton<GameDataManager>.Instance.RefreshAllDailyCopyUnlockState();
            Hide();
        }

        public override string PrefabName
        {
            get { return "WndPlayerUpgrade"; }
        }
    }
}
