/*
 * Returns a headshot HUD object to its object pool once any of its child tweeners finishes. Awake
 * routes each tweener's finish event through the object's WindowEventListener, which calls
 * OnFinished.
 */
using UnityEngine;

namespace BeldeVia
{
    public class UHeadShot : MonoBehaviour
    {
        private TweenAlpha mTween;

        public UHeadShot()
            : base()
        {
        }

        private void Awake()
        {
            UITweener[] uiTweener = transform.GetComponentsInChildren<UITweener>();
            if (uiTweener.Length > 0)
            {
                WindowEventListener evt = WindowEventListener.Get(gameObject);
                // Assigning replaces any earlier finish handler on this listener.
                evt.onTweenFinished = new WindowEventListener.TweenDelegate(this.OnFinished);

                for (int i = 0; i < uiTweener.Length; i++)
                {
                    // Each delegate passes this object and its own tweener as the two arguments of
                    // OnTweenFinished.
                    EventDelegate dele = new EventDelegate(evt, "OnTweenFinished");
                    dele.parameters[0] = new EventDelegate.Parameter(gameObject, "GameObject");
                    dele.parameters[1] = new EventDelegate.Parameter(uiTweener[i], "UITweener");
                    uiTweener[i].onFinished.Add(dele);
                    uiTweener[0].ResetToBeginning();
                }
            }
        }

        /// <summary>
        /// The first tweener to finish hands the object back to the HUD_HeadShot pool instead of
        /// destroying it.
        /// </summary>
        void OnFinished(GameObject go, UITweener tween)
        {
            //回池
            Singleton<ObjectPoolManager>.Instance.GetPool("HUD_HeadShot", 0).Unspawn(gameObject);
        }
    }
}
