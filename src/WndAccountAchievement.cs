/*
 * Runs the achievement tab: one ItemAccountAchievement cell per entry of
 * GameDataManager.LocalAchievements, plus a detail panel for the selected entry with progress,
 * reward and a claim button. OnOpen builds the cells. OnShow refreshes their icon, lock and red
 * dot, counts finished entries, then calls SetAvailableAchievementInfo to select the first
 * finished unclaimed entry and slide toward it. Cells and this class both select through
 * SetCurrentSelAchievementInfo, and claiming goes through GetLoaclAchievementAward. The static
 * HaveCanGetRewardAchievement recomputes a shared red-dot flag and pushes it to the menu and
 * account windows.
 */
namespace BeldeVia
{
    using System.Collections.Generic;
    using UnityEngine;

    public class WndAccountAchievement : WindowT
    {
        /// <summary>
        /// Shared flag read by WndAccount and WndMenu; only HaveCanGetRewardAchievement sets it.
        /// </summary>
        public static bool HaveCanGetAchievement = false;
        private UIScrollView mScrollView_Achievement;
        private UITable mTable_MonsterItem;
        /// <summary>
        /// Entry i matches LocalAchievements[i]. The list is built in OnOpen and cleared in
        /// OnClose.
        /// </summary>
        private List<ItemAccountAchievement> mItemAccountAchievements = new List<ItemAccountAchievement>();

        private UISprite mSprite_AchievementIcon;
        private UISprite mSprite_Lock;
        private UISprite mSprite_AwardIcon;
        private UILocalize mLabel_AchievementName;
        private UILocalize mLabel_AchievementDes;
        private UILabel mLabel_Award;
        private UIProgressBar mProgressBar_Achievement;
        private UILabel mLabel_Progress;

        private UISprite mSprite_Index;
        private UILabel mLabel_Index;

        private UISprite mSprite_Select;
        private UIButton mButton_Get;
        private UILocalize mLabel_Get;

        /// <summary>
        /// Index of the selected achievement. It is -1 after OnOpen, so the same-index check never
        /// skips the first selection.
        /// </summary>
        private int mCurrentIndex;
        //滚动相关
        private UIScrollView achievementUIScrollView;
        /// <summary>
        /// Slide bar that CloseAttackMove sets to move the list toward the selected entry.
        /// </summary>
        private UIProgressBar ProgressBar_Achievement_Slide;

        private int mFinishedNum;
        private UILabel mLabel_FinishedNum;//成就t完成个数

        private static WndAccountAchievement mInstance = null;
        public WndAccountAchievement() { }

        public override string PrefabName { get { return "WndAccountAchievement"; } }

