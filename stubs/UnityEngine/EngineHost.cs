// Stand-in for the Unity engine's player loop (Unity engine): frames, life-cycle messages, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly Dictionary<ValueTuple<Type, string, Type>, MethodInfo> sMethods = new Dictionary<ValueTuple<Type, string, Type>, MethodInfo>();

        // The live root GameObjects of the scene.
        public static List<GameObject> Roots
        {
            get { return sRoots.FindAll(g => g != null); }
        }

        // Set once Quit() ran (also by Application.Quit).
        public static bool HasQuit { get; private set; }

        // One frame: Start for new behaviours, FixedUpdate, Update, coroutines, LateUpdate, destroys.
        public static void Step()
        {
            Time.Advance();
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mOnEnabled || b.mStarted || b.mDestroyed) continue;
                b.mStarted = true;
                IEnumerator co = Call(b, "Start") as IEnumerator;
                if (co != null) b.StartCoroutine(co);
            }
            // FixedUpdate runs exactly once per Step while timeScale is above zero, unlike Unity,
            // which runs it zero or more times a frame to keep a fixed time step.
            if (Time.timeScale > 0f) Run("FixedUpdate");
            Run("Update");
            RunCoroutines();
            Run("LateUpdate");
            while (sPendingDestroy.Count > 0)
            {
                Object[] list = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            sBehaviours.RemoveAll(b => b.mDestroyed);
        }

        // Ends as Unity does: OnApplicationQuit on live behaviours, then PlayerPrefs are written.
        public static void Quit()
        {
            // Only OnApplicationQuit is sent, unlike Unity, which then also disables and destroys
            // the scene, calling OnDisable and OnDestroy.
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed) Call(b, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            HasQuit = true;
        }

        // Drops every object, loaded asset, unsaved PlayerPrefs value and the clock (for tests).
        public static void Reset()
        {
            foreach (GameObject root in sRoots)
            {
                foreach (GameObject g in root.Tree()) MarkDestroyed(g);
            }
            sRoots.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sPendingDestroy.Clear();
            Resources.sCache.Clear();
            PlayerPrefs.sValues = null;
            Time.Reset();
            HasQuit = false;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!sRoots.Contains(go)) sRoots.Add(go);
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mOnEnabled && b.mStarted && !b.mDestroyed) Call(b, message);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (co.Ready()) co.Advance();
            }
            sCoroutines.RemoveAll(c => c.mDone || c.mOwner.mDestroyed);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (ReferenceEquals(co.mOwner, b)) co.mDone = true;
            }
        }

        // Brings the behaviours of a tree (or one component) in line with active/enabled: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (!go.mInScene || go.mDestroyed) return;
            if (only != null)
            {
                Sync(only as MonoBehaviour);
                return;
            }
            foreach (GameObject g in go.Tree())
            {
                foreach (Component c in g.mComponents.ToArray()) Sync(c as MonoBehaviour);
            }
        }

        static void Sync(MonoBehaviour b)
        {
            if (b == null || b.mDestroyed || !b.gameObject.mInScene) return;
            if (!b.mAwoken && b.gameObject.activeInHierarchy)
            {
                b.mAwoken = true;
                sBehaviours.Add(b);
                Call(b, "Awake");
                if (b.mDestroyed) return;
            }
            bool active = b.gameObject.activeInHierarchy;
            bool on = active && b.enabled;
            if (on && !b.mOnEnabled)
            {
                b.mOnEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!on && b.mOnEnabled)
            {
                b.mOnEnabled = false;
                Call(b, "OnDisable");
            }
            if (!active) StopCoroutines(b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = go.Tree();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.mComponents.ToArray()) Disable(c as MonoBehaviour);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.mComponents.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.mAwoken && !b.mDestroyed) Call(b, "OnDestroy");
                    }
                }
                Transform p = go.transform.mParent;
                if (p != null) p.mChildren.Remove(go.transform);
                else sRoots.Remove(go);
                foreach (GameObject g in tree) MarkDestroyed(g);
                return;
            }
            Component comp = obj as Component;
            // A Transform is silently left in place and not marked destroyed, while Unity logs an
            // error asking to destroy the GameObject instead.
            if (comp is Transform) return;
            if (comp != null)
            {
                MonoBehaviour b = comp as MonoBehaviour;
                Disable(b);
                if (b != null && b.mAwoken) Call(b, "OnDestroy");
                comp.gameObject.mComponents.Remove(comp);
                if (b != null) StopCoroutines(b);
            }
            obj.mDestroyed = true;
        }

        static void Disable(MonoBehaviour b)
        {
            if (b == null || !b.mOnEnabled) return;
            b.mOnEnabled = false;
            Call(b, "OnDisable");
        }

        static void MarkDestroyed(GameObject g)
        {
            g.mDestroyed = true;
            foreach (Component c in g.mComponents)
            {
                c.mDestroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) StopCoroutines(b);
            }
        }

        internal static object Call(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, null, false);
            return m == null ? null : Invoke(b, m, null);
        }

        internal static void Send(MonoBehaviour b, string message, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), message, value == null ? null : value.GetType(), true);
            if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : new object[] { value });
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // The most derived method of that name, public or private, taking nothing or (with an argument) one value.
        static MethodInfo FindMethod(Type type, string name, Type argType, bool withArg)
        {
            ValueTuple<Type, string, Type> key = new ValueTuple<Type, string, Type>(type, name, withArg ? (argType ?? typeof(void)) : null);
            MethodInfo found;
            if (sMethods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = ps.Length == 0 || withArg && ps.Length == 1 &&
                        (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType));
                    if (fits && (found == null || ps.Length > 0)) found = m;
                }
            }
            sMethods[key] = found;
            return found;
        }
    }
}
