/*
 * On open, builds one ItemPvpRegulation row under the grid for each PVPWEEKLYSETTLE table entry,
 * giving it a rank text and a comma-separated award text, then lays out the grid. OnClose destroys
 * the rows, so the next open rebuilds them from the table.
 */
using System.Collections.Generic;
using System.Text;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    // Arena rules: the weekly rank rewards (PVPWEEKLYSETTLE), one ItemPvpRegulation a rank band
    public class WndPvpRegulation : Window<WndPvpRegulation>
    {
        private UIGrid mGrid_Regulation;
        private List<ItemPvpRegulation> mItems = new List<ItemPvpRegulation>();

        public override string PrefabName { get { return "WndPvpRegulation"; } }

        protected override bool OnOpen()
        {
            mGrid_Regulation = Grid("Grid_Regulation");
            UButton("Button_Close");
            foreach (KeyValuePair<string, PVPWEEKLYSETTLE> kv in DataContainer<string, PVPWEEKLYSETTLE>.Instance.Items)
            {
                PVPWEEKLYSETTLE row = kv.Value;
                // A band with equal bounds shows one number. Otherwise the smaller bound comes
                // first whatever the column order, so Down 10 and Up 4 give 4-10.
                string rank = row.Down == row.Up ? row.Down.ToString() : Mathf.Min(row.Down, row.Up) + "-" + Mathf.Max(row.Down, row.Up);
                StringBuilder award = new StringBuilder();
                foreach (MaterialItem m in row.Awards)
                {
                    ITEM_MAP item = DataContainer<string, ITEM_MAP>.Instance[m.ID];
                    // A comma goes only before the second and later awards. When the ITEM_MAP
                    // lookup yields null, the raw id is shown instead of a localized name, giving
                    // text like Gold x500, Potion x2.
                    award.Append(award.Length > 0 ? ", " : string.Empty).Append(item != null ? Localization.Get(item.Name) : m.ID).Append(" x").Append(m.Number);
                }
                // Row names are built from the table key, so each entry gets its own name.
                mItems.Add(new ItemPvpRegulation(this, mGrid_Regulation.gameObject, "Regulation_" + kv.Key, rank, award.ToString()));
            }
            mGrid_Regulation.Reposition();
            return base.OnOpen();
        }

        protected override bool OnClose()
        {
            // The rows are GameObjects under the grid, so they are destroyed here as well as
            // dropped from the list.
            foreach (ItemPvpRegulation item in mItems)
            {
                item.Destroy();
            }
            mItems.Clear();
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_Close")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                Close();
            }
        }
    }
}
