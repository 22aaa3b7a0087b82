/*
 * Holds a shadow at its starting height and scales it down as its parent rises above its own start
 * height, restoring the original scale once the parent is back within 0.001 of it.
 */
using UnityEngine;

namespace BeldeVia
{
    public class Shadow : MonoBehaviour
    {
        float mDefaultSelfHeight;
        Vector3 mDefaulScale;
        float mDefaultParentHeight;

        void Start()
        {
            mDefaultSelfHeight = transform.position.y;
            mDefaulScale = transform.localScale;
            mDefaultParentHeight = transform.parent.position.y;
        }

        void Update()
        {
            if (transform.position.y != mDefaultSelfHeight)
                transform.position = new Vector3(transform.position.x, mDefaultSelfHeight, transform.position.z);

            if (mDefaultParentHeight - transform.parent.position.y < -0.001f ||
                mDefaultParentHeight - transform.parent.position.y > 0.001f)
            {
                // Scale follows the height ratio, clamped between 10 and the start x scale, with y
                // fixed at 1: x scale 20, parent start 1, parent now at 4 gives 5, raised to 10.
                float num = (mDefaultParentHeight / transform.parent.position.y) * mDefaulScale.x;
                num = Mathf.Clamp(num, 10, mDefaulScale.x);
                transform.localScale = new Vector3(num, 1, num);
            }
            else
            {
                transform.localScale = mDefaulScale;
            }
        }
    }
}
