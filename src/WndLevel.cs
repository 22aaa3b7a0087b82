/*
 * Shows the levels one chapter page at a time. OnOpen builds one ItemLevelChapter per chapter
 * under the level grid and subscribes to the grid's UICenterOnChild. OnShow calls Init, which
 * picks the chapter and level the player is waiting to pass, centers that page, and sets the title
 * and arrow buttons. Arrow clicks step the chapter by one. OnCenter runs whenever a page is
 * centered, reads the chapter back from the page's object name, and keeps the title and arrows in
 * step. mCurChapterIndex is the shared state all these paths read and write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndLevel : Window<WndLevel>
    {
        UILabel mLabelChapter;
        UILabel mLabelLock;
        UISprite mSpriteLock;
        UIButton mButtonLeft;
        UIButton mButtonRight;
        UIGrid mGridChapterMarks;

        List<ItemLevelChapterMark> mChapterMarks = new List<ItemLevelChapterMark>();
        List<ItemLevel> mItemLevels;

        ItemLevelChapterMark mCurChapterMark;

        UEffect mSelectEffect;

        UILabel mLabel_Chapter;
        UIButton mButton_Forward;
        UIButton mButton_Backward;
        UIButton mButton_ForwardChapter;
        UIButton mButton_BackwardChapter;
        UISprite mSpriteMonsterHandbookPoint;
        UIScrollView mScrollView_Levels;
        UIGrid mGrid_Levels;
        /// <summary>
        /// One entry per chapter, built in order in OnOpen, so the list index equals the chapter
        /// index. OnClose destroys and clears them.
        /// </summary>
        List<ItemLevelChapter> mItemLevelChapters = new List<ItemLevelChapter>();
        UICenterOnChild mCenter;

        /// <summary>
        /// Index into mItemLevelChapters and the player's ChapterName list. Init and OnCenter keep
        /// it within 0 to MaxChapterNum - 1.
        /// </summary>
        int mCurChapterIndex;
        /// <summary>
        /// Level index counted across all chapters, five levels per chapter as Init's arithmetic
        /// assumes.
        /// </summary>
        int mCurSelectLevelIndex;
        ItemLevelButton mCurSelectItemLevelButton;
        public override string PrefabName
        {
            get { return "WndLevel"; }
        }

        public UEffect SelectEffect
        {
            get { return mSelectEffect; }
            set { mSelectEffect = value; }
        }

        void GetPaths(Transform tf, List<GameObject> Pathgreys, List<GameObject> Pathlights)
        {

        }
        public int CurChapterIndex
        {
            get { return mCurChapterIndex; }
        }

        public int CurSelectLevelIndex
        {
            get { return mCurSelectLevelIndex; }
            set { mCurSelectLevelIndex = value; }
        }

        public ItemLevelButton CurSelectItemLevelButton
        {
            get { return mCurSelectItemLevelButton; }
            set { mCurSelectItemLevelButton = value; }
        }
        #region 消息处理
        /// <summary>
        /// 注册消息
        /// </summary>
        private void RegisterMsg()
        {
            // Paired with UnRegisterMsg in OnClose, so the handler is registered only while the
            // window is open.
            Singleton<MsgManager>.Instance.Register("UI_REFRESHWNDLEVEL", OnMessage);
        }

        /// <summary>
        /// 取消注册消息
        /// </summary>
        private void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_REFRESHWNDLEVEL", OnMessage);
        }

        /// <summary>
        /// 消息处理函数
        /// </summary>
        private void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_REFRESHWNDLEVEL":
                    {
                        // Makes every chapter page redraw its level items.
                        RefreshLevelInfo();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void RefreshLevelInfo()
        {
            if (mItemLevelChapters != null)
            {
                foreach (var itemLevelChapter in mItemLevelChapters)
                {
                    itemLevelChapter.RefreshLevelItem();
                }
            }
        }
        #endregion
        protected override bool OnOpen()
        {
            RegisterMsg();
            mLabel_Chapter = Label("Label_Chapter");
            mButton_Forward = UButton("Button_Forward");
            mButton_Backward = UButton("Button_Backward");
            mButton_ForwardChapter = UButton("Button_ForwardChapter");
            mButton_BackwardChapter = UButton("Button_BackwardChapter");
            mSpriteMonsterHandbookPoint = Sprite("Sprite_MonsterHandbookPoint");
            mScrollView_Levels = ScrollView("ScrollView_Levels");
            mGrid_Levels = Grid("Grid_Levels");
            // The centering component must sit on the level grid object. Its onCenter subscription
            // is removed again in OnClose.
            mCenter = mGrid_Levels.GetComponent<UICenterOnChild>();
            mCenter.onCenter += OnCenter;
            // Each page is named "ItemLevelChapter_" plus its index, and OnCenter parses that
            // suffix back into the chapter index.
            for (int i = 0; i < Singleton<GameDataManager>.Instance.MaxChapterNum; ++i)
            {
                ItemLevelChapter itemLevelChapter = new ItemLevelChapter(this, mGrid_Levels.gameObject, "ItemLevelChapter_" + i, i);
                mItemLevelChapters.Add(itemLevelChapter);
            }
            // Placeholder until Init sets the real chapter on show.
            mCurChapterIndex = 0;
            return true;
        }

        protected override bool OnClose()
        {
            UnRegisterMsg();
            mCenter.onCenter -= OnCenter;
            // Destroying and clearing means a later OnOpen rebuilds the pages without stale
            // entries.
            for (int i = 0; i < mItemLevelChapters.Count; ++i)
            {
                mItemLevelChapters[i].Destroy();
            }
            mItemLevelChapters.Clear();
            return true;
        }

        protected override bool OnShow()
        {
            // Runs on every show, so the window reflects current progress each time it appears.
            Init();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Return":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                        UIHelper.ActionModelArcBall(true);
                        Hide();
                        WndMain.Instance.Show();
                        break;
                    }                
                // Forward goes to the previous chapter. Both forward buttons are hidden on the
                // first chapter, which keeps the index from dropping below zero.
                case "Button_Forward":
                case "Button_ForwardChapter":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        MoveItemLevelChapter(-1);
                        break;
                    }
                // Backward goes to the next chapter. Both backward buttons are hidden on the last
                // chapter.
                case "Button_Backward":
                case "Button_BackwardChapter":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        MoveItemLevelChapter(1);
                        break;
                    }
                case "Button_Monster":
                    {
                        Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
                        Hide();
                       
                        // Shows the handbook window if it already exists, otherwise opens it.
                        if(Window<WndLevelMonsterHandbook>.Exist)
                        Window<WndLevelMonsterHandbook>.Instance.Show(true);
                        else
                          Window<WndLevelMonsterHandbook>.Instance.Open(true);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        #region private method

        private void Init()
        {
            mCurChapterIndex = GameDataManager.Instance.WaitPassChapterIndex;
            // Clamps the level index to the last level, MaxChapterNum * 5 - 1. For example, with 4
            // chapters a waiting index of 20 becomes 19.
            mCurSelectLevelIndex = Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex >= Singleton<GameDataManager>.Instance.MaxChapterNum * 5 ? Singleton<GameDataManager>.Instance.MaxChapterNum * 5 - 1 : Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex;
            mCurChapterIndex = Mathf.Min(mCurChapterIndex, Singleton<GameDataManager>.Instance.MaxChapterNum - 1);
            // Selects the button within the chapter: the +1 and -1 cancel, leaving level index
            // minus chapter * 5. For example, level 12 in chapter 2 gives button 2.
            mCurSelectItemLevelButton = mItemLevelChapters[mCurChapterIndex].ItemLevelButtons[mCurSelectLevelIndex + 1 - mCurChapterIndex * 5 - 1];
            ActionSwitchChapterButton();
            // When CenterOn reports false, the scroll view is placed directly instead. Pages are
            // 1020 units apart, so chapter 2 gives x = -2040 and clip offset 2040. OnCenter is
            // then called by hand to sync the title and arrows.
            if (!mCenter.CenterOn(mItemLevelChapters[mCurChapterIndex].WndObject.transform))
            {
                mScrollView_Levels.transform.localPosition = new Vector3(-1020 * mCurChapterIndex, -61, 0);
                mScrollView_Levels.panel.clipOffset = new Vector2(1020 * mCurChapterIndex, 0);
                OnCenter(mItemLevelChapters[mCurChapterIndex].WndObject);
            }
            mLabel_Chapter.text = Localization.Get(Singleton<GameDataManager>.Instance.Player.ChapterName[mCurChapterIndex]);

            ShowMonsterHandbookPoint();
        }
        private void ShowMonsterHandbookPoint()
        {
            bool bShowRP = false;
            // The handbook marker is shown only while some monster has a claimable reward.
            bShowRP = WndLevelMonsterHandbook.HaveCanGetRewardMonster();
            mSpriteMonsterHandbookPoint.gameObject.SetActive(bShowRP);
        }
        void ActionSwitchChapterButton()
        {
            // Forward arrows are hidden on the first chapter and backward arrows on the last. With
            // a single chapter, all four are hidden.
            if (mCurChapterIndex == 0)
            {
                mButton_Forward.gameObject.SetActive(false);
                mButton_ForwardChapter.gameObject.SetActive(false);
            }
            else
            {
                mButton_Forward.gameObject.SetActive(true);
                mButton_ForwardChapter.gameObject.SetActive(true);
            }

            if (mCurChapterIndex == Singleton<GameDataManager>.Instance.MaxChapterNum - 1)
            {
                mButton_Backward.gameObject.SetActive(false);
                mButton_BackwardChapter.gameObject.SetActive(false);
            }
            else
            {
                mButton_Backward.gameObject.SetActive(true);
                mButton_BackwardChapter.gameObject.SetActive(true);
            }
        }

        void OnCenter(GameObject centeredObject)
        {
            if (centeredObject == null)
            {
                return;
            }
            // Takes the text after the first '_': "ItemLevelChapter_3" gives "3". Convert.ToInt32
            // throws if the suffix is not a number.
            int start = centeredObject.name.IndexOf('_') + 1;
            int chapterId = Convert.ToInt32(centeredObject.name.Substring(start, centeredObject.name.Length - start));
            // Ids outside the chapter range are ignored, leaving the current chapter unchanged.
            if (chapterId >= 0 && chapterId <= Singleton<GameDataManager>.Instance.MaxChapterNum - 1)
            {
                mCurChapterIndex = chapterId;
                mLabel_Chapter.text = Localization.Get(Singleton<GameDataManager>.Instance.Player.ChapterName[mCurChapterIndex]);
                ActionSwitchChapterButton();
            }
        }

        void MoveItemLevelChapter(int dir)
        {
            if (mCenter == null)
            {
                return;
            }
            // Only single steps are accepted. Any other value is ignored.
            if (dir != 1 && dir != -1)
            {
                return;
            }
            // Not clamped here. The buttons that call this are hidden at the first and last
            // chapter.
            mCurChapterIndex = mCurChapterIndex + dir;
            // The title and arrows are updated here directly, without waiting for OnCenter, which
            // sets the same values when it fires.
            mCenter.CenterOn(mItemLevelChapters[mCurChapterIndex].WndObject.transform);
            ActionSwitchChapterButton();
            mLabel_Chapter.text = Localization.Get(Singleton<GameDataManager>.Instance.Player.ChapterName[mCurChapterIndex]);
        }
        #endregion
        #region 新手向导
        /// <summary>
        /// Newbie-guide hook that returns the button named "Button_Level#index" from the first
        /// chapter page. Returns null when there are no pages, such as before OnOpen or after
        /// OnClose.
        /// </summary>
        public UIButton GetNewbieCourseUIButton(int index)
        {
            if (mItemLevelChapters.Count > 0 && mItemLevelChapters[0] != null)
            {
                return mItemLevelChapters[0].UButton("Button_Level#" + index.ToString());
            }
            return null;
        }

        #endregion
        #region 尝试刷新显示
        /// <summary>
        /// Only the handbook reward marker is refreshed. The level pages are refreshed through the
        /// UI_REFRESHWNDLEVEL message.
        /// </summary>
        public void RefreshPanel()
        {
            ShowMonsterHandbookPoint();
        }
        #endregion
    }
}
