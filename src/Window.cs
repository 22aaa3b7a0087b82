/*
 * Generic base for windows that gives each window type T a lazily created static instance. Open
 * builds the UI object under the UIManager root, runs OnOpen, then shows or hides it. Show and
 * Close keep UIManager's shown-window list and object-to-window map in step. Close hides the
 * window, runs OnClose, disposes it and clears the static instance. The return values of the On*
 * hooks are ignored here.
 */
using System.Reflection;
using UnityEngine;

namespace BeldeVia
{
    public class Window<T> : WindowBase where T : WindowBase, new()
    {
        private static T msInstance = null;

        // a WindowT-derived T keeps its own static Instance/Exist: use them so both names reach one window
        private static object OwnStatic(string name)
        {
            // Only WindowT-derived types are searched; for other types, or when T declares no such
            // public static property, null is returned and the generic slot is used.
            if (!typeof(WindowT).IsAssignableFrom(typeof(T)))
            {
                return null;
            }
            // DeclaredOnly ignores static properties inherited from base classes.
            PropertyInfo p = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            return p == null ? null : p.GetValue(null, null);
        }

        public static T Instance
        {
            get
            {
                if (msInstance == null)
                {
                    // A non-null instance from T's own static property is returned without being
                    // cached in msInstance, so each access reads it again.
                    T own = OwnStatic("Instance") as T;
                    if (own != null)
                    {
                        return own;
                    }
                    msInstance = new T();
                }
                return msInstance;
            }
        }

        public static bool Exist
        {
            get
            {
                object own = OwnStatic("Exist");
                // An own Exist property of type bool wins; otherwise the window exists only while
                // the generic instance has a live WndObject.
                if (own is bool)
                {
                    return (bool)own;
                }
                return (null != msInstance) && (null != msInstance.WndObject);
            }
        }

        public override string PrefabName
        {
            get { return string.Empty; }
        }

        public bool IsVisible
        {
            get { return mWndObject != null && mWndObject.activeSelf; }
        }

        protected virtual bool OnOpen()
        {
            return true;
        }

        protected virtual bool OnClose()
        {
            return true;
        }

        protected virtual bool OnShow()
        {
            return true;
        }

        protected virtual bool OnHide()
        {
            return true;
        }

        public override void Open(bool show = true)
        {
            Init(Singleton<UIManager>.Instance.UIRoot);
            OnOpen();
            if (!show)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        public override void Close()
        {
            UIManager ui = Singleton<UIManager>.Instance;
            // Deregisters from UIManager before Dispose destroys mWndObject, because both lookups
            // are keyed by that object.
            if (null != mWndObject && ui.CurrentShowWindowObj.Contains(mWndObject))
            {
                ui.CurrentShowWindowObj.Remove(mWndObject);
                if (ui.GameObjectToWindow.ContainsKey(mWndObject))
                {
                    ui.GameObjectToWindow.Remove(mWndObject);
                }
            }
            if (mWndObject != null && IsVisible)
            {
                Hide();
            }
            OnClose();
            Dispose();
            // Clears the static slot so the next Instance access builds a fresh window; an
            // instance obtained from T's own static property never occupies this slot.
            if (msInstance == this)
            {
                msInstance = null;
            }
        }

        public virtual void OpenAndShow()
        {
            if (mWndObject != null)
            {
                Show();
            }
            else
            {
                Open(true);
            }
        }

        public override void Show()
        {
            if (mWndObject != null)
            {
                mWndObject.SetActive(true);
                UIManager ui = Singleton<UIManager>.Instance;
                // UIManager tracks the window only if it is not already listed, its name is not
                // exclusive, and no WndAccount is visible; the object is activated and OnShow runs
                // either way.
                if (!ui.CurrentShowWindowObj.Contains(mWndObject) && !ui.Exclusive(mWndObject.name)
                    && (!WndAccount.Exist || !WndAccount.Instance.IsVisible))
                {
                    ui.CurrentShowWindowObj.Add(mWndObject);
                    if (!ui.GameObjectToWindow.ContainsKey(mWndObject))
                    {
                        ui.GameObjectToWindow.Add(mWndObject, this);
                    }
                }
            }
            OnShow();
        }

        public override void Hide()
        {
            if (mWndObject != null)
            {
                mWndObject.SetActive(false);
            }
            OnHide();
        }
    }
}
