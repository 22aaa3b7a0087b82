/*
 * Fills one level button of a level list from the Outline table and the player's saved progress,
 * and gives it one of three looks: locked, the level waiting to be passed, or passed. The
 * constructor takes NGUI controls that already exist. SetItemLevel first runs ResetItem to undo
 * the tween, effect and icon that an earlier call left behind, so one item can be pointed at
 * another level. Label_LevelName and Label_LevelNum expose two of those labels. curLeveltypestring
 * and curLeveltypeIconstring keep the localized type name and the type icon of the last level that
 * was set.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 关卡列表Item类。
    /// </summary>
    public class ItemLevelButton
    {
        #region 构造函数...

        /// <summary>
        /// The TweenPosition must sit on the icon's GameObject. It is disabled here so that it
        /// plays only once SetItemLevel marks this item as the level waiting to be passed.
        /// </summary>
        public ItemLevelButton(UIButton buttonLevel, UILabel labelLevelName, UILabel labelLevelFinish, UISprite spriteIcon, UISprite spriteQuan, UISprite leveltype, UILabel levelnum)
        {
            mButton_Level = buttonLevel;
            mLabel_LevelName = labelLevelName;
            mLabel_LevelFinish = labelLevelFinish;
            mSprite_Icon = spriteIcon;
            mSprite_Quan = spriteQuan;
            mSprite_LevelType = leveltype;
            mLabel_LevelNum = levelnum;
            this.mTweenPosition = mSprite_Icon.gameObject.GetComponent<TweenPosition>();
            mTweenPosition.enabled = false;
        }

        #endregion

        #region Method

        public UILabel Label_LevelName
        {
            get { return mLabel_LevelName; }
        }
        public UILabel Label_LevelNum
        {
            get { return mLabel_LevelNum; }
        }
        public void SetItemLevel(int levelId, int itemIndex)
        {
            ResetItem();

            // A level whose id is above the Outline entry count minus 10 hides the whole button
            // and stores no state. For example, with 110 Outline entries, ids up to 100 are shown
            // and id 101 is hidden.
            if (levelId > DataContainer<string, Deploy.Outline>.Instance.Items.Count - 10)
            {
                mButton_Level.gameObject.SetActive(false);
                return;
            }
            else
            {
                mButton_Level.gameObject.SetActive(true);
            }
            mLevelId = levelId;
            mItemIndex = itemIndex;
            // Level ids start at 1 while LevelLocks starts at 0, so level 1 reads entry 0.
            mIsLock = Convert.ToBoolean(Singleton<GameDataManager>.Instance.LevelLocks[mLevelId - 1]);
            Deploy.Outline outline = DataContainer<string, Deploy.Outline>.Instance.Items[mLevelId.ToString()];
            curLeveltypestring = Localization.Get(outline.LevelTypeName);
            curLeveltypeIconstring = outline.LevelTypeIcon;
            // The chapter number starts at 1. For example, if ChapterIncludeLevelNum were 10,
            // level 23 gives (22 / 10) + 1 = 3, and with itemIndex 2 the number label reads "3-3".
            int chapterIndex = (mLevelId - 1) / GameDataManager.ChapterIncludeLevelNum + 1;
            string typeName = string.Empty;
            // Only quest type 5 does anything here: it swaps the icon to the boss sprite. Every
            // other type leaves typeName empty and drops to the fallback below, which sets the
            // same type name and type sprite.
            switch (outline.QuestType)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    mSprite_Icon.spriteName = levelbossunfinish;
                    mSprite_LevelType.spriteName = outline.LevelTypeIcon;
                    typeName = outline.LevelTypeName;
                    break;
                default:
                    break;
            }
            if (typeName == string.Empty)
            {
                typeName = outline.LevelTypeName;
                mSprite_LevelType.spriteName = outline.LevelTypeIcon;
            }
            // The raw Outline key is handed to UILocalize, not the already localized
            // curLeveltypestring.
            Label_LevelName.GetComponent<UILocalize>().ReSetKey(typeName);
            mLabel_LevelNum.text = chapterIndex + "-" + (mItemIndex + 1);
            // Locked levels and the level waiting to be passed share finish key "1220006", with
            // one color for quest type 5 and another for every other type. Passed levels get key
            // "1220005" and a color of their own.
            if (mIsLock)
            {
                mButton_Level.isEnabled = false;
                mLabel_LevelFinish.GetComponent<UILocalize>().ReSetKey("1220006");
                if (outline.QuestType == 5)
                {
                    mLabel_LevelFinish.color = new Color(1f, 0.486f, 0.486f);
                }
                else
                {
                    mLabel_LevelFinish.color = new Color(0.647f, 0.800f, 1f);
                }
            }
            else
            {
                mButton_Level.isEnabled = true;
                // This level's index, counted from 0, is compared with WaitPassLevelIDIndex. Only
                // a match plays the icon tween and attaches an effect to the button. The effect is
                // kept in mUeffect so that the next ResetItem can destroy it.
                if ((mLevelId - 1) == Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex)
                {
                    mLabel_LevelFinish.GetComponent<UILocalize>().ReSetKey("1220006");
                    if (outline.QuestType == 5)
                    {
                        mLabel_LevelFinish.color = new Color(1f, 0.486f, 0.486f);
                    }
                    else
                    {
                        mLabel_LevelFinish.color = new Color(0.647f, 0.800f, 1f);
                    }
                    mTweenPosition.enabled = true;
                    mTweenPosition.PlayForward();
                    this.mUeffect = Singleton<UEffectManager>.Instance.PlayEffect("fx_changjing_xuanguan", mButton_Level.gameObject, true, true);
                }
                else
                {
                    mLabel_LevelFinish.GetComponent<UILocalize>().ReSetKey("1220005");
                    mSprite_Icon.spriteName = levelfinish;
                    // Appends "_1" to the type sprite set earlier in this same call, so
                    // "ui_level_type_boss" becomes "ui_level_type_boss_1". Because the name is
                    // assigned again on every call, the suffix never stacks. A passed boss level
                    // also loses its boss icon to levelfinish here.
                    mSprite_LevelType.spriteName = mSprite_LevelType.spriteName + "_1";
                    mLabel_LevelFinish.color = new Color(1f, 0.859f, 0.470f);
                }
            }
        }

        /// <summary>
        /// Undoes what an earlier SetItemLevel may have left: it destroys the effect, stops and
        /// rewinds the tween, and returns the icon to the unfinished sprite. The type sprite and
        /// the labels are left alone because SetItemLevel assigns them again.
        /// </summary>
        private void ResetItem()
        {
            if (mUeffect != null)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mUeffect);
            }

            if (mTweenPosition != null)
            {
                mTweenPosition.enabled = false;
                mTweenPosition.ResetToBeginning();
            }
            if (mSprite_Icon != null)
            {
                mSprite_Icon.spriteName = levelunfinish;
            }
        }

        #endregion

        #region Field

        // Control
        private UIButton mButton_Level;
        private UILabel mLabel_LevelName;
        private UILabel mLabel_LevelNum;
        private UILabel mLabel_LevelFinish;
        private UISprite mSprite_Icon;
        private UISprite mSprite_Quan;

        private UISprite mSprite_LevelType;

        // Logic...
        private TweenPosition mTweenPosition;
        private UEffect mUeffect;
        private int mLevelId;
        private int mItemIndex;
        private bool mIsLock;
        /// <summary>
        /// These hold the values from the last SetItemLevel that passed the range check. A call
        /// that hides the button leaves the earlier values in place.
        /// </summary>
        public string curLeveltypestring = string.Empty;
        public string curLeveltypeIconstring = string.Empty;

        //关卡图标
        private string levelfinish = "ui_level_yellow"; // 已完成关卡图标；
        private string levelunfinish = "ui_level_blue"; // 未完成关卡图标；
        private string levelbossunfinish = "ui_level_red"; // 未完成boss关卡图标；

        //关卡标签
        private string leveltypeboss = "ui_level_type_boss";
        private string leveltypebossfinish = "ui_level_type_boss_1";
        private string leveltypeclear = "ui_level_type_clear";
        private string leveltypeclearfinish = "ui_level_type_clear_1";
        private string leveltypefast = "ui_level_type_fast";
        private string leveltypefastfinish = "ui_level_type_fast_1";
        private string leveltypehunter = "ui_level_type_hunter";
        private string leveltypehunterfinish = "ui_level_type_hunter_1";
        private string leveltypenormol = "ui_level_type_normol";
        private string leveltypenormolfinish = "ui_level_type_normol_1";

        #endregion
    }

}
