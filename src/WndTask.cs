/*
 * Keeps a three-tab task panel in which each tab shows its own task sub-window: grow-up, daily or
 * intensify. OnOpen builds one TaskProject per tab from the parallel static arrays, and OnShow
 * replays the slide-in tween and selects tab 0. Clicking a tab goes through SelectProject, which
 * has each TaskProject restyle itself and open or hide its sub-window. Reward red dots come from
 * static flags set by HaveCanGetReward, which can run while no WndTask instance exists.
 * RefreshPanel copies those flags onto the sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class WndTask : Window<WndTask>
    {
         
        /// <summary>
        /// 窗口预制件名称
        /// </summary>
        public override string PrefabName
        {
            get
            {
                return "WndTask";
            }
        }

        /// <summary>
        /// TaskTypes and TaskIconPrefixs are parallel arrays that OnOpen reads by index. Entry i of
        /// each, together with the button, sprites and label whose names end in "#i", forms tab i.
        /// So index 0 is the grow-up tab that OnShow selects.
        /// </summary>
        public static TaskProject.ETaskType[] TaskTypes = { TaskProject.ETaskType.ETT_GrowUp, TaskProject.ETaskType.ETT_Everyday, TaskProject.ETaskType.ETT_Intensify };

        /// <summary>
        /// 任务类型对应的图片前缀
        /// </summary>
        public static readonly string[] TaskIconPrefixs = { "ui_common_tb_czmb_", "ui_common_tb_mrbq_", "ui_common_tb_wybq_" };
        /// <summary>
        /// OnOpen fills this list with three entries and OnClose empties it. Without the clear,
        /// reopening the window would append three more tabs after the old ones.
        /// </summary>
        private List<TaskProject> mTaskProjectLists = new List<TaskProject>();
        private TweenPosition mTweenPosition;

        private UILabel mLabel_TaskTarget;

        private UISprite mSprite_DailyTaskPoint;
        private UISprite mSprite_GrowthUpTaskPoint;
        
        /// <summary>
        /// These flags are static so HaveCanGetReward can set them while no window instance exists.
        /// RefreshPanel reads them, so both red dots stay hidden until a HaveCanGetReward call sets
        /// a flag true.
        /// </summary>
        public static bool HaveCanGetGrowUpTask = false;
        public static bool HaveCanGetDailyTask = false;
        
        protected override bool OnOpen()
        {
            mLabel_TaskTarget = Label("Label_TaskTarget");
            mSprite_DailyTaskPoint = Sprite("Sprite_DailyTaskPoint");
            mSprite_GrowthUpTaskPoint = Sprite("Sprite_GrowthUpTaskPoint");

            // The bound 3 matches the length of both static arrays. Raising it without extending
            // them throws IndexOutOfRangeException at TaskTypes[3].
            for (int i = 0; i < 3; i++)
            {
                TaskProject taskPanel = new TaskProject(TaskTypes[i], Button("Button_Task_Project#" + i),
                    Sprite("Sprite_Task_Project#" + i), Label("Label_Task_Project#" + i),
                    Sprite("Sprite_Task_ProjectIcon#" + i), TaskIconPrefixs[i]);
                mTaskProjectLists.Add(taskPanel);
            }

            mTweenPosition = UWidget("Widget_Left").GetComponent<TweenPosition>();

            // The grow-up window is opened here with false and is later shown by OnShow through
            // SelectProject(0), which calls OpenAndShow.
            WndGrowUpTask.Instance.Open(false);
            return true;
        }

        
        protected override bool OnClose()
        {
            // The list is cleared so the next OnOpen starts from an empty list. Each sub-window is
            // closed only if it exists, so windows never opened are not created just to close
            // them.
            mTaskProjectLists.Clear();
            if (WndGrowUpTask.Exist)
            {
                WndGrowUpTask.Instance.Close();
            }
            if (Window<WndDailyTask>.Exist)
            {
                Window<WndDailyTask>.Instance.Close();
            }
            if (Window<WndIntensifyTask>.Exist)
            {
                Window<WndIntensifyTask>.Instance.Close();
            }
            return true;
        }

   
        protected override bool OnShow()
        {
            // The tween is reset to its start before being enabled. This makes the left panel
            // replay its movement on every show instead of staying where the previous show left
            // it.
            mTweenPosition.ResetToBeginning();
            mTweenPosition.enabled = true;

            // Every show resets the selection to tab 0, so the grow-up sub-window appears no
            // matter which tab was open before hiding.
            SelectProject(0);

            RefreshPanel();
            return true;
        }

        protected override bool OnHide()
        {
            // Hiding this window also hides all three task sub-windows. Each one is guarded by
            // Exist, so a window that was never opened is not touched.
            if (WndGrowUpTask.Exist)
            {
                WndGrowUpTask.Instance.Hide();
            }
            if (Window<WndDailyTask>.Exist)
            {
                Window<WndDailyTask>.Instance.Hide();
            }
            if (Window<WndIntensifyTask>.Exist)
            {
                Window<WndIntensifyTask>.Instance.Hide();
            }
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", AudioType.SOUND);
                    // This window is hidden before WndMain is shown, and OnHide then hides the
                    // task sub-windows as well.
                    UIHelper.ActionModelArcBall(true);
                    Hide();
                    WndMain.Instance.Show();
                    break;
                case "Button_Task_Project#0":
                    SelectProject(0);
                    break;
                case "Button_Task_Project#1":
                    SelectProject(1);
                    break;
                case "Button_Task_Project#2":
                    SelectProject(2);
                    break;
                    
            }
        }
        /// <summary>
        /// 选择面板菜单
        /// </summary>
        private void SelectProject(int index)
        {
            // The previous tab is deselected first, which hides its sub-window. The loop then
            // selects the tab at index and deselects the rest. Reselecting the current tab
            // therefore hides its sub-window and reopens it. With an index outside 0 to 2, every
            // tab ends up deselected but mCurSelectProject keeps its old reference.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.SOUND);
            if (mCurSelectProject != null)
                mCurSelectProject.SelectProject(false);
            for (int i = 0; i < mTaskProjectLists.Count; i++)
            {
                if (i == index)
                {
                    mTaskProjectLists[i].SelectProject(true);
                    mCurSelectProject = mTaskProjectLists[index];
                }
                else
                    mTaskProjectLists[i].SelectProject(false);
            }
        }

        /// <summary>
        /// This is null until the first SelectProject call. After that it holds the tab selected
        /// last, whose sub-window is hidden before another tab is shown.
        /// </summary>
        private TaskProject mCurSelectProject;


        /// <summary>
        /// Recomputes both reward flags from GameDataManager. It then refreshes WndMain's task dot
        /// and this window's dots, each only if that window exists.
        /// </summary>
        public static void HaveCanGetReward()
        {
            HaveCanGetGrowUpTask = CanGetGrowUpTaskReward();
            HaveCanGetDailyTask = CanGetDailyTaskReward();
            if (WndMain.Exist)
            {
                WndMain.Instance.ShowTaskPoint();
            }
            if (Window<WndTask>.Exist)
            {
                Window<WndTask>.Instance.RefreshPanel();
            }
        }
        private static bool CanGetGrowUpTaskReward()
        {
            bool result = false;

            // The result is true when GameDataManager reports the current grow-up task as
            // finished; the initial false is always overwritten.
            result = Singleton<GameDataManager>.Instance.CurGrowUpTaskIsFinished();

            return result;
            
        }
        private static bool CanGetDailyTaskReward()
        {
            bool result = false;

            // The loop stops at the first daily task whose finish type is ETFT_Finished. An empty
            // DailyTaskHash leaves the result false.
            foreach (var task in Singleton<GameDataManager>.Instance.DailyTaskHash)
            {
                var type = Singleton<GameDataManager>.Instance.GetDailyTaskFinishType(task.Key);
                if (type == ETaskFinishType.ETFT_Finished)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Each red dot is shown only while its static flag is set; the intensify tab has no dot.
        /// </summary>
        public void RefreshPanel()
        {
            mSprite_DailyTaskPoint.gameObject.SetActive(HaveCanGetDailyTask);
            mSprite_GrowthUpTaskPoint.gameObject.SetActive(HaveCanGetGrowUpTask);
        }
    }

    /// <summary>
    /// Holds the widgets of one tab plus the type that links it to its task sub-window, and
    /// switches both between the selected and unselected looks.
    /// </summary>
    public class TaskProject
    {
        public enum ETaskType
        {
            ETT_GrowUp = 0,
            ETT_Everyday,
            ETT_Intensify,
        }

        private ETaskType mType;
        private BoxCollider mButton_Task;
        private UISprite mSprite_Task;
        private UILabel mLabel_Task;
        private UISprite mSprite_TaskIcon;
        private string IconPrefix;


        public TaskProject(ETaskType type, BoxCollider buttonTask, UISprite spriteTask, UILabel labelTask, UISprite spriteTaskIcon, string prefix)
        {
            mType = type;
            mButton_Task = buttonTask;
            mSprite_Task = spriteTask;
            mLabel_Task = labelTask;
            mSprite_TaskIcon = spriteTaskIcon;
            IconPrefix = prefix;
        }
 
        public void SelectProject(bool select)
        {
            if (!select)
            {
                // In the unselected look, the collider is enabled so the tab can be clicked again
                // and the background narrows to 180. The label turns white and the icon uses the
                // prefix plus 1, for example "ui_common_tb_czmb_1" for grow-up. The tab's
                // sub-window is hidden if it exists.
                mButton_Task.enabled = true;
                mSprite_Task.spriteName = "ui_bp_tabbtn_bg";
                mSprite_Task.width = 180;
                mLabel_Task.color = new Color(1f, 1f, 1f);
                mSprite_TaskIcon.spriteName = IconPrefix + 1;
                switch (mType)
                {
                    case ETaskType.ETT_GrowUp:
                        if (WndGrowUpTask.Exist)
                        {
                            WndGrowUpTask.Instance.Hide();
                        }
                        break;
                    case ETaskType.ETT_Everyday:
                        if (Window<WndDailyTask>.Exist)
                        {
                            Window<WndDailyTask>.Instance.Hide();
                        }
                        break;
                    case ETaskType.ETT_Intensify:
                        if (Window<WndIntensifyTask>.Exist)
                        {
                            Window<WndIntensifyTask>.Instance.Hide();
                        }
                        break;
                }
            }
            else
            {
                // In the selected look, the collider is disabled so clicking the active tab sends
                // no click, and the width grows to 200. The label darkens and the icon uses the
                // prefix plus 2. The sub-window is opened through OpenAndShow, without the Exist
                // check that the hide branch uses.
                mButton_Task.enabled = false;
                mSprite_Task.spriteName = "ui_bp_tabbtn_selected";
                mSprite_Task.width = 200;
                mLabel_Task.color = new Color(0.24f, 0.22f, 0.23f);
                mSprite_TaskIcon.spriteName = IconPrefix + 2;
                switch (mType)
                {
                    case ETaskType.ETT_GrowUp:
                        WndGrowUpTask.Instance.OpenAndShow();
                        break;
                    case ETaskType.ETT_Everyday:
                        Window<WndDailyTask>.Instance.OpenAndShow();
                        break;
                    case ETaskType.ETT_Intensify:
                        Window<WndIntensifyTask>.Instance.OpenAndShow();
                        break;
                }
            }
        }
    }
}
