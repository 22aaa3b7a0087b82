/*
 * Shows a single icon for an item map entry: the constructor looks the entry up by id and sets
 * Sprite_icon to its IconValue, and nothing changes it afterwards.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class Item_Weapon : WindowItem
    {
        UISprite mSprite_Icon;
        string mID;
        ITEM_MAP mItem;
        public Item_Weapon(WindowBase owner,GameObject parent,string rename, string id)
            :base(owner,parent,rename)
        {
            mSprite_Icon = Sprite("Sprite_icon");
            mItem = DataContainer<string,ITEM_MAP>.Instance.Items[id];
            mSprite_Icon.spriteName = mItem.IconValue;

        }
        public override string PrefabName
        {
            get
            {
                return "Item_Weapon";
            }
        }
    }
}
