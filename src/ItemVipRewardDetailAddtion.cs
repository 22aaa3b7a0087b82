/*
 * Shows one VIP privilege as an icon and a description inside the privilege grid of
 * ItemVipRewardDetail, which creates it and fills it through Init.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemVipRewardDetailAddtion : WindowItem
    {
        private UISprite mSpriteIcon;
        private UILabel mLabelDesc;
        public ItemVipRewardDetailAddtion(WindowBase owner, GameObject parent, string rename = null)
            : base(owner, parent, rename)
        {
            RegisterControl();
        }
        public override string PrefabName
        {
            get
            {
                return "ItemVipRewardDetailAddtion";
            }
        }
        private void RegisterControl()
        {
            mSpriteIcon = Sprite("Sprite_AddtionIcon");
            mLabelDesc = Label("Label_AddtionDesc");
        }
        /// <summary>
        /// Takes a sprite name and already-localized text; both replace whatever was shown before.
        /// </summary>
        public void Init(string iconSpriteName,string desc)
        {
            mSpriteIcon.spriteName = iconSpriteName;
            mLabelDesc.text = desc;
        }
    }
}
