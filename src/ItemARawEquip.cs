/*
 * Builds one row of ItemBeEquip cells that shows a slice of a flat equipment list. The row index
 * times the row width gives the first list position for the row. Cells past the end of the list
 * are hidden rather than removed, so the row always holds Rawnum cells. ResetInfo refills the same
 * cells for another row index, and SetSelectStatus passes one flag to every cell.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BeldeVia.Deploy;
using PB;

namespace BeldeVia
{
    public class ItemARawEquip : WindowItem
    {
        private int rawnum=0;
        private List<ItemBeEquip> ArawEquip=new List<ItemBeEquip>();

        public ItemARawEquip(WindowBase owner, GameObject parent, string rename, int index, int Rawnum, List<EquipmentDataEntity> datalist, WndType wndtype)
            : base(owner, parent, rename)
        {
            rawnum = Rawnum;
             for (int i = 0; i < Rawnum; i++)
             {
                 ItemBeEquip itembeEquip = new ItemBeEquip(this,WndObject,null);
                 // Example: with Rawnum 4 and index 2 the row covers list positions 8 to 11; with
                 // a 10-item list, cells for 10 and 11 are hidden.
                 int curindex=i+index*Rawnum;
                 if (curindex < datalist.Count)
                 {
                     itembeEquip.setBeEquipmentInfo(datalist[curindex], 1, false, true);
                     itembeEquip.SetWndType(wndtype);
                     if (wndtype==WndType.compose)
                     {
                         // In the compose window a cell is clickable only when its equipment is
                         // not at max level.
                         itembeEquip.SetClickSatate(!datalist[curindex].IsMaxLevel);
                     }
                 }
                 else
                 {
                     itembeEquip.HideInfo();
                 }
                 ArawEquip.Add(itembeEquip);
             }
        }



        public List<ItemBeEquip> ArawEquipList
        {
            get { return ArawEquip;}
        }
        public override string PrefabName
        {
            get { return "ItemARawEquip"; }
        }

        /// <summary>
        /// Reuses the existing cells, so the window type and click state set in the constructor are
        /// not reapplied here.
        /// </summary>
        public void ResetInfo(int Itemindex, List<EquipmentDataEntity> datalist)
        {
            for (int i = 0; i < rawnum; i++)
            {
                if (rawnum * Itemindex + i < datalist.Count)
                {
                    ArawEquip [i].ResetInfo (datalist[rawnum * Itemindex + i]);
                }
                else
                {
                    ArawEquip [i].HideInfo();
                }
            }
        }


        public void SetSelectStatus(bool active)
        {
            foreach (ItemBeEquip Eqipdata in ArawEquip)
            {
                Eqipdata.SetSelectStatus(active);
            }
        }
    }
}
