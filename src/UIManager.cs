/*
 * Owns the UI root and its camera, which are created on first access and kept across scene loads.
 * It tracks shown windows with a map from objects to their WindowBase. Exclusive tells whether a
 * window name is on the fixed list. SetCurrentShowWindowObj with false hides the active shown
 * windows and remembers them, and a later call with true shows exactly those again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class UIManager : Singleton<UIManager>
    {
        // windows that stay out of the back stack (always-on bars, loading, dialogs)
        private static readonly string[] msExclusive = { "WndMain", "WndMenu", "WndLoading", "WndPromptBox", "WndMsgBox", "WndMsgPrompt", "WndCombat", "WndGetGoods" };

        private GameObject mUIRoot;
        private Camera mUICamera;
        private List<GameObject> mHidden = new List<GameObject>();

        public List<GameObject> CurrentShowWindowObj = new List<GameObject>();
        public Dictionary<GameObject, WindowBase> GameObjectToWindow = new Dictionary<GameObject, WindowBase>();

        public GameObject UIRoot
        {
            get
            {
                // Unity's == treats a destroyed object as null, so a destroyed root is rebuilt
                // here.
                if (mUIRoot == null)
                {
                    mUIRoot = new GameObject("UIRoot");
                    mUIRoot.AddComponent<UIRoot>();
                    // The root survives scene loads, so the UI and its camera persist between
                    // levels.
                    Object.DontDestroyOnLoad(mUIRoot);
                    GameObject cam = new GameObject("UICamera");
                    cam.transform.parent = mUIRoot.transform;
                    mUICamera = cam.AddComponent<Camera>();
                    cam.AddComponent<UICamera>();
                }
                return mUIRoot;
            }
            set { mUIRoot = value; }
        }

        public Camera UICamera
        {
            get
            {
                if (mUICamera == null && UIRoot != null)
                {
                    // Falls back to the first camera under the root, for example when the root was
                    // assigned through the setter.
                    mUICamera = mUIRoot.GetComponentInChildren<Camera>();
                }
                return mUICamera;
            }
            set { mUICamera = value; }
        }

        public bool Exclusive(string wndName)
        {
            // Exact, case-sensitive match against the fixed name list.
            return System.Array.IndexOf(msExclusive, wndName) >= 0;
        }

        // false: hide the windows on show and remember them; true: show them again
        public void SetCurrentShowWindowObj(bool show)
        {
            if (!show)
            {
                // Each hide starts a fresh remembered set, replacing the one from any earlier
                // hide.
                mHidden.Clear();
                foreach (GameObject go in CurrentShowWindowObj)
                {
                    // Only active objects are remembered, so windows that were already hidden stay
                    // hidden on restore.
                    if (go != null && go.activeSelf)
                    {
                        mHidden.Add(go);
                    }
                }
            }
            foreach (GameObject go in mHidden)
            {
                WindowBase wnd;
                // Objects with no WindowBase entry are skipped.
                if (go != null && GameObjectToWindow.TryGetValue(go, out wnd))
                {
                    if (show)
                    {
                        wnd.Show();
                    }
                    else
                    {
                        wnd.Hide();
                    }
                }
            }
            if (show)
            {
                mHidden.Clear();
                // After restoring, destroyed and inactive objects are dropped from the shown list.
                CurrentShowWindowObj.RemoveAll(go => go == null || !go.activeSelf);
            }
        }
    }
}
