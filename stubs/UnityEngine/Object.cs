// Stand-in for UnityEngine.Object (Unity engine): names, Unity-null after destroy, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        readonly int mId = ++sNextId;
        string mName = "";
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public int GetInstanceID()
        {
            return mId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return mId;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.mDestroyed;
            bool bn = ReferenceEquals(b, null) || b.mDestroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) EngineHost.sPendingDestroy.Add(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) EngineHost.DestroyNow(obj);
        }

        /// <summary>
        /// Empty body: Unity marks the object to survive scene loads, which this stub does not
        /// track.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T o = (T)Clone(original, null);
            Transform t = TransformOf(o);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate<Object>(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in EngineHost.sRoots.ToArray())
            {
                foreach (GameObject go in root.Tree())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    foreach (Component c in go.mComponents)
                    {
                        if (type.IsInstanceOfType(c)) found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) return go.transform;
            Component c = o as Component;
            return c != null ? c.transform : null;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            TextAsset ta = original as TextAsset;
            if (ta != null) return new TextAsset(ta.text) { name = ta.name + "(Clone)" };
            // Only TextAssets, GameObjects and Components are cloned here; Unity can also
            // instantiate other assets such as a ScriptableObject.
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null) srcGo = srcComp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
            GameObject copy = CopyTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component c = kv.Value as Component;
                if (c != null && !(c is Transform)) Remap(c, map);
            }
            copy.transform.SetParent(parent, false);
            if (parent == null) EngineHost.AddRoot(copy);
            EngineHost.Refresh(copy);
            return srcComp != null ? map[srcComp] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.mActiveSelf = src.mActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.IsPlaceholder = src.IsPlaceholder;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform st = src.transform, dt = go.transform;
            dt.mLocalPosition = st.mLocalPosition;
            dt.mLocalRotation = st.mLocalRotation;
            dt.mLocalScale = st.mLocalScale;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) continue;
                // Every field is copied, private and non-serialized ones included, unlike Unity,
                // which carries over only serialized fields.
                Component n = (Component)MemberwiseCloneOf(c);
                n.mGameObject = go;
                n.mDestroyed = false;
                MonoBehaviour b = n as MonoBehaviour;
                if (b != null) b.ResetLifeCycle();
                go.mComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.mParent = dt;
                dt.mChildren.Add(cc.transform);
            }
            return go;
        }

        static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object MemberwiseCloneOf(object o)
        {
            return sMemberwiseClone.Invoke(o, null);
        }

        // Unity copies references into the cloned tree; delegates are not serialized; collections are copied.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v == null) continue;
                    if (v is Delegate)
                    {
                        f.SetValue(c, null);
                        continue;
                    }
                    object nv = MapValue(v, map);
                    if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
                }
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : v;
            }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    object e = a.GetValue(i);
                    if (e is Object) a.SetValue(MapValue(e, map), i);
                }
                return a;
            }
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>) || g == typeof(Dictionary<,>) || g == typeof(HashSet<>))
                {
                    Type[] args = t.GetGenericArguments();
                    Type arg = g == typeof(Dictionary<,>) ? typeof(IDictionary<,>).MakeGenericType(args) : typeof(IEnumerable<>).MakeGenericType(args);
                    object copy = t.GetConstructor(new Type[] { arg }).Invoke(new object[] { v });
                    IList list = copy as IList;
                    if (list != null)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] is Object) list[i] = MapValue(list[i], map);
                        }
                    }
                    return copy;
                }
            }
            return v;
        }

        class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return o.GetInstanceID();
            }
        }
    }
}
