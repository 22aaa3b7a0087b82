/*
 * Shakes Camera.main by a random offset each frame; AddShakeEffect sets range, duration and axes
 * and replaces any shake in progress.
 */
using UnityEngine;

namespace BeldeVia
{
    public class CameraManager : Singleton<CameraManager>
    {
        private float mShakeRange;
        private float mShakeTime;
        private bool mHorizontal;
        private bool mVertical;
        private Vector3 mShakeOffset;

        public void AddShakeEffect(float range, float time, bool horizontal, bool vertical)
        {
            mShakeRange = range;
            mShakeTime = time;
            mHorizontal = horizontal;
            mVertical = vertical;
        }

        public void Update(float fTick)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            // Undoing the previous offset first keeps shakes from drifting the camera, which ends
            // where it started.
            cam.transform.position -= mShakeOffset;
            mShakeOffset = Vector3.zero;
            if (mShakeTime > 0f)
            {
                // Time is cut before the offset is applied, so a 0.5 s shake at 0.2 s ticks moves
                // the camera on three frames.
                mShakeTime -= fTick;
                mShakeOffset = new Vector3(mHorizontal ? Random.Range(-mShakeRange, mShakeRange) : 0f, mVertical ? Random.Range(-mShakeRange, mShakeRange) : 0f, 0f);
                cam.transform.position += mShakeOffset;
            }
        }
    }
}
