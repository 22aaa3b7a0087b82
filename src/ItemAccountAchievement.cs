/*
 * Wraps one achievement cell in the achievement window. The constructor looks up the cell's icon,
 * lock, index badge and red-dot widgets, and the owning window sets their state through
 * SetSpriteIcon and SetCanGet. The index given at construction is the achievement's position,
 * which is sent back to WndAccountAchievement when the icon is tapped.
 */
namespace BeldeVia
{
    using UnityEngine;

    public class ItemAccountAchievement : WindowItem
    {
        private UISprite mSprite_Icon;
        private UISprite mSprite_Lock;
        private UISprite mSprite_Index;
        private UILabel mLabel_Index;

        private UISprite mSpritePoint;
        private int mIndex;
        public ItemAccountAchievement(WindowBase owner, GameObject parent, string rename, int index)
            : base(owner, parent, rename)
        {
            mIndex = index;
            mSprite_Icon = Sprite("Sprite_Icon");
            mSprite_Lock = Sprite("Sprite_Lock");
            mSprite_Index = Sprite("Sprite_Index");
            mLabel_Index = Label("Label_Index");
            mSpritePoint = Sprite("Sprite_Point");
        }

        public override string PrefabName { get { return "ItemAccountAchievement"; } }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Sprite_Icon":
                    // A repeat tap on the already selected cell changes nothing, because
                    // SetCurrentSelAchievementInfo returns early for the same index.
                    WndAccountAchievement.Instance.SetCurrentSelAchievementInfo(mIndex);
                    break;
            }
        }

        public void SetSpriteIcon(string icon, bool isLock, uint index)
        {
            mSprite_Icon.spriteName = icon;
            mSprite_Lock.gameObject.SetActive(isLock);
            // An index of 0 hides the number badge; any other value shows it with that number.
            if (index != 0)
            {
                mSprite_Index.gameObject.SetActive(true);
                mLabel_Index.text = index.ToString();
            }
            else
            {
                mSprite_Index.gameObject.SetActive(false);
            }
        }

        public void SetCanGet(bool canget)
        {
            mSpritePoint.gameObject.SetActive(canget);
        }
    }
}
