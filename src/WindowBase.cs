/*
 * Abstract base shared by windows and items. Init creates the UI object from PrefabName under a
 * root, once, and registers it with WindowEventListener so clicks, presses, long presses and tween
 * ends reach the virtual On* handlers. Dispose runs OnDispose, then unregisters and destroys the
 * object. The finder helpers look up named children of the current object, and Input also hooks a
 * field's change event to OnInputChanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public abstract class WindowBase
    {
        protected GameObject mWndObject;
        /// <summary>
        /// Inputs whose onChange is already hooked, so repeated Input lookups of the same field add
        /// only one handler.
        /// </summary>
        private HashSet<UIInput> mInputs = new HashSet<UIInput>();

        public GameObject WndObject { get { return mWndObject; } }

        public abstract string PrefabName { get; }

        public virtual void Init(GameObject uiRoot)
        {
            // When the object already exists Init does nothing, so Open on an already open window
            // only shows or hides it.
            if (mWndObject != null)
            {
                return;
            }
            mWndObject = UIHelper.CreateUI(PrefabName, uiRoot, PrefabName);
            // Cleared for the new object, so inputs of a previous object no longer count as
            // hooked.
            mInputs.Clear();
            WindowEventListener.Register(mWndObject, OnClicked, OnPressed, OnLongPress, OnTweenFinished);
        }

        public virtual void Open(bool show = true)
        {
            Init(Singleton<UIManager>.Instance.UIRoot);
            if (show)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public virtual void Close()
        {
            Dispose();
        }

        public virtual void Show()
        {
            if (mWndObject != null)
            {
                mWndObject.SetActive(true);
            }
        }

        public virtual void Hide()
        {
            if (mWndObject != null)
            {
                mWndObject.SetActive(false);
            }
        }

        public void Dispose()
        {
            // OnDispose runs before the object is destroyed, so overrides can still reach its
            // children.
            OnDispose();
            if (mWndObject != null)
            {
                WindowEventListener.Unregister(mWndObject);
                Object.Destroy(mWndObject);
                mWndObject = null;
            }
        }

        protected virtual void OnDispose()
        {
        }

        protected virtual void OnClicked(GameObject go)
        {
        }

        protected virtual void OnPressed(GameObject go, bool state)
        {
        }

        protected virtual void OnLongPress(GameObject go, float presstime)
        {
        }

        protected virtual void OnTweenFinished(GameObject go, UITweener tween)
        {
        }

        protected virtual void OnInputChanged(UIInput input)
        {
        }

        /// <summary>
        /// Each finder runs a fresh search under mWndObject on every call; the result is not
        /// cached.
        /// </summary>
        public UILabel Label(string name) { return UIHelper.FindChild<UILabel>(mWndObject, name); }
        public UISprite Sprite(string name) { return UIHelper.FindChild<UISprite>(mWndObject, name); }
        public UIButton UButton(string name) { return UIHelper.FindChild<UIButton>(mWndObject, name); }
        public BoxCollider Button(string name) { return UIHelper.FindChild<BoxCollider>(mWndObject, name); }
        public UIWidget UWidget(string name) { return UIHelper.FindChild<UIWidget>(mWndObject, name); }
        public UIGrid Grid(string name) { return UIHelper.FindChild<UIGrid>(mWndObject, name); }
        public UIScrollView ScrollView(string name) { return UIHelper.FindChild<UIScrollView>(mWndObject, name); }
        public UITexture GetUITexture(string name) { return UIHelper.FindChild<UITexture>(mWndObject, name); }
        public UITable Table(string name) { return UIHelper.FindChild<UITable>(mWndObject, name); }
        public UIProgressBar Progressbar(string name) { return UIHelper.FindChild<UIProgressBar>(mWndObject, name); }
        public UIToggle Toggle(string name) { return UIHelper.FindChild<UIToggle>(mWndObject, name); }
        public UILoopDrag LoopDrag(string name) { return UIHelper.FindChild<UILoopDrag>(mWndObject, name); }
        public UISlider Slider(string name) { return UIHelper.FindChild<UISlider>(mWndObject, name); }
        public UIPanel Panel(string name) { return UIHelper.FindChild<UIPanel>(mWndObject, name); }

        public UIInput Input(string name)
        {
            UIInput input = UIHelper.FindChild<UIInput>(mWndObject, name);
            if (input != null && mInputs.Add(input))
            {
                // The lambda captures this input, so OnInputChanged receives the field that
                // changed.
                EventDelegate.Add(input.onChange, () => OnInputChanged(input));
            }
            return input;
        }
    }
}
