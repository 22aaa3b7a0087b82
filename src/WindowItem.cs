using UnityEngine;

namespace BeldeVia
{
    // A row/cell prefab instantiated under a parent of a window (or of another item)
    public abstract class WindowItem : WindowBase
    {
        public WindowItem(WindowBase owner, GameObject parent, string rename = null)
        {
            mWndObject = UIHelper.CreateUI(PrefabName, parent, string.IsNullOrEmpty(rename) ? PrefabName : rename);
            WindowEventListener.Register(mWndObject, OnClicked, OnPressed, OnLongPress, OnTweenFinished);
        }

        public void Destroy()
        {
            OnDestroy();
            Dispose();
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
