/*
 * A display-only reward cell. The constructor finds its icon, quality frame, name and count
 * widgets and fills them from the passed values, and nothing updates them later.
 */
using UnityEngine;

namespace BeldeVia
{
    public class ItemGetSpoils : WindowItem
    {
        public override string PrefabName { get { return "ItemGetSpoils"; } }

        UISprite mSprite_Icon;

        // 品质底框
        UISprite mSprite_Quality;

        UILabel mLabel_Name;

        UILabel mLabel_Num;


        public ItemGetSpoils(WindowBase owner, GameObject parent, string rename, string icon, string quality, string name, uint num)
            : base(owner, parent, rename)
        {
            mSprite_Icon = Sprite("Sprite_SpoilsIcon");

            mSprite_Quality = Sprite("Sprite_SpoilsQuality");

            mLabel_Name = Label("Label_SpoilsName");

            mLabel_Num = Label("Label_SpoilsNum");

            mSprite_Quality.spriteName = quality;

            mSprite_Icon.spriteName = icon;

            mLabel_Name.text = name;
            // A count of 1 leaves the label empty, so a single item shows no number; 5 shows "5".
            mLabel_Num.text = num == 1 ? string.Empty : num.ToString();
            



        }
    }
}