        public static WndAccountAchievement Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new WndAccountAchievement();
                    mInstance.msInstance = mInstance;
                }
                return mInstance;
            }
        }

        public static bool Exist
        {
            get
            {
                return mInstance != null && mInstance.WndObject != null;
            }
        }
        /// <summary>
        /// 设置新手引导的Instance
        /// </summary>
        public static void NewbieCourseInit()
        {
            WindowT.Instance = Instance;
        }
        protected override void SetInstanceNull()
        {
            mInstance = null;
            base.SetInstanceNull();
        }

        public int FinishedNum
        {
            get
            {
                return mFinishedNum;
            }
            set
            {
                mFinishedNum = value;
                // Shows finished over total; with 5 of 20 achievements finished, the label reads
                // 5/20.
                mLabel_FinishedNum.text = mFinishedNum.ToString() + "/" + Singleton<GameDataManager>.Instance.LocalAchievements.Count.ToString();
            }
        }

        protected override bool OnOpen()
        {
            mScrollView_Achievement = ScrollView("ScrollView_Achievement");
            mTable_MonsterItem = Table("Table_MonsterItem");
            // One cell per achievement, named AccountAchievement_ plus its index, which it keeps
            // for reporting clicks back.
            for (int i = 0; i < Singleton<GameDataManager>.Instance.LocalAchievements.Count; i++)
            {
                ItemAccountAchievement item = new ItemAccountAchievement(this, mTable_MonsterItem.gameObject, "AccountAchievement_" + i, i);
                mItemAccountAchievements.Add(item);
            }

            //滚动相关
            achievementUIScrollView = ScrollView("ScrollView_Achievement");
            // The scroll view's position and scrollbars are refreshed through the timer manager
            // rather than at this point, after the cells above have been added.
            Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, UpdateAchievementUIScrollView, 1);
            mSprite_AchievementIcon = Sprite("Sprite_AchievementIcon");
            mSprite_Lock = Sprite("Sprite_Lock");
            mSprite_AwardIcon = Sprite("Sprite_AwardIcon");
            mLabel_AchievementName = Label("Label_AchievementName").GetComponent<UILocalize>();
            mLabel_AchievementDes = Label("Label_AchievementDes").GetComponent<UILocalize>();
            mLabel_Award = Label("Label_Award");
            mProgressBar_Achievement = Progressbar("ProgressBar_Achievement");
            mLabel_Progress = Label("Label_Progress");

            mSprite_Index = Sprite("Sprite_Index");
            mLabel_Index = Label("Label_Index");

            mSprite_Select = Sprite("Sprite_Select");
            mButton_Get = UButton("Button_Get");
            mLabel_Get = Label("Label_Get").GetComponent<UILocalize>();

            mCurrentIndex = -1;

            ProgressBar_Achievement_Slide = Progressbar("ProgressBar_Achievement_Slide");
            mLabel_FinishedNum = Label("Label_FinishedNum");
            return true;
        }
        /// <summary>
        /// 滚动UI控件
        /// </summary>
        /// <param name="param"></param>
        private void UpdateAchievementUIScrollView(params object[] param)
        {
            achievementUIScrollView.UpdatePosition();
            achievementUIScrollView.UpdateScrollbars();

        }
        protected override bool OnClose()
        {
            // Destroys every cell and empties the list, so the next OnOpen builds a fresh set
            // without duplicates.
            for (int i = 0; i < mItemAccountAchievements.Count; i++)
            {
                mItemAccountAchievements[i].Destroy();
            }
            mItemAccountAchievements.Clear();
            return true;
        }

        protected override bool OnShow()
        {
            int finishedNum = 0;
            // Expects the cell list to still hold one entry per achievement, as built in OnOpen. A
            // cell is locked while unfinished and shows its red dot only when finished and not yet
            // rewarded.
            for (int i = 0; i < Singleton<GameDataManager>.Instance.LocalAchievements.Count; i++)
            {
                ItemAccountAchievement item = mItemAccountAchievements[i];
                item.SetSpriteIcon(Singleton<GameDataManager>.Instance.LocalAchievements[i].data.Icon, !Singleton<GameDataManager>.Instance.LocalAchievements[i].isFinished, Singleton<GameDataManager>.Instance.LocalAchievements[i].data.Index);
                if (Singleton<GameDataManager>.Instance.LocalAchievements[i].isFinished)
                {
                    finishedNum++;
                }
                item.SetCanGet(Singleton<GameDataManager>.Instance.LocalAchievements[i].isFinished && !Singleton<GameDataManager>.Instance.LocalAchievements[i].isGetRewards);
            }

            FinishedNum = finishedNum;

            #region 展示形象置因
            Message gmsg = new Message("UI_HideRole");
            Singleton<MsgManager>.Instance.SendMessage(gmsg);
            // The role model and weapon switch stay hidden while this tab shows; OnHide shows the
            // switch again.
            WndAccount.Instance.WeaponShowSwitch.SetActive(false);
            #endregion
            SetAvailableAchievementInfo();
            // Resets the scroll view's y position and clip offset each time the tab is shown,
            // keeping only x.
            mScrollView_Achievement.transform.localPosition = new Vector3(mScrollView_Achievement.transform.localPosition.x, -35, 0);
            mScrollView_Achievement.panel.clipOffset = Vector2.zero;
            return true;
        }

        protected override bool OnHide()
        {
            WndAccount.Instance.WeaponShowSwitch.SetActive(true);
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The button sound plays for any click in this window, not only for Button_Get.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioType.UI);
            switch (go.name)
            {
                case "Button_Get":
                    {
                        GetAwardSucceed();
                        break;
                    }
            }
        }

        /// <summary>
        /// Updates the button, label and red dot directly after a successful claim, because
        /// SetAvailableAchievementInfo may pick the same index, which SetCurrentSelAchievementInfo
        /// ignores. For example, if entry 0 was claimed and no other finished unclaimed entry
        /// exists, the fallback picks 0 again. A failed claim changes nothing.
        /// </summary>
        private void GetAwardSucceed()
        {
            if (Singleton<GameDataManager>.Instance.GetLoaclAchievementAward(mCurrentIndex))
            {
                mButton_Get.isEnabled = false;
                mLabel_Get.ReSetKey("1150009");
                mItemAccountAchievements[mCurrentIndex].SetCanGet(false);
                SetAvailableAchievementInfo();
            }
        }
        /// <summary>
        /// Returns early on a repeat selection or an index outside LocalAchievements. Otherwise it
        /// moves the select frame under the chosen cell and fills the panel.
        /// </summary>
        public void SetCurrentSelAchievementInfo(int index)
        {
            if (mCurrentIndex == index)
                return;
            if (index < 0 || index > Singleton<GameDataManager>.Instance.LocalAchievements.Count - 1)
                return;

            mCurrentIndex = index;

            if (mSprite_Select != null && mItemAccountAchievements.Count > index)
            {
                // Reparenting the frame to the cell at zero local position places it over that
                // cell, and it moves with the cell while scrolling.
                mSprite_Select.transform.parent = mItemAccountAchievements[index].WndObject.transform;
                mSprite_Select.transform.localPosition = Vector3.zero;
            }

            GameDataManager.LoaclAchievementData loaclAchievementData = Singleton<GameDataManager>.Instance.LocalAchievements[index];
            mLabel_AchievementName.ReSetKey(loaclAchievementData.data.Name);
            mLabel_AchievementDes.ReSetKey(loaclAchievementData.data.Describe);
            mSprite_AchievementIcon.spriteName = loaclAchievementData.data.Icon;
            mSprite_Lock.gameObject.SetActive(!loaclAchievementData.isFinished);
            if (loaclAchievementData.data.Index != 0)
            {
                mSprite_Index.gameObject.SetActive(true);
                mLabel_Index.text = loaclAchievementData.data.Index.ToString();
            }
            else
            {
                mSprite_Index.gameObject.SetActive(false);
            }

            // Only the first award item is shown, with its icon from the ITEM_MAP table and its
            // count.
            if (loaclAchievementData.data.AwardItems.Count > 0)
            {
                BeldeVia.Deploy.ITEM_MAP itemdata = DataContainer<string, BeldeVia.Deploy.ITEM_MAP>.Instance.Items[loaclAchievementData.data.AwardItems[0].ID];
                mSprite_AwardIcon.gameObject.SetActive(true);
                mLabel_Award.gameObject.SetActive(true);
                mSprite_AwardIcon.spriteName = itemdata.IconValue;
                mLabel_Award.text = loaclAchievementData.data.AwardItems[0].Number.ToString();
            }
            else
            {
                mSprite_AwardIcon.gameObject.SetActive(false);
                mLabel_Award.gameObject.SetActive(false);
            }
            if (!loaclAchievementData.isFinished)
            {
                mButton_Get.isEnabled = false;
                mLabel_Get.ReSetKey("1220006");
                // Progress is the current value over the complete value, so 3 of 10 gives 0.3 and
                // the label 3/10.
                mProgressBar_Achievement.value = (float)loaclAchievementData.currentValue / loaclAchievementData.data.CompleteValue;
                mLabel_Progress.gameObject.SetActive(true);
                mLabel_Progress.text = loaclAchievementData.currentValue + "/" + loaclAchievementData.data.CompleteValue;
            }
            else
            {
                // A finished entry shows a full bar with no count. The button is enabled only
                // while the reward is still unclaimed.
                mProgressBar_Achievement.value = 1;
                mLabel_Progress.gameObject.SetActive(false);
                if (loaclAchievementData.isGetRewards)
                {
                    mButton_Get.isEnabled = false;
                    mLabel_Get.ReSetKey("1150009");
                }
                else
                {
                    mButton_Get.isEnabled = true;
                    mLabel_Get.ReSetKey("1150008");
                }
            }
        }
        /// <summary>
        /// Picks the first finished unclaimed achievement, or index 0 if there is none, selects it
        /// and sets the slide bar toward it.
        /// </summary>
        public void SetAvailableAchievementInfo()
        {
            int index = -1;
            for (int i = 0; i < Singleton<GameDataManager>.Instance.LocalAchievements.Count; i++)
            {
                if (Singleton<GameDataManager>.Instance.LocalAchievements[i].isFinished && !Singleton<GameDataManager>.Instance.LocalAchievements[i].isGetRewards)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
            }
            else
            {
                index = 0;
            }

            SetCurrentSelAchievementInfo(index);
            if (Singleton<GameDataManager>.Instance.LocalAchievements.Count > 0)
            {
                // Indices below 4 slide to 0 and indices within the last 4 slide to 1. Otherwise
                // the index is rounded down to a multiple of 4 and divided by the count, so index
                // 10 of 30 gives 8/30, about 0.27.
                if (index < 4)
                {
                    Singleton<TimerManager>.Instance.AddTimer(0.5f, true, 2, CloseAttackMove, 0.0f);
                }
                else if (index >= Singleton<GameDataManager>.Instance.LocalAchievements.Count - 4)
                {
                    Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, CloseAttackMove, 1.0f);
                }
                else
                {
                    Singleton<TimerManager>.Instance.AddTimer(0.5f, false, 0, CloseAttackMove, (float)(index / 4 * 4) / Singleton<GameDataManager>.Instance.LocalAchievements.Count);
                }
            }
        }
        /// <summary>
        /// Timer callback. param[0] is the slide value passed to AddTimer and becomes the slide bar
        /// value.
        /// </summary>
        private void CloseAttackMove(params object[] param)
        {
            float floatValue = (float)param[0];
            ProgressBar_Achievement_Slide.value = floatValue;
        }

        /// <summary>
        /// Returns the icon sprite of the cell at index 6 for the newbie course, or null when fewer
        /// than seven cells exist.
        /// </summary>
        public UISprite GetNewbieCourseUISprite()
        {
            if (mItemAccountAchievements.Count > 6
                && mItemAccountAchievements[6] != null)
            {
                return mItemAccountAchievements[6].Sprite("Sprite_Icon");
            }
            return null;
        }
        
        /// <summary>
        /// Recomputes the flag from scratch; it is true when any achievement is finished but
        /// unclaimed. It then refreshes the red dot on the menu and account windows, but only those
        /// that exist.
        /// </summary>
        public static void HaveCanGetRewardAchievement()
        {
            HaveCanGetAchievement = false;
            foreach (var achievement in Singleton<GameDataManager>.Instance.LocalAchievements)
            {
                if (achievement.isFinished && !achievement.isGetRewards)
                {
                    HaveCanGetAchievement = true;
                    break;
                }
            }
            if (WndMenu.Exist)
            {
                WndMenu.Instance.ShowAchievementPoint();
            }
            if (WndAccount.Exist)
            {
                WndAccount.Instance.ShowAchievementPoint();
            }
        }
        
    }
}
