/*
 * Shows up to three luck-draw rewards in fixed slots, each with a quality box, localized name,
 * amount, icon and a marker for items listed as unique. Init fills the slots from a list of drop
 * messages and keeps that list, and clicking a slot's quality box opens the shared equipment
 * detail window for that drop unless it is a weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class ItemLuckdrawRewardList : WindowItem
    {
        private UIWidget[] mGoodsWidgets;
        private UISprite[] mGoodsQualityBoxs;
        private UILabel[] mGoodsNames;
        private UILabel[] mGoodsAmount;
        private UISprite[] mGoodsIcon_Weapons;
        private UISprite[] mGoodsIcon_Normals;
        private UITexture[] mGoodsUniques;
        private List<DropMsg> mDropMsgs;
        public ItemLuckdrawRewardList(WindowBase owner,GameObject parent,string rename = null)
            :base(owner,parent,rename)
        {
            RegisterControl();
        }
        public override string PrefabName
        {
            get
            {
                return "ItemLuckdrawRewardList";
            }
        }
        private void RegisterControl()
        {
            // Every array is sized 3, so rewards past the third in any list given to Init are
            // never shown.
            mGoodsWidgets = new UIWidget[3];
            mGoodsQualityBoxs = new UISprite[3];
            mGoodsNames = new UILabel[3];
            mGoodsIcon_Weapons = new UISprite[3];
            mGoodsIcon_Normals = new UISprite[3];
            mGoodsUniques = new UITexture[3];
            mGoodsAmount = new UILabel[3];
            for(int i = 0; i < 3; i++)
            {
                mGoodsWidgets[i] = UWidget("Widget_LuckdrawRewardItem_" + i);
                mGoodsQualityBoxs[i] = Sprite("Sprite_GoodsQualityBox_" + i);
                mGoodsNames[i]=Label("Label_GoodsName_"+i);
                mGoodsIcon_Normals[i] = Sprite("Sprite_GoodsIcon_Normal_" + i);
                mGoodsIcon_Weapons[i] = Sprite("Sprite_GoodsIcon_Weapon_" + i);
                mGoodsUniques[i] = GetUITexture("Texture_Unique_" + i);
                mGoodsAmount[i] = Label("Label_GoodsAmount_" + i);
            }
        }
        public void Init(List<DropMsg> dropmsgs,List<string> uniquelist)
        {
            mDropMsgs = dropmsgs;
            for(int i = 0; i < 3; i++)
            {
                // Slots beyond the list's length are hidden, e.g. two drops fill slots 0 and 1 and
                // hide slot 2.
                if (dropmsgs.Count > i)
                {
                    DropMsg dropmsg = dropmsgs[i];
                    mGoodsWidgets[i].gameObject.SetActive(true);
                    ITEM_MAP itemmap = DataContainer<string, ITEM_MAP>.Instance[dropmsg.DropID];
                    // The box sprite name is this prefix plus the quality value from the table
                    // matching the type value: 0 weapon, 1 equipment, 3 role, 5 strategic prop.
                    // For example equipment with quality 4 gives "ui_common_itembox_4"; type 6
                    // appends 0, while types 2, 4 and any other leave the bare prefix.
                    string boxres = "ui_common_itembox_";

                    WEAPON wpn;
                    Equipment equip;
                    ROLE hero;
                    STRATEGIC_PROP prop;

                    switch (itemmap.TypeValue)
                    {
                        case 0:
                            wpn = DataContainer<string, WEAPON>.Instance[itemmap.BagItemResID];
                            boxres += wpn.QualityValue;
                            break;
                        case 1:
                            equip = DataContainer<string, Equipment>.Instance[itemmap.BagItemResID];
                            boxres += equip.QualityValue;
                            break;
                        case 2:
                            break;
                        case 3:
                            hero = DataContainer<string, ROLE>.Instance[itemmap.BagItemResID];
                            boxres += hero.QualityValue;
                            break;
                        case 4:
                            break;
                        case 5:
                            prop = DataContainer<string, STRATEGIC_PROP>.Instance[itemmap.BagItemResID];
                            boxres += prop.QualityValue;
                            break;
                        case 6:
                            //不在背包中的物品
                            boxres += 0;
                            break;
                        default:
                            break;
                    }
                    
                    mGoodsQualityBoxs[i].spriteName = boxres;
                    mGoodsNames[i].text = Localization.Get(itemmap.Name);
                    // The unique marker compares drop IDs, so every drop whose ID appears in
                    // uniquelist is marked.
                    mGoodsUniques[i].gameObject.SetActive(uniquelist.Contains(dropmsg.DropID));
                    // Type value 0 uses the weapon icon sprite with the weapon's BagIcon; every
                    // other type uses the normal icon with the item map's IconValue, and only one
                    // of the two is active.
                    mGoodsIcon_Normals[i].gameObject.SetActive(!itemmap.TypeValue.Equals(0u));
                    mGoodsIcon_Weapons[i].gameObject.SetActive(itemmap.TypeValue.Equals(0u));
                    // A number of one or less shows no text, while two shows "x2".
                    mGoodsAmount[i].text = dropmsg.Number <= 1 ? string.Empty : string.Format("x{0}",dropmsg.Number);
                    if (itemmap.TypeValue.Equals(0u))
                    {
                        WEAPON weapon = DataContainer<string, WEAPON>.Instance[itemmap.BagItemResID];
                        mGoodsIcon_Weapons[i].spriteName = weapon.BagIcon;
                    }
                    else
                    {
                        mGoodsIcon_Normals[i].spriteName = itemmap.IconValue;
                    }
                }
                else
                {
                    mGoodsWidgets[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Only the three quality boxes respond, and each name's suffix gives its slot index.
        /// </summary>
        protected override void OnClicked(GameObject go)
        {
            string objname = go.name;
            switch(objname)
            {
                case "Sprite_GoodsQualityBox_0":
                    {
                        ShowItemInfo(0);
                        break;
                    }
                case "Sprite_GoodsQualityBox_1":
                    {
                        ShowItemInfo(1);
                        break;
                    }
                case "Sprite_GoodsQualityBox_2":
                    {
                        ShowItemInfo(2);
                        break;
                    }
            }
        }
        /// <summary>
        /// The click sound plays before the type check, so weapons sound but open no panel; idx
        /// indexes the list kept by Init, which is the caller's own list, so later changes to it
        /// show up here.
        /// </summary>
        private void ShowItemInfo(int idx)
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            DropMsg dropmsg = mDropMsgs[idx];
            ITEM_MAP itemmap = DataContainer<string, ITEM_MAP>.Instance[dropmsg.DropID];
            if(itemmap.TypeValue.Equals(0u))
            {
                return;
            }
            // The panel is anchored at the clicked box's position with an 80 by 80 size.
            WndEquipDetail.Instance.InitPanel(itemmap, mGoodsQualityBoxs[idx].transform.position,new Vector2(80,80),0);
            WndEquipDetail.Instance.Show();
        }
    }
}
