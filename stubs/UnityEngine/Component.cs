// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and coroutines (Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                EngineHost.Refresh(gameObject, this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mOnEnabled;

        internal void ResetLifeCycle()
        {
            mAwoken = mStarted = mOnEnabled = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineHost.sCoroutines.Add(co);
            co.Advance();
            return co;
        }

    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        internal float mWaitUntil;
        internal Coroutine mWaitFor;
        internal int mLastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal bool Ready()
        {
            if (mDone || mOwner.mDestroyed || mLastFrame == Time.frameCount) return false;
            if (mWaitFor != null && !mWaitFor.mDone) return false;
            return Time.time + 1e-4f >= mWaitUntil;
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested in place.
        internal void Advance()
        {
            mLastFrame = Time.frameCount;
            mWaitFor = null;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    mDone = true;
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                object cur = top.Current;
                IEnumerator nested = cur as IEnumerator;
                if (nested != null)
                {
                    mStack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = cur as WaitForSeconds;
                if (wait != null) mWaitUntil = Time.time + wait.mSeconds;
                // Any other yielded value, such as null, just waits until a later frame; Unity's
                // end-of-frame and fixed-update waits get no timing of their own here.
                mWaitFor = cur as Coroutine;
                return;
            }
            mDone = true;
        }
    }
}
