// Stand-in for UnityEngine.GameObject (Unity engine): a node of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mInScene = true;
        readonly Transform mTransform;

        /// <summary>
        /// Any int is accepted, while Unity keeps a layer within 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when the tag is not defined in the
        /// tag manager.
        /// </summary>
        public string tag = "Untagged";

        // A blank stand-in for missing art (a prefab or model from Resources.Load): Find and GetComponent fill it on use.
        public bool IsPlaceholder { get; internal set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (register) EngineHost.AddRoot(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                {
                    if (!t.gameObject.mActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            EngineHost.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            EngineHost.Refresh(this, c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            }
            if (IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();
            Collect(res, false, true);
            return res.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> res = new List<T>();
            Collect(res, includeInactive, false);
            return res.ToArray();
        }

        void Collect<T>(List<T> res, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed) res.Add((T)(object)c);
            }
            if (selfOnly) return;
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                child.gameObject.Collect(res, includeInactive, false);
            }
        }

        // This object and all below it, parents first.
        internal List<GameObject> Tree()
        {
            List<GameObject> res = new List<GameObject>();
            AddTree(res);
            return res;
        }

        void AddTree(List<GameObject> res)
        {
            res.Add(this);
            foreach (Transform child in mTransform.mChildren.ToArray()) child.gameObject.AddTree(res);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// A message that no behaviour has a method for is silently dropped, unlike Unity, whose
        /// default RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.mDestroyed) EngineHost.Send(b, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int i = path.IndexOf('/');
            foreach (GameObject root in EngineHost.sRoots.ToArray())
            {
                if (i >= 0)
                {
                    if (root.name != path.Substring(0, i)) continue;
                    Transform t = root.transform.FindPath(path.Substring(i + 1), false);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                foreach (GameObject go in root.Tree())
                {
                    if (go.name == path && go.activeInHierarchy) return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in EngineHost.sRoots.ToArray())
            {
                foreach (GameObject go in root.Tree())
                {
                    if (go.tag == tag && go.activeInHierarchy) return go;
                }
            }
            // the default scene's camera
            return tag == "MainCamera" ? Camera.main.gameObject : null;
        }

    }
}
