/*
 * Shows the end-of-run summary for endless mode. On show it credits the run's gold and experience,
 * saves account and task data, and fills three task items while keeping their grid hidden. Init
 * must then be called with the fight time, score and gold, and UpDate called every frame, so the
 * time counts up first and then the gold and score. Only when both gold and score reach their
 * targets does UpDate reveal the task grid and enable the two buttons. Both buttons send the
 * command to enter the main city.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
	public sealed class WndEndlessEnd : Window<WndEndlessEnd>
    {
        #region View Area
        UILabel mLabelMinutes;
        UILabel mLabelSeconds;
        UILabel mLabelGold;
        UILabel mLabelScore;

        /// <summary>
        /// Count-up stage driven by UpDate: EWS_FightTime, then EWS_ExpAndGold, then EWS_Nothing,
        /// after which UpDate does nothing.
        /// </summary>
        UIHelper.ECountWndState mState;
        /// <summary>
        /// Current and target values for the count-up; Init resets each current value to zero and
        /// sets each target from its arguments.
        /// </summary>
        float mCurTime;
        float mMaxTime;

        uint mCurGold;
        uint mMaxGold;
        uint mCurScore;
        uint mMaxScore;

        /// <summary>
        /// OnOpen adds exactly three ItemTask entries, and OnClose destroys and removes all of
        /// them. This keeps SetTask's index into its three-element task array in range across
        /// reopens.
        /// </summary>
        List<WindowItem> mTaskItems = new List<WindowItem>();
        UIButton mButtonReturn;
        UIButton mButtonAgain;
        UIGrid mGridTask;
        #endregion
        public WndEndlessEnd() { }

        public override string PrefabName
        {
            get
            {
                return "WndEndlessEnd";
            }
        }

        protected override bool OnOpen()
        {
            mLabelMinutes = Label("Label_LevelTimeM");
            mLabelSeconds = Label("Label_LevelTimeS");
            mLabelGold = Label("Label_Gold");
            mLabelScore = Label("Label_Score");
            mButtonReturn = UButton("Button_Return");
            mButtonAgain = UButton("Button_Again");
            mGridTask = Grid("Grid_Task");
            for (int i = 0; i < 3; i++)
            {
                // Each item is created under the task grid's object and named ItemTask0 to
                // ItemTask2.
                ItemTask task = new ItemTask(this, mGridTask.gameObject, "ItemTask" + i);
                mTaskItems.Add(task);
            }

            return true;
        }

        protected override bool OnClose()
        {
            foreach (WindowItem item in mTaskItems)
            {
                item.Destroy();
            }
            mTaskItems.Clear();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    {
                        // Both buttons send the same enter-main-city command. Button_Again differs
                        // only by also storing the WndDailyCopyOfEndlessMode type name in
                        // Global.OpenWindow.
                        Message RetunToBigWorld = new Message("CMD_ENTERMAINCITY");
                        Singleton<MsgManager>.Instance.SendMessage(RetunToBigWorld);
                        Hide();
                        break;
                    }
                case "Button_Again":
                    {
                        Message RetunToBigWorld = new Message("CMD_ENTERMAINCITY");
                        Singleton<MsgManager>.Instance.SendMessage(RetunToBigWorld);
                        BeldeVia.Data.Global.OpenWindow = typeof(WndDailyCopyOfEndlessMode).Name;
                        Hide();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the labels and disables both buttons until UpDate finishes counting. Gold is read
        /// back from the combat window's drop label text, so that text must parse as an unsigned
        /// integer or Convert.ToUInt32 throws a FormatException.
        /// </summary>
        protected override bool OnShow()
        {
            mLabelMinutes.text = string.Empty;
            mLabelSeconds.text = string.Empty;
            mLabelGold.text = string.Empty;
            mLabelScore.text = string.Empty;
            mButtonReturn.isEnabled = false;
            mButtonAgain.isEnabled = false;

            //add gold and exp
            Singleton<GameDataManager>.Instance.AddGold(System.Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));

            // Experience is added only below the maximum level. For example, a score of 1250 times
            // 0.01 gives 12.5, which the uint cast truncates to 12. The player entity is then
            // rebuilt from the new PlayerExp total.
            if (Singleton<GameDataManager>.Instance.Player.CurrentLevel < Singleton<GameDataManager>.Instance.Player.MaxLevel)
            {
                Singleton<GameDataManager>.Instance.PlayerExp += (uint)(Singleton<LevelManager>.Instance.CurIntegral * 0.01f);
                Singleton<GameDataManager>.Instance.Player = new PlayerDataEntity("normal", Singleton<GameDataManager>.Instance.PlayerExp);
            }
            //save player info
            Singleton<GameDataManager>.Instance.SaveAccountData();

            // Saving happens here in OnShow, apart from the on-screen count-up that UpDate plays
            // later.
            Singleton<GameDataManager>.Instance.SaveTaskData();

            // SetTask fills the items and hides their grid; UpDate shows the grid again at the
            // end.
            SetTask();
            return true;
        }

        /// <summary>
        /// Starts the count-up from zero toward the given targets and plays the counting sound,
        /// which UpDate stops once gold and score are both done.
        /// </summary>
        public void Init(float fightTime, uint score, uint gold)
        {
            mCurTime = 0;
            mMaxTime = fightTime;

            mCurScore = 0;
            mMaxScore = score;

            mCurGold = 0;
            mMaxGold = gold;

            mState = UIHelper.ECountWndState.EWS_FightTime;
            Singleton<AudioManager>.Instance.Play("Audio_Number", 1);
        }

        /// <summary>
        /// Advances the current stage by the frame delta fTick.
        /// </summary>
        public void UpDate(float fTick)
        {

            switch (mState)
            {
                case UIHelper.ECountWndState.EWS_FightTime:
                    mCurTime = UIHelper.SetUITimeCount(mLabelMinutes, mLabelSeconds, Helper.FormatTime(mCurTime), fTick, mMaxTime, mCurTime);
                    // Moves on only when the returned time equals mMaxTime exactly.
                    if (mCurTime == mMaxTime)
                    {
                        mState = UIHelper.ECountWndState.EWS_ExpAndGold;
                    }
                    break;
                // Gold and score count in the same frame. Gold is still passed to SetUIGoldCount
                // when it equals its target, while score is updated only below its target.
                case UIHelper.ECountWndState.EWS_ExpAndGold:
                    //set gold
                    if (mCurGold <= mMaxGold)
                    {
                        mCurGold = UIHelper.SetUIGoldCount(mLabelGold, mCurGold, mMaxGold);
                    }

                    //set score
                    if (mCurScore < mMaxScore)
                    {
                        mCurScore = UIHelper.SetUIScoreCount(mLabelScore, mCurScore, mMaxScore);
                    }

                    // Reveals the grid and enables both buttons together, then switches to
                    // EWS_Nothing so this block runs once.
                    if (mCurGold == mMaxGold && mCurScore == mMaxScore)
                    {
                        mGridTask.gameObject.SetActive(true);
                        mGridTask.enabled = true;

                        mState = UIHelper.ECountWndState.EWS_Nothing;
                        mButtonReturn.isEnabled = true;
                        mButtonAgain.isEnabled = true;
                        Singleton<AudioManager>.Instance.Stop("Audio_Number", false);
                    }
                    break;
                default:
                    break;
            }
        }

        void SetTask()
        {
            // The order is monster, gold, integral, which matches item order ItemTask0 to
            // ItemTask2.
            TaskDataEntity[] tasks = new TaskDataEntity[3]{
			Singleton<GameDataManager>.Instance.MonsterTask,
			Singleton<GameDataManager>.Instance.GoldTask,
			Singleton<GameDataManager>.Instance.IntegralTask
		};

            int i = 0;
            foreach (WindowItem item in mTaskItems)
            {
                if (item is ItemTask)
                    (item as ItemTask).SetItemTask(tasks[i], false, false);
                i++;
            }
            // Kept hidden until the count-up ends in UpDate.
            mGridTask.gameObject.SetActive(false);
        }
    }
}
