/*
 * A task row that shows a task's icon, description, reward, level and progress and lets the player
 * claim the reward. SetItemTask shows a finished view when the task is at max level and an active
 * view otherwise. The active view then shows a receive button once the degree reaches the
 * completion value, or else the progress bar and counts. Clicking receive calls the entity's
 * Reward and refreshes the main window's player data if that window exists.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class ItemTask : WindowItem
    {
        public override string PrefabName
        {
            get
            {
                return "ItemTask";
            }
        }

        UnityEngine.GameObject mBackground;
        UnityEngine.GameObject mProgressNode;
        UnityEngine.GameObject mReceiveNode;
        UISprite mSpriteTaskIcon;
        UILabel mLabelTaskDegree;
        UILabel mLabelTaskLevel;
        UILabel mLabelAward;

        UILabel mLabelDescribe;
        UIProgressBar mProgressBar;

        UIWidget mWidgetInfo_1;
        UIWidget mWidgetInfo_2;
        TaskDataEntity mEntity;

        public ItemTask(WindowBase owner, UnityEngine.GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            mBackground = Helper.Find(mWndObject.transform, "Background", false).gameObject;

            mProgressNode = Helper.Find(mWndObject.transform, "ProgressNode", true).gameObject;

            mReceiveNode = Button("Button_Receive").gameObject;


            mSpriteTaskIcon = Sprite("Sprite_TaskIcon");

            mLabelTaskDegree = Label("Label_TaskDegree");

            mLabelTaskLevel = Label("Label_TaskLevel");

            mLabelAward = Label("Label_Award");

            mLabelDescribe = Label("Label_Describe");

            mProgressBar = Progressbar("ProgressBar_Progress");

            mWidgetInfo_1 = UWidget("Widget_Info#1");
            mWidgetInfo_2 = UWidget("Widget_Info#2");
            
        }

        protected override void OnClicked(UnityEngine.GameObject go)
        {
            if (string.Compare(go.name, "Button_Receive") == 0)
            {
                // mEntity is assigned only for tasks below max level, so a row first bound to a
                // finished task ignores clicks.
                if (mEntity != null)
                {
                    mEntity.Reward();

                    if (WndMain.Exist)
                    {
                        WndMain.Instance.RefreshPlayerData();
                    }
                }
            }

        }

        public void SetItemTask(TaskDataEntity entity, bool showBack = true, bool enableRewardButton = true)
        {
            // At max level the finished widget is shown, and the method returns before the entity
            // is stored or any other widget is set.
            if (entity.CurrentLevel == entity.MaxLevel)
            {
                mWidgetInfo_1.gameObject.SetActive(false);
                mWidgetInfo_2.gameObject.SetActive(true);

                return;
            }
            else
            {
                mWidgetInfo_1.gameObject.SetActive(true);
                mWidgetInfo_2.gameObject.SetActive(false);

            }


            mEntity = entity;

            if (showBack)
            {
                mBackground.SetActive(true);
            }
            else
            {
                mBackground.SetActive(false);
            }

            mSpriteTaskIcon.spriteName = entity.Icon;

            // The localized description uses "$" as a placeholder for the completion value; with a
            // target of 10 every "$" becomes "10".
            mLabelDescribe.text = Localization.Get(entity.TaskDescribe).Replace("$", entity.CompletionValue.ToString());

            mLabelAward.text = "X" + entity.Award.ToString();

            // With enableRewardButton false, a completed task keeps the progress view and shows
            // counts such as "12/10".
            if (entity.CurrentDegree >= entity.CompletionValue && enableRewardButton)
            {
                mProgressNode.SetActive(false);
                mReceiveNode.SetActive(true);
            }
            else
            {
                mProgressNode.SetActive(true);
                mReceiveNode.SetActive(false);

                // The level is shown 1-based: CurrentLevel 0 displays "lV:1".
                mLabelTaskLevel.text = "lV:" + (entity.CurrentLevel + 1);

                mLabelTaskDegree.text = entity.CurrentDegree + "/" + entity.CompletionValue;

                // The float division gives a fraction, e.g. degree 3 of 10 sets the bar to 0.3.
                mProgressBar.value = ((float)entity.CurrentDegree / (float)entity.CompletionValue);
            }


        }
    }
}
