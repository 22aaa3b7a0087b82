/*
 * Records the target, rotation type, camera and layer mask for turning a shown model by drag.
 */
using UnityEngine;

namespace BeldeVia
{
    // turns a shown model by dragging on the screen
    public class ArcBall : Singleton<ArcBall>
    {
        public enum ERotateType
        {
            ERT_Y
        }

        private Transform mTarget;
        private ERotateType mRotateType;
        private Camera mCamera;
        private int mLayerMask;

        public void Bind(Transform target, ERotateType type, Camera camera, int layerMask, float speed = 1f, float damping = 0.9f, bool inertia = true, float minAngle = 0f)
        {
            mTarget = target;
            mRotateType = type;
            mCamera = camera;
            mLayerMask = layerMask;
        }

        public void Unbind()
        {
            // Unbind clears only the target and camera. The rotation type and layer mask stay
            // until the next Bind overwrites them.
            mTarget = null;
            mCamera = null;
        }
    }
}
