/*
 * Stores the camera, layer mask and rotation mode used for turning this model; Bind sets all three
 * in one call.
 */
using UnityEngine;

namespace BeldeVia
{
    // ArcBall as a component of the model it turns
    public class UArcBall : MonoBehaviour
    {
        public enum ERotateType
        {
            ERT_Y
        }

        public Camera ViewCamera;
        public int LayerMask;
        public ERotateType RotateType;

        public void Bind(Camera camera, int layerMask, ERotateType type = ERotateType.ERT_Y, float speed = 1f, float damping = 0.9f)
        {
            ViewCamera = camera;
            LayerMask = layerMask;
            RotateType = type;
        }
    }
}
