/*
 * Flies a pooled pickup effect toward the "Label_CurBullets" object, then returns it to its pool.
 * Init must run after each spawn to record the target and enable movement. Update then eases the
 * object in and calls Close on arrival.
 */
using UnityEngine;

namespace BeldeVia
{
    public class PickupBullet : MonoBehaviour
    {
        private Vector3 mTargetPos;
		private bool mIsEnable = false;
        // Use this for initialization
        public void Init( )
        {
            GameObject viewPoint = GameObject.Find("Label_CurBullets");
            if (viewPoint == null)
			{
                // Without the label, movement stays disabled, so the object neither moves nor goes
                // back to the pool.
                return;
			}

            transform.position = new Vector3(transform.position.x, transform.position.y, -1.0f);
            mTargetPos = viewPoint.transform.position;

			mIsEnable = true;
        }
		
        // Update is called once per frame
        void Update()
        {		
            if (!mIsEnable)
            {
                return;
            }
			// Moves 6% of the remaining gap each frame, so the object slows as it nears the
			// target, and its speed depends on frame rate.
			Vector3 newPos = Vector3.Lerp(transform.position, mTargetPos, 0.06f);
            transform.position = newPos;

            // The limit is on squared distance: 0.05 means stopping within about 0.22 units.
            if (Helper.DistanceSqr(transform.position, mTargetPos) <= 0.05f)
            {
                Close();
            }
        }

        void Close()
        {
            if (WndCombat.Exist)
            {
                WndCombat.Instance.ScaleBulletLabel();
            }

            Singleton<ObjectPoolManager>.Instance.GetPool("fx_ui_zidanfei").Unspawn(gameObject);
        }
    }

}// namespace BeldeVia
