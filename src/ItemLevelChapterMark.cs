/*
 * Shows a chapter marker as one of two sprites, chosen by whether it stands for the current
 * chapter, and resizes the marker to fit that sprite.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 章节列表Item标记类。
    /// </summary>
    public class ItemLevelChapterMark : WindowItem
    {
        #region 构造函数...

        public ItemLevelChapterMark(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            this.mSpriteMark = Sprite("Sprite_Mark");
        }

        #endregion

        #region Method

        public override string PrefabName
        {
            get { return "ItemLevelChapterMark"; }
        }

        /// <summary>
        /// MakePixelPerfect runs after the swap so the widget takes the new sprite's own size
        /// instead of keeping the size of the previous one.
        /// </summary>
        public void SetItemMark(bool isCurChapter)
        {
            if (isCurChapter)
            {
                mSpriteMark.spriteName = "ui_tt_fy";
            }
            else
            {
                mSpriteMark.spriteName = "ui_tt_fy_1";
            }
            mSpriteMark.MakePixelPerfect();
        }

        #endregion

        #region Field
        private UISprite mSpriteMark;
        #endregion
    }
}
