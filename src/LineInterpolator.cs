using UnityEngine;

namespace BeldeVia
{
    // moves along a direction at a speed until a distance is covered; Displace is the last step
    public class LineInterpolator
    {
        private float mDist;
        private float mSpeed;
        private float mCovered;
        private Vector3 mDir;

        public Vector3 Displace { get; private set; }

        public void Init(float dist, Vector3 dir, float speed, int delayFrames)
        {
            mDist = dist;
            mDir = dir.normalized;
            mSpeed = speed;
            mCovered = 0f;
            Displace = Vector3.zero;
        }

        public void Interpolate(float fTick)
        {
            float step = Mathf.Min(mSpeed * fTick, mDist - mCovered);
            mCovered += step;
            Displace = mDir * step;
        }
    }
}
