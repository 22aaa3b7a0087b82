/*
 * An empty placeholder cell with no widgets or handlers. On destroy it removes its game object at
 * once and then runs the base cleanup.
 */
using System;

namespace BeldeVia
{
    public class ItemNullCell : WindowItem
    {
        public override string PrefabName { get { return "ItemNullCell"; } }

        public ItemNullCell(WindowBase Owner, UnityEngine.GameObject parent, string rename)
            : base(Owner, parent, rename)
        {
        }

        protected override void OnDestroy()
        {
            UnityEngine.Object.DestroyImmediate(mWndObject);
            base.OnDestroy();
        }
    }
}
