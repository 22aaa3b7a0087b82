/*
 * Tab button item for the daily activities window; it only supplies its prefab name to the
 * WindowItem base and adds no other behaviour.
 */
using UnityEngine;
using BeldeVia.Deploy;

namespace BeldeVia
{
    //日常活动的tab按钮
    public class ItemDailyActivitysTabBtn : WindowItem
    {
        public ItemDailyActivitysTabBtn(DiscountBag discountbag, WindowBase owner, GameObject parent, string rename)
            : base(owner, parent, rename)
        {
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDailyActivitysTabBtn";
            }
        }
    }

}
