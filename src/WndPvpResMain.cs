/*
 * Drives the main screen of the resource PvP mode. When the window opens it caches its labels,
 * sprites and buttons, and on each show it fills in the player's score and tier icon. Button
 * clicks either switch to other windows or spend diamonds on boosts. The rank data comes from
 * PvpResMainManager.SelfRankData when it is already cached; otherwise a server request's callback
 * stores it there. Other code pushes per-role timing state in through SetBoostTimeInfo, which also
 * records the selected role that the boost and finish-now handlers act on, so SetBoostTimeInfo
 * must run before those buttons are used.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class WndPvpResMain : WindowT
    {
        /// <summary>
        /// Lazily created backing field for Instance; SetInstanceNull clears it so the next
        /// Instance access builds a fresh window object.
        /// </summary>
        private static WndPvpResMain mInstance;
        private UILabel mLabelBoostCost;
        private UILabel mLabelBoostAllCost;
        private UILabel mLabelFinishNowCost;
        private UILabel mLabelRemainTime;
        private UILabel mLabelBoostRemainTime;
        private UILabel mLabelRankNum;

        private UISprite mSpriteRankIcon;
        private UISprite mSpriteFinishProgress;
        private UISprite mSpriteBoostProgress;

        private UIWidget mWidget_Options;
        private UIButton mButton_Boost;
        private UIButton mButton_BoostAll;

        /// <summary>
        /// Role last handed to SetBoostTimeInfo; it stays null until that call, yet the boost and
        /// finish-now paths dereference it.
        /// </summary>
        private AiPlayer CurSelectRole;
        public WndPvpResMain()
        {
        }

        public override string PrefabName
        {
            get
            {
                return "WndPvpResMain";
            }
        }

        /// <summary>
        /// Creates the window on first access and also points the base class's msInstance at the
        /// same object.
        /// </summary>
        public static WndPvpResMain Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndPvpResMain();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only when the singleton exists and its WndObject has been built; reading Instance
        /// instead would create a window as a side effect.
        /// </summary>
        public static bool Exist
        {
            get { return mInstance != null && mInstance.WndObject != null; }
        }

        /// <summary>
        /// Registers this window as the shared WindowT.Instance, creating it first if needed.
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT.Instance = Instance;
        }

        /// <summary>
        /// Drops the static reference before the base teardown runs, so Exist turns false and
        /// Instance rebuilds later.
        /// </summary>
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        /// <summary>
        /// Dispatches on the clicked object's name; names not listed here are ignored.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_SetRoles":
                    {
                        Hide();
                        WndPvpResRoleInfo.Instance.Open(true);
                    }
                    break;
                case "Button_Boost":
                    {
                        // Fixed price of 20 diamonds; BoostSuccess is passed for both callback
                        // slots of CostDiamond, and the last two arguments are null.
                        uint cost = 20;
                        GameDataManager.Instance.CostDiamond(cost, BoostSuccess, BoostSuccess, null, null);
                    }
                    break;
                case "Button_FinishNow":
                    {
                        // Backdates the selected role's gold-collection time by three hours and
                        // stores it in DateTime's default string form (at 12:00 it stores 09:00),
                        // then shows the progress bar as full and clears the countdown text.
                        GameDataManager.Instance.SetPvpResGetGoldTime(CurSelectRole.ResID, DateTime.Now.AddHours(-3).ToString());
                        mSpriteFinishProgress.fillAmount = 1;
                        mLabelRemainTime.text = string.Empty;
                    }
                    break;
                case "Button_BoostAll":
                    {
                        uint cost = 20;
                        GameDataManager.Instance.CostDiamond(cost, BoostAllSuccess, BoostAllSuccess, null, null);
                    }
                    break;
                case "Button_Result":
                    {
                        WndPVPResRecord.Instance.Open(true);
                    }
                    break;
                case "Button_Return":
                    {
                        ReturnMainCity();
                        break;
                    }
                case "Button_Match":
                    {
                        Hide();
                        WndResourceBattle.Instance.Open(true);
                    }
                    break;
                case "Button_Rank":
                    {
                        // Asks for the leaderboard; the failure callback is empty, so a failed
                        // request changes nothing on screen.
                        Singleton<AccountDataManagerHelper>.Instance.GetPvpResLeaderborad(true, GetPvpRESRankSucceed, GetPvpRESRankFail);
                    }
                    break;
            }
        }
        private void GetPvpRESRankSucceed(PB.HC_GET_RES_RANK ret)
        {
            // An empty rank list opens no leaderboard window.
            if (ret.rank.Count > 0)
            {
                WndPvpResLeaderBoard.Instance.Open(true);
                WndPvpResLeaderBoard.Instance.InitWndPvpResRanking(ret.rank);
            }
        }
        private void GetPvpRESRankFail()
        {

        }
        /// <summary>
        /// Runs after the diamond payment succeeds and boosts only the role recorded by
        /// SetBoostTimeInfo.
        /// </summary>
        private void BoostSuccess()
        {
            CurSelectRole.Boost();
        }
        private void FinishNowSuccess()
        {
            GameDataManager.Instance.SetPvpResGetGoldTime(CurSelectRole.ResID, DateTime.Now.AddHours(-3).ToString());
            mSpriteFinishProgress.fillAmount = 1;
            mLabelRemainTime.text = string.Empty;
        }
        private void BoostAllSuccess()
        {
            PvpResMainManager.Instance.BoostAll();
        }
        protected override bool OnShow()
        {
            // The options panel stays hidden until SetBoostTimeInfo turns it back on for a chosen
            // role.
            mWidget_Options.gameObject.SetActive(false);
            // Uses the cached rank data when present; otherwise it requests the data, and
            // InitRankInfo both fills the labels and seeds the cache when the reply arrives.
            if (PvpResMainManager.Instance.SelfRankData != null)
            {
                InitRankInfo(PvpResMainManager.Instance.SelfRankData);
            }
            else
            {
                AccountDataManager.Instance.RequestPVPResRankData(InitRankInfo, null);
            }
            return base.OnShow();
        }
        protected override bool OnOpen()
        {
            // Child lookups by prefab name; these must run before OnShow or SetBoostTimeInfo
            // touches the fields.
            mLabelBoostCost = Label("Label_BoostCost");
            mLabelBoostAllCost=Label("Label_BoostAllCost");
            mLabelFinishNowCost=Label("Label_FinishNowCost");
            mLabelRemainTime =Label("Label_RemainTime");
            mLabelBoostRemainTime=Label("Label_BoostRemainTime");
            mLabelRankNum=Label("Label_RankNum");


            mSpriteRankIcon = Sprite("Sprite_Rankicon");
            mSpriteFinishProgress = Sprite("Sprite_FinishNowProgress");
            mSpriteBoostProgress = Sprite("Sprite_BoostProgress");

            mWidget_Options = UWidget("Widget_Options");
            mButton_Boost = UButton("Button_Boost");
            mButton_BoostAll = UButton("Button_BoostAll");
            return base.OnOpen();
        }
        private void InitRankInfo(PB.HC_JOIN_RES data)
        {
            // Caches only when the cache is empty, so a later reply never replaces data that is
            // already stored; the labels are refreshed either way.
            if (PvpResMainManager.Instance.SelfRankData == null)
            {
                PvpResMainManager.Instance.SelfRankData = data;
            }
            // The rank label shows the jifen score; the tier icon name is derived from the win
            // count and rank.
            mLabelRankNum.text = data.jifen.ToString();
            mSpriteRankIcon.spriteName = GameDataManager.Instance.GetPvpResDuanWei(data.num_win, data.rank);
        }
        public void SetBoostTimeInfo(float FinishnowProgress,bool boostAll,float boostRemainTime, string boostremainstring, string finishnowstring, AiPlayer role)
        {
            // Showing the options panel here undoes the hide performed in OnShow.
            mWidget_Options.gameObject.SetActive(true);
            mButton_BoostAll.gameObject.SetActive(boostAll);
            // Both progress values go straight into fillAmount, the 0-to-1 fill fraction of an
            // NGUI sprite, so callers must pass values already scaled to that range.
            mSpriteFinishProgress.fillAmount = FinishnowProgress;
            mSpriteBoostProgress.fillAmount = boostRemainTime;
            mLabelBoostRemainTime.text = boostremainstring;
            mLabelRemainTime.text = finishnowstring;
            CurSelectRole = role;
            // The button component and its BoxCollider are toggled together, so a role already
            // boosting can't receive Boost clicks at all.
            if (CurSelectRole.IsInBoost)
            {
                mButton_Boost.enabled = false;
                mButton_Boost.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                mButton_Boost.enabled = true;
                mButton_Boost.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
        private void ReturnMainCity()
        {
            // Returning is done by sending CMD_ENTERMAINCITY through MsgManager, not by closing
            // this window directly.
            Message message = new Message("CMD_ENTERMAINCITY");
            MsgManager.Instance.SendMessage(message);
        }
        private void SetRankInfo()
        {

        }
    }
}
