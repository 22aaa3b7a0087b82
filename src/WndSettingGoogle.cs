/*
 * Declares a settings window that only supplies its prefab name to the Window base.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndSettingGoogle : Window<WndSettingGoogle>
    {

        public override string PrefabName
        {
            get
            {
                return "WndSettingGoogle";
            }
        }
    }

}
