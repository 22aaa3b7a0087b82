/*
 * Drop slot widget showing a quality frame and an item icon; it binds its two sprites and starts
 * hidden, and SetItemDropShow toggles it and sets the sprites.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// [1.1]ItemDropShow
    /// </summary>
    public class ItemDropShow : WindowItem
    {
        /* Unity Editor Begin */
        private UISprite mSpriteDropQuality;
        private UISprite mSpriteDropIcon;
        /* Unity Editor End */
        public ItemDropShow(WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
            // Resource binding.
            mSpriteDropQuality = Sprite("Sprite_DropQuality");
            mSpriteDropIcon = Sprite("Sprite_DropIcon");
            mWndObject.SetActive(false);
        }

        public override string PrefabName
        {
            get { return UIHelper.DropItemPrefabName; }
        }

        #region Public

        /// <summary>
        /// Sprites change only when showing, so hiding keeps the last names; showing without
        /// arguments sets both sprite names to null.
        /// </summary>
        public void SetItemDropShow(bool isActive, string quality = null, string icon = null)
        {
            mWndObject.SetActive(isActive);
            if (isActive)
            {
                mSpriteDropQuality.spriteName = quality;
                mSpriteDropIcon.spriteName = icon;
            }
        }
        #endregion
    }
}
