/*
 * Routes UI messages for whole window hierarchies. Register makes an object a root, stores the
 * handlers on its listener, records it in a static root table and attaches every collected
 * transform. Attach gives each object a listener that copies the handlers of its nearest
 * registered ancestor, so clicks and presses anywhere below report the touched object to the
 * window. Update drives the long-press callback and hooks tweeners as they appear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // Routes NGUI-style messages (OnClick/OnPress, tween finished) of a UI object to its window or item
    public class WindowEventListener : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void BoolDelegate(GameObject go, bool state);
        public delegate void FloatDelegate(GameObject go, float time);
        public delegate void TweenDelegate(GameObject go, UITweener tween);

        public VoidDelegate onClick;
        public BoolDelegate onPress;
        public FloatDelegate onLongPress;
        public TweenDelegate onTweenFinished;

        /// <summary>
        /// Maps each root object to its listener; Attach searches it upward, and Unregister or the
        /// root's OnDestroy removes the entry.
        /// </summary>
        private static Dictionary<GameObject, WindowEventListener> msRoots = new Dictionary<GameObject, WindowEventListener>();
        private WindowEventListener mRoot;
        private bool mPressed;
        private float mPressTime;
        private List<UITweener> mHooked = new List<UITweener>();

        public static WindowEventListener Get(GameObject go)
        {
            WindowEventListener l = go.GetComponent<WindowEventListener>();
            if (l == null)
            {
                l = go.AddComponent<WindowEventListener>();
            }
            return l;
        }

        // marks go as the root of a window/item: it and its descendants report to these handlers
        public static void Register(GameObject go, VoidDelegate click, BoolDelegate press, FloatDelegate longPress, TweenDelegate tween)
        {
            WindowEventListener l = Get(go);
            // A root points at itself, which counts as already attached and lets OnDestroy know to
            // remove its table entry.
            l.mRoot = l;
            l.onClick = click;
            l.onPress = press;
            l.onLongPress = longPress;
            l.onTweenFinished = tween;
            // The indexer replaces any earlier entry for the same object, so registering twice
            // does not throw.
            msRoots[go] = l;
            List<Transform> all = new List<Transform>();
            Helper.Collect(go.transform, all);
            for (int i = 0; i < all.Count; i++)
            {
                Attach(all[i].gameObject);
            }
        }

        public static void Unregister(GameObject go)
        {
            msRoots.Remove(go);
        }

        // binds go to the nearest registered root above it (once)
        public static void Attach(GameObject go)
        {
            WindowEventListener root = null;
            // Walks from go itself upward and stops at the first registered object, so the
            // innermost root wins.
            for (Transform t = go.transform; t != null && root == null; t = t.parent)
            {
                msRoots.TryGetValue(t.gameObject, out root);
            }
            if (root == null)
            {
                return;
            }
            WindowEventListener l = Get(go);
            // A listener is bound only once and keeps its first handlers.
            if (l.mRoot != null)
            {
                return;
            }
            l.mRoot = root;
            l.onClick = root.onClick;
            l.onPress = root.onPress;
            l.onLongPress = root.onLongPress;
            l.onTweenFinished = root.onTweenFinished;
        }

        public void OnClick()
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }

        public void OnPress(bool isPressed)
        {
            mPressed = isPressed;
            // Press time restarts at 0 on both press and release; release also clears mPressed,
            // which stops the long-press calls.
            mPressTime = 0f;
            if (onPress != null)
            {
                onPress(gameObject, isPressed);
            }
        }

        public void OnTweenFinished(GameObject go, UITweener tween)
        {
            if (onTweenFinished != null)
            {
                onTweenFinished(go, tween);
            }
        }

        void Update()
        {
            if (mPressed && onLongPress != null)
            {
                // Fires every frame while held, with the accumulated seconds, for example about
                // 0.5 after thirty frames at 60 fps; the handler chooses its own threshold.
                mPressTime += Time.deltaTime;
                onLongPress(gameObject, mPressTime);
            }
            if (onTweenFinished != null && mRoot != null)
            {
                // Tweeners are looked up every frame and each gets a single finished hook, so
                // tweeners added later are hooked too; only attached listeners do this.
                UITweener[] tweens = GetComponents<UITweener>();
                for (int i = 0; i < tweens.Length; i++)
                {
                    if (!mHooked.Contains(tweens[i]))
                    {
                        UITweener tw = tweens[i];
                        mHooked.Add(tw);
                        EventDelegate.Add(tw.onFinished, () => OnTweenFinished(gameObject, tw));
                    }
                }
            }
        }

        void OnDestroy()
        {
            if (mRoot == this)
            {
                msRoots.Remove(gameObject);
            }
        }
    }
}
