/*
 * Renders one daily task as a list row and reacts to its two buttons. SetInfo copies the bound
 * TaskDataEntity into the labels, the progress bar and the reward icon, then shows exactly one of
 * the Go, Get or Got sprites according to the task's finish state in GameDataManager. The
 * constructor binds the first entity, and ResetInfo rebinds the row when WndDailyTask's loop drag
 * reuses it for another task. Go sends the player to a window chosen by the task type and hides
 * the task window. Get claims the reward and rebuilds the whole daily task window.
 */
using UnityEngine;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
	public class ItemDailyTask : WindowItem
	{
        UILabel mLabel_TaskName;
        UILabel mLabel_CurValue;
        UILabel mLabel_TargetValue;
        UISprite mSprite_RewardType;
        UISprite mSprite_Get;
        UISprite mSprite_Got;
        UISprite mSprite_Go;
        UIProgressBar mProgressBar_Lv;
        UILabel mLabel_RewardNum;

        /// <summary>
        /// Task currently bound to this row; every read in SetInfo, OnClicked and GetAwardSucceed
        /// goes through it, so it must be non-null while the row is alive.
        /// </summary>
        TaskDataEntity mCurEntity;

        /// <summary>
        /// Child widgets are looked up by name before SetInfo runs, because SetInfo writes to all
        /// of them; the entity must already be valid here.
        /// </summary>
        public ItemDailyTask(WindowBase owner, GameObject parent, string name, TaskDataEntity entity) : base(owner, parent, name)
        {
            mLabel_TaskName = Label("Label_TaskName");
            mLabel_CurValue = Label("Label_CurValue");
            mLabel_TargetValue = Label("Label_TargetValue");
            mSprite_RewardType = Sprite("Sprite_RewardType");
            mSprite_Get = Sprite("Sprite_Get");
            mSprite_Got = Sprite("Sprite_Got");
            mSprite_Go = Sprite("Sprite_Go");
            mProgressBar_Lv = Progressbar("ProgressBar_Lv");
            mLabel_RewardNum = Label("Label_RewardNum");

            mCurEntity = entity;
            SetInfo();
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDailyTask";
            }
        }

        protected override void OnClicked(GameObject go)
        {
            // Only the Get and Go sprites react; a click on any other child does nothing.
            switch(go.name)
            {
                case "Sprite_Get":
                    //领取悬赏任务奖励
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", EAudioType.UI);
                    GetAwardSucceed();
                    break;
                case "Sprite_Go":
                    //前去完成悬赏任务
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.UI);
                    // Task types not listed below only play the button sound and leave the task
                    // window open.
                    switch((ETaskType)mCurEntity.TaskType)
                    {
                        case ETaskType.ETT_CommonLevelTimes:
                            Window<WndLevel>.Instance.Show();
                            Window<WndTask>.Instance.Hide();
                            break;
                        case ETaskType.ETT_Pvp:
                            UIHelper.ActionModelArcBall(true);
                            WndPvpMain.Instance.Open(true);
                            Window<WndTask>.Instance.Hide();
                            break;
                        case ETaskType.ETT_UpEquipment:
                            // An existing equipment window is reused with Show, otherwise it is
                            // opened; the task window is hidden in both cases.
                            if(WndEquipment.Exist == true)
                            {
                                WndEquipment.Instance.Show();
                            }
                            else
                            {
                                WndEquipment.Instance.Open(true);
                            }

                            Window<WndTask>.Instance.Hide();
                            break;
                        case ETaskType.ETT_UpRoleOrWeapon:
                            UIHelper.ActionModelArcBall(true);
                            // The int overload of Random.Range excludes its upper bound, so value
                            // is 0 or 1. A 1 opens the weapon window and broadcasts UI_HideRole, a
                            // 0 opens the role window, each about half the time.
                            int value = UnityEngine.Random.Range(0, 2);
                            if(Convert.ToBoolean(value) == true)
                            {
                                WndWeapon.Instance.OpenAndShow();
                                Message msg1 = new Message("UI_HideRole");
                                Singleton<MsgManager>.Instance.SendMessage(msg1);
                            }
                            else
                            {
                                Window<WndRole>.Instance.Open(true);
                            }

                            Window<WndTask>.Instance.Hide();
                            break;
                        case ETaskType.ETT_Battle:
                            // Below index 9 only a prompt box appears, and only when both the
                            // prompt box and the menu windows exist; the task window stays open.
                            // From 9 up, daily copy type 2 is readied. The next two cases follow
                            // the same pattern with 14 and type 3, and 19 and type 1.
                            if(Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex < 9)
                            {
                                if(Window<WndPromptBox>.Exist && WndMenu.Exist)
                                {
                                    // One callback is passed for both prompt buttons, so either
                                    // button just hides the box.
                                    Action func = delegate() { Window<WndPromptBox>.Instance.Hide(); };
                                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000036"), func, func, Localization.Get("1250024"));
                                    Window<WndPromptBox>.Instance.Show();                                    
                                }
                                
                            }
                            else
                            {
                                Window<WndDailyCopy>.Instance.GetDailyCopyByType(2).ClickToDailyCopyReady();
                                Window<WndTask>.Instance.Hide();
                            }

                            break;
                        case ETaskType.ETT_Hurt:
                            if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex < 14)
                            {
                                if (Window<WndPromptBox>.Exist && WndMenu.Exist)
                                {
                                    Action func = delegate() { Window<WndPromptBox>.Instance.Hide(); };
                                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000036"), func, func, Localization.Get("1250024"));
                                    Window<WndPromptBox>.Instance.Show();                                    
                                }
                                
                            }
                            else
                            {
                                Window<WndDailyCopy>.Instance.GetDailyCopyByType(3).ClickToDailyCopyReady();
                                Window<WndTask>.Instance.Hide();
                            }
                            break;
                        case ETaskType.ETT_Endless:
                            if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex < 19)
                            {
                                if (Window<WndPromptBox>.Exist && WndMenu.Exist)
                                {
                                    Action func = delegate() { Window<WndPromptBox>.Instance.Hide(); };
                                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000036"), func, func, Localization.Get("1250024"));
                                    Window<WndPromptBox>.Instance.Show();                                    
                                }
                                
                            }
                            else
                            {
                                Window<WndDailyCopy>.Instance.GetDailyCopyByType(1).ClickToDailyCopyReady();
                                Window<WndTask>.Instance.Hide();
                            }
                            break;
                    }
                    break;
            }
        }

        protected override void OnDestroy()
        {
            mLabel_TaskName = null;
            mLabel_CurValue = null;
            mLabel_TargetValue = null;
            mSprite_RewardType = null;
            mSprite_Get = null;
            mSprite_Got = null;
            mSprite_Go = null;
            mCurEntity = null;
        }

        /// <summary>
        /// Called when the owning list reuses this row for another task; it rebinds the row and
        /// redraws every widget.
        /// </summary>
        public void ResetInfo(TaskDataEntity entity)
        {
            mCurEntity = entity;
            SetInfo();
        }

        private void SetInfo()
        {
            // Every "$" in the localized task name is replaced with the completion value, so the
            // text shows the target count.
            mLabel_TaskName.text = Localization.Get(mCurEntity.TaskName).Replace("$", mCurEntity.CompletionValue.ToString());
            mLabel_CurValue.text = mCurEntity.DailyCurrentDegree.ToString();
            mLabel_TargetValue.text = mCurEntity.CompletionValue.ToString();
            // The float cast avoids integer division: a current degree of 3 against a completion
            // value of 5 gives 0.6 rather than 0.
            mProgressBar_Lv.value = mCurEntity.DailyCurrentDegree / (float)mCurEntity.CompletionValue;
            // The reward icon comes from the item table, keyed by the award's ID.
            ITEM_MAP itemMap = DataContainer<string, ITEM_MAP>.Instance.Items[mCurEntity.Awards.ID];
            mSprite_RewardType.spriteName = itemMap.IconValue;
            mLabel_RewardNum.text = "X" + mCurEntity.Awards.Number;

            // All three state sprites are hidden first, so exactly one is visible after the
            // switch. A finish state other than the three listed leaves all of them hidden.
            mSprite_Get.gameObject.SetActive(false);
            mSprite_Got.gameObject.SetActive(false);
            mSprite_Go.gameObject.SetActive(false);
            switch(Singleton<GameDataManager>.Instance.GetDailyTaskFinishType(mCurEntity.ResID))
            {
                case ETaskFinishType.ETFT_NoFinished:
                    mSprite_Go.gameObject.SetActive(true);
                    break;
                case ETaskFinishType.ETFT_Finished:
                    mSprite_Get.gameObject.SetActive(true);
                    break;
                case ETaskFinishType.ETFT_GotReward:
                    mSprite_Got.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Hiding and reshowing WndDailyTask destroys every row, including this one, and rebuilds
        /// the list sorted by state. The claimed task therefore moves into the last group, so
        /// nothing on this instance should be used after this call.
        /// </summary>
        private void GetAwardSucceed()
        {
            Singleton<GameDataManager>.Instance.GetRewardOfDailyTask(mCurEntity.ResID);
            Window<WndDailyTask>.Instance.Hide();
            Window<WndDailyTask>.Instance.Show();
        }
	}
}
