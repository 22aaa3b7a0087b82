/*
 * Spins its object about its local Y axis at RotateSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

namespace BeldeVia
{
    // keeps a shown model turning slowly
    public class ScaleAndRotate : MonoBehaviour
    {
        public float RotateSpeed = 30f;

        private void Update()
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0f, RotateSpeed * Time.deltaTime, 0f);
        }
    }
}
