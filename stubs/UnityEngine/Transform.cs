// Stand-in for UnityEngine.Transform (Unity engine): parent/children tree, local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale with a parent link and child list,
    /// and derives world values by walking up the parents; placeholder objects grow the children
    /// they are asked for.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            // Set only here; Unity also lets this be read.
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Multiplies parent and local scales per axis and ignores rotation, unlike Unity,
            // whose lossy scale also reflects rotated parents.
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return mParent == null ? this : mParent.root; }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            // a placeholder (missing art) makes the children it is asked for
            while (index >= mChildren.Count && index >= 0 && gameObject.IsPlaceholder) FindPath("Child" + mChildren.Count, true);
            if (index < 0 || index >= mChildren.Count) throw new UnityException("Transform child out of bounds");
            return mChildren[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            for (Transform t = p; t != null; t = t.mParent)
            {
                if (t == this) return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (mParent != null) mParent.mChildren.Remove(this);
            else EngineHost.sRoots.Remove(gameObject);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            else if (gameObject.mInScene) EngineHost.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                mLocalScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            }
            EngineHost.Refresh(gameObject);
        }

        public Transform Find(string name)
        {
            // Unlike Unity, which returns null for a missing child, on a placeholder this makes
            // the missing children, so it does not return null.
            return FindPath(name, true);
        }

        public Transform FindChild(string name)
        {
            return FindPath(name, true);
        }

        // A path "a/b/c" of child names; on a placeholder the missing children are made.
        internal Transform FindPath(string path, bool create)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.mChildren)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null && create && cur.gameObject.IsPlaceholder)
                {
                    GameObject go = new GameObject(part, false);
                    go.mInScene = cur.gameObject.mInScene;
                    go.IsPlaceholder = true;
                    go.transform.mParent = cur;
                    cur.mChildren.Add(go.transform);
                    next = go.transform;
                }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public void SetAsLastSibling()
        {
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
