/*
 * Counts a lifetime down each frame and calls the hit callback once when it reaches zero. Without
 * a callback the countdown does not run.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class UEffect : MonoBehaviour
    {
        private float mLife;
        private Action<UEffect> mOnHit;

        public bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public void Init(float life, Action<UEffect> onHit)
        {
            mLife = life;
            mOnHit = onHit;
        }

        private void Update()
        {
            if (mOnHit == null)
            {
                return;
            }
            mLife -= Time.deltaTime;
            if (mLife <= 0f)
            {
                // The callback is cleared before it runs, so it fires once, and a callback that
                // calls Init again arms a new countdown.
                Action<UEffect> onHit = mOnHit;
                mOnHit = null;
                onHit(this);
            }
        }
    }
}
