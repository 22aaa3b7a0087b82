// Stand-in for UnityEngine.Camera, Collider (Box, Capsule, Sphere, CharacterController), Animator and AudioSource (Unity engine): state only, no rendering, physics or sound.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The enabled camera tagged MainCamera; like Unity's default scene, one is made when there is none.
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineHost.sRoots.ToArray())
                {
                    foreach (GameObject go in root.Tree())
                    {
                        if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                        foreach (Component c in go.mComponents)
                        {
                            Camera cam = c as Camera;
                            if (cam != null && cam.enabled) return cam;
                        }
                    }
                }
                // Unity's Camera.main returns null when no such camera exists, where this stub
                // creates one.
                GameObject made = new GameObject("Main Camera");
                made.tag = "MainCamera";
                return made.AddComponent<Camera>();
            }
        }

        // Nothing is drawn: screen space is world space.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
    }

    public class CharacterController : Collider
    {
    }

    // Every animation state lasts one second of game time.
    public class Animator : Behaviour
    {
        string mState = "";
        float mStartTime;

        /// <summary>
        /// The layer argument is ignored, unlike Unity, which plays the state on that layer;
        /// GetCurrentAnimatorStateInfo ignores its layer index too, and normalizedTime is taken as
        /// seconds already elapsed.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            mState = stateName;
            mStartTime = Time.time - (normalizedTime > 0f ? normalizedTime : 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(mState, Time.time - mStartTime);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string mName;
        readonly float mNormalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            mName = name;
            mNormalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return mNormalizedTime; }
        }

        public bool IsName(string name)
        {
            return name == mName || name.EndsWith("." + mName);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }
}
