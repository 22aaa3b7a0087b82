/*
 * Shows a details popup for an item dropped in a level, placed just above a given world point.
 * OnOpen binds the child widgets by name, and Init needs them bound. Init then fills the popup by
 * drop type. For equipment it reads the equipment record, then its growth-level record, and adds
 * one buff row per buff id to the grid. OnHide and OnClose destroy those rows.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;



namespace BeldeVia
{
    public class WndLevelDropShow : Window<WndLevelDropShow>
    {
        UIWidget mWidget_panel;
        UILabel mLabel_Name;
        UILabel mLabel_Describe;
        UILabel mLabel_star;
        UISprite mSprite_Icon;
        UISprite mSprite_star;
        /// <summary>
        /// Buff rows built by Init for equipment drops; destroyed and emptied in OnHide and
        /// OnClose.
        /// </summary>
        List<ItemEquipDetailBuff> mItemBuffList = new List<ItemEquipDetailBuff>();
        UIGrid mGrid_BuffList;

        public override string PrefabName
        {
            get { return "WndLevelDropShow"; }
        }

        protected override bool OnOpen()
        {
            // Widgets are found by child name once per open; Init dereferences all of them.
            mWidget_panel = UWidget("Widget_panel");
            mLabel_Name = Label("Label_Name");
            mLabel_Describe = Label("Label_Describe");
            mLabel_star = Label("Label_star");
            mSprite_Icon = Sprite("Sprite_Icon");
            mSprite_star = Sprite("Sprite_star");
            mGrid_BuffList = Grid("Grid_BuffList");
            return true;
        }

        protected override bool OnHide()
        {
            // Destroying every row and clearing the list leaves the grid empty for the next Init.
            for (int i = 0; i < mItemBuffList.Count; i++)
            {
                mItemBuffList[i].Destroy();
            }
            mItemBuffList.Clear();
            return true;
        }
        protected override bool OnClose()
        {
            for (int i = 0; i < mItemBuffList.Count; i++)
            {
                mItemBuffList[i].Destroy();
            }
            mItemBuffList.Clear();
            return true;
        }
        public void Init(Vector3 pos, ELevelDropItemType type, string id, string icon)
        {
            Transform ParentTransform = mWidget_panel.transform.parent;
            // Converts the world point into the local space of the panel's parent, so the local
            // position set below lands on pos. For example, a local (10, 50, 0) puts the panel at
            // (10, 250, 0).
            Vector3 linPos = ParentTransform.InverseTransformPoint(pos);
            linPos.y += 200;
            mWidget_panel.transform.localPosition = linPos;
            mSprite_Icon.spriteName = icon;
            // Gold and Diamond hide the star and buff grid, while Equipment shows them. Any other
            // type leaves every widget as it was, except the position and icon.
            switch (type)
            {
                case ELevelDropItemType.EDT_Gold:
                    mLabel_Name.text = Localization.Get("1320001");
                    mLabel_Describe.text = "金币金币金币金币金币金币金币金币";
                    mLabel_star.text = string.Empty;
                    mSprite_star.gameObject.SetActive(false);
                    mGrid_BuffList.gameObject.SetActive(false);
                    break;
                case ELevelDropItemType.EDT_Diamond:
                    mLabel_Name.text = Localization.Get("1320002");
                    mLabel_Describe.text = "钻石钻石钻石钻石钻石钻石钻石钻石";
                    mLabel_star.text = string.Empty;
                    mSprite_star.gameObject.SetActive(false);
                    mGrid_BuffList.gameObject.SetActive(false);
                    break;
                case ELevelDropItemType.EDT_Equipment:
                    BeldeVia.Deploy.Equipment equipmentData = DataContainer<string, BeldeVia.Deploy.Equipment>.Instance[id];
                    mLabel_Name.text = Localization.Get(equipmentData.Name);
                    mLabel_Describe.text = string.Empty;
                    mLabel_star.text = equipmentData.StarLevel.ToString();
                    mSprite_star.gameObject.SetActive(true);
                    mGrid_BuffList.gameObject.SetActive(true);
                    // The equipment's LevelGrowthIndex selects the growth record whose BuffList
                    // drives the rows below.
                    BeldeVia.Deploy.Equipment_Groth_Lv groth_Lv = DataContainer<uint, BeldeVia.Deploy.Equipment_Groth_Lv>.Instance[equipmentData.LevelGrowthIndex];
                    foreach (var item in groth_Lv.BuffList)
                    {
                        BeldeVia.Deploy.BUFF bufferData = DataContainer<string, BeldeVia.Deploy.BUFF>.Instance[item];
                        // Each row is parented under the grid, in BuffList order, and tracked so
                        // that hide or close can destroy it.
                        ItemEquipDetailBuff itemEquipDetailBuff = new ItemEquipDetailBuff(this, mGrid_BuffList.gameObject, null);
                        itemEquipDetailBuff.Init(bufferData);
                        mItemBuffList.Add(itemEquipDetailBuff);
                    }
                    break;
            }
        }
    }
}
