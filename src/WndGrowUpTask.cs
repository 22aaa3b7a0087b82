/*
 * Shows the player's current growth task, with its name, description and reward items, plus Go and
 * Get buttons. It keeps its own static instance for WindowT. Init rebuilds the labels and award
 * items from GameDataManager, on open and whenever UI_RefreshWndGrowUpTask arrives. OnShow and
 * GetAwardsSucceed enable Get when the task is finished and Go otherwise. Go closes the task
 * window and opens the window tied to the task's type; Get claims the reward and loads the next
 * task.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public class WndGrowUpTask : WindowT
	{
        private static WndGrowUpTask mInstance = null;

        private UILocalize mLabel_TaskName;
        private UILocalize mLabel_Describe;
        private UIButton mButton_Go;
        private UIButton mButton_Get;
        private UIGrid mGrid_Awards;

        private List<ItemLevelDrop> mAwardItemList = new List<ItemLevelDrop>();

        /// <summary>
        /// The task being displayed; null when GameDataManager has no current growth task, in which
        /// case both buttons are disabled.
        /// </summary>
        Deploy.GROWTARGET mCurrentTask = null;
		public WndGrowUpTask()
		{
		}

        public override string PrefabName
        {
            get
            {
                return "WndGrowUpTask";
            }
        }

        #region 单例化窗口

        /// <summary>
        /// Created lazily and also stored in the base's msInstance, so WindowT code can reach the
        /// same object.
        /// </summary>
        public static WndGrowUpTask Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndGrowUpTask();

                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        /// <summary>
        /// True only when the instance exists and its window object has been created.
        /// </summary>
        public static bool Exist
        {
            get
            {
                return mInstance != null && mInstance.WndObject != null;
            }
        }

        /// <summary>
        /// 单例化对象(出新手副本调用其它窗口时初始化用这个方法)
        /// </summary>
        public static void NewbieCourseInit()
        {
            // Makes this window the shared WindowT instance.
            WindowT.Instance = WndGrowUpTask.Instance;
        }

        /// <summary>
        /// 重载窗体对应实例置空
        /// </summary>
        protected override void SetInstanceNull()
        {
            // Clearing the static field makes the next Instance call build a new window.
            mInstance = null;
            base.SetInstanceNull();
        }

        #endregion

        #region 消息注册
        private void RegisterMsg()
        {
            Singleton<MsgManager>.Instance.Register("UI_RefreshWndGrowUpTask", OnMessage);
        }

        private void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_RefreshWndGrowUpTask", OnMessage);
        }

        //消息处理函数
        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_RefreshWndGrowUpTask":
                    // On a refresh message, labels and award items are rebuilt; button states are
                    // left unchanged.
                    Init();
                    break;
                default:
                    break;
            }
        }
        #endregion
        protected override bool OnOpen()
        {
            RegisterMsg();
            mLabel_TaskName = Label("Label_TaskName").GetComponent<UILocalize>();
            mLabel_Describe = Label("Label_Describe").GetComponent<UILocalize>();
            mButton_Go = UButton("Button_Go");
            mButton_Get = UButton("Button_Get");
            mGrid_Awards = Grid("Grid_Awards");
            Init();
            return true;
        }

        protected override bool OnClose()
        {
            UnRegisterMsg();
            for (int i = 0; i < mAwardItemList.Count; i++)
            {
                mAwardItemList[i].Destroy();
            }
            mAwardItemList.Clear();

            return true;
        }

        /// <summary>
        /// Sets only the button states; labels and award items come from Init, which runs on open
        /// and on refresh messages.
        /// </summary>
        protected override bool OnShow()
        {
            mCurrentTask = Singleton<GameDataManager>.Instance.GetCurrentGrowUpTask();
            if(mCurrentTask == null)
            {
                mLabel_TaskName.ReSetKey(string.Empty);
                mLabel_Describe.ReSetKey(string.Empty);
                mButton_Go.isEnabled = false;
                mButton_Get.isEnabled = false;
            }
            else
            {
                if (Singleton<GameDataManager>.Instance.CurGrowUpTaskIsFinished())
                {
                    mButton_Go.isEnabled = false;
                    mButton_Get.isEnabled = true;
                }
                else
                {
                    mButton_Go.isEnabled = true;
                    mButton_Get.isEnabled = false;
                }
            }

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch(go.name)
            {
                case "Button_Get":
                    // 领取成长任务奖励
                    GetAwards();
                    break;
                case "Button_Go":
                    SkipWindow();
                    break;
            }
        }

        /// <summary>
        /// When there is no task, both buttons are disabled. Otherwise the labels are set and the
        /// award items are rebuilt from scratch, one ItemLevelDrop per award, named AwardItem_0,
        /// AwardItem_1 and so on.
        /// </summary>
        private void Init()
        {
            mCurrentTask = Singleton<GameDataManager>.Instance.GetCurrentGrowUpTask();
            if (mCurrentTask == null)
            {
                mLabel_TaskName.ReSetKey(string.Empty);
                mLabel_Describe.ReSetKey(string.Empty);
                mButton_Go.isEnabled = false;
                mButton_Get.isEnabled = false;
                
            }
            else
            {
                mLabel_TaskName.ReSetKey(mCurrentTask.Name);
                mLabel_Describe.ReSetKey(mCurrentTask.Describe);

                for (int i = 0; i < mAwardItemList.Count; i++)
                {
                    mAwardItemList[i].Destroy();
                }
                mAwardItemList.Clear();

                //初始化奖励物品
                for (int i = 0; i < mCurrentTask.Awards.Count; i++)
                {
                    ItemLevelDrop item = new ItemLevelDrop(this, mGrid_Awards.gameObject, "AwardItem_" + i, mCurrentTask.Awards[i].ID);
                    mAwardItemList.Add(item);
                }
            }

            // Lays out the grid now and flags it to lay out again, so the freshly created award
            // items are placed.
            mGrid_Awards.Reposition();
            mGrid_Awards.repositionNow = true;

        }

        /// <summary>
        /// Claims the reward, then Init loads the next task. Init leaves the buttons alone when a
        /// task exists, so they are set again here.
        /// </summary>
        private void GetAwardsSucceed()
        {
            // 领取成长任务奖励
            Singleton<GameDataManager>.Instance.GetCurrentGrowUpTaskAward();

            for (int i = 0; i < mAwardItemList.Count; i++)
            {
                mAwardItemList[i].Destroy();
            }
            mAwardItemList.Clear();

            Init();

            if (mCurrentTask == null)
            {
                return;
            }

            if (Singleton<GameDataManager>.Instance.CurGrowUpTaskIsFinished())
            {
                mButton_Go.isEnabled = false;
                mButton_Get.isEnabled = true;
            }
            else
            {
                mButton_Go.isEnabled = true;
                mButton_Get.isEnabled = false;
            }
        }
        private void GetAwards()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", EAudioType.UI);
            GetAwardsSucceed();
        }

        /// <summary>
        /// Go is enabled only when a current task exists, so mCurrentTask is set here. The task
        /// window is hidden before the switch, whatever the type.
        /// </summary>
        private void SkipWindow()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.UI);
            UIHelper.ActionModelArcBall(true);
            Window<WndTask>.Instance.Hide();
            switch (mCurrentTask.Type)
            {
                case Deploy.GrowTargetType.EGT_IntensifyRole:
                case Deploy.GrowTargetType.EGT_UnLockRole:
                    Window<WndRole>.Instance.Open(true);
                    break;
                case Deploy.GrowTargetType.EGT_IntensifyWeapon:
                case Deploy.GrowTargetType.EGT_UnLockWeapon:
                    WndWeapon.Instance.OpenAndShow();
                    Message msg1 = new Message("UI_HideRole");
                    Singleton<MsgManager>.Instance.SendMessage(msg1);
                    break;
                case Deploy.GrowTargetType.EGT_EquipAurEquipment:
                case Deploy.GrowTargetType.EGT_EquipPurEquipment:
                case Deploy.GrowTargetType.EGT_IntensifyEquipment:
                    if(Window<WndEquipMeun>.Exist)
                    {
                        Window<WndEquipMeun>.Instance.Show();
                    }
                    else
                    {
                        Window<WndEquipMeun>.Instance.Open(true);
                    }
                    break;
                case Deploy.GrowTargetType.EGT_GetAurEquipment:
                case Deploy.GrowTargetType.EGT_GetPurEquipment:
                case Deploy.GrowTargetType.EGT_GetGold:
                case Deploy.GrowTargetType.EGT_GetAchievement:
                    Window<WndDailyCopy>.Instance.Show(EDailyCopyType.NoramlTask);
                    break;
                // Arena types open no window; only the arc-ball call and the hidden task window
                // take effect.
                case Deploy.GrowTargetType.EGT_ArenaVictory:
                case Deploy.GrowTargetType.EGT_ArenaGold:
                case Deploy.GrowTargetType.EGT_ArenaRanking:
                    break;
                case Deploy.GrowTargetType.EGT_KillMonster:
                case Deploy.GrowTargetType.EGT_PassLevel:
                case Deploy.GrowTargetType.EGT_PassAssignLevel:
                    // Level goals turn the arc ball off, unlike the other branches, before showing
                    // the level window.
                    UIHelper.ActionModelArcBall(false);
                    Window<WndLevel>.Instance.Show();
                    break;
            }
            
        }
	}
}
