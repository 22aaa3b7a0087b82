/*
 * Declares the parts of one level entry (a level button, its number label and type sprite) along
 * with its level id and its boss and lock flags.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemLevel
    {
        UIButton mButtonLevel;
        UILabel mLabelLevelNum;
        UISprite mSpriteLevelType;
        int mLevelId;
        bool mIsBossLevel;
        bool mIsLock;
        public ItemLevel(UIButton buttonLevel, UILabel labelLevelNum, UISprite spriteLevelType)
        {

        }

        public void SetItemLevel(int levelId)
        {
        }

        public void SelectLevelItem(bool isSelect)
        {
        }
    }
}
