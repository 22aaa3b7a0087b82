/*
 * One chapter page on the level-select map. The constructor builds ChapterIncludeLevelNum level
 * buttons, each bound to widgets whose names end in the slot suffix #i, and numbers them across
 * chapters from the chapter index. Clicking a slot stores the level index and button in WndLevel,
 * hides that window and opens WndLevelReady. RefreshLevelItem reapplies the same numbering to
 * update the buttons after level data changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ItemLevelChapter : WindowItem
    {

        public override string PrefabName
        {
            get
            {
                return "ItemLevelChapter";
            }
        }

      

        private List<ItemLevelButton> mItemLevelButtons = new List<ItemLevelButton>();

        public List<ItemLevelButton> ItemLevelButtons { get { return mItemLevelButtons; } }

        private int mChapterIndex;

        public ItemLevelChapter(WindowBase owner, GameObject parent, string rename, int chapterIndex)
            : base(owner, parent, rename)
        {

            mChapterIndex = chapterIndex;

            {

                for (int i = 0; i < GameDataManager.ChapterIncludeLevelNum; i++)
                {
                    ItemLevelButton tButton = new ItemLevelButton(UButton("Button_Level#"+i), Label("Label_LevelName#"+i), Label("Label_LevelFinish#" + i),
                        Sprite("Sprite_Icon#" + i),Sprite("Sprite_Quan#" + i),Sprite("Sprite_LevelType#" + i), Label("Label_LevelNum#" + i));
                    
                    // Level ids are 1-based across chapters: with 5 levels per chapter, chapter 2
                    // slot 3 gets 5*2+3+1 = 14.
                    tButton.SetItemLevel(GameDataManager.ChapterIncludeLevelNum * mChapterIndex + i + 1, i);

                    mItemLevelButtons.Add( tButton);
                }
            }
        }

        public void RefreshLevelItem()
        {
            if (mItemLevelButtons != null)
            {
                for (int i = 0; i < mItemLevelButtons.Count; i++)
                {
                    ItemLevelButton temp = mItemLevelButtons[i];

                    temp.SetItemLevel(GameDataManager.ChapterIncludeLevelNum * mChapterIndex + i + 1, i);
                }
            }
        }


        protected override void OnClicked(GameObject go)
        {
            // Slot names #0 to #4 are matched, and clicks with any other name are ignored.
            switch (go.name)
            {
                case "Button_Level#0":
                    SelectLevel(0);
                    break;

                case "Button_Level#1":

                    SelectLevel(1);
                    break;

                case "Button_Level#2":
                    SelectLevel(2);
                    break;

                case "Button_Level#3":

                    SelectLevel(3);
                    break;

                case "Button_Level#4":
                    SelectLevel(4);
                    break;
            }
        }


        private void SelectLevel(int index)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)AudioMixerType.UI);

            // Unlike the level id, this index is 0-based: chapter 2 slot 3 with 5 levels per
            // chapter gives 13.
            Window<WndLevel>.Instance.CurSelectLevelIndex = mChapterIndex * GameDataManager.ChapterIncludeLevelNum + index ;

            Window<WndLevel>.Instance.CurSelectItemLevelButton = mItemLevelButtons[index];

            Window<WndLevel>.Instance.Hide();

            WndLevelReady.Instance.Show();

            UIHelper.ActionModelArcBall(true);
        }

    }
}
