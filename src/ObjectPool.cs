/*
 * Keeps inactive instances of one prefab path on a stack for reuse. Spawn pops a free instance or
 * builds one with Create, then activates it and, in the wider overloads, places it; Unspawn
 * deactivates, unparents and pushes it back. The constructor preloads by creating and unspawning,
 * so preloaded objects start inactive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class ObjectPool
    {
        private string mPrefabPath;
        private Stack<GameObject> mFree = new Stack<GameObject>();

        public ObjectPool(string prefabPath, int count)
        {
            mPrefabPath = prefabPath;
            for (int i = 0; i < count; i++)
            {
                Unspawn(Create());
            }
        }

        public GameObject Spawn()
        {
            return Spawn(true);
        }

        public GameObject Spawn(bool active)
        {
            GameObject go = null;
            // A pooled object destroyed while stored compares equal to null in Unity, so such
            // entries are popped and discarded until a live one turns up or the stack runs out.
            while (go == null && mFree.Count > 0)
            {
                go = mFree.Pop();
            }
            if (go == null)
            {
                go = Create();
            }
            go.SetActive(active);
            return go;
        }

        public GameObject Spawn(Vector3 position, Quaternion rotation)
        {
            return Spawn(position, rotation, true);
        }

        /// <summary>
        /// Activation happens inside Spawn(active), before position and rotation are set here.
        /// </summary>
        public GameObject Spawn(Vector3 position, Quaternion rotation, bool active)
        {
            GameObject go = Spawn(active);
            go.transform.position = position;
            go.transform.rotation = rotation;
            return go;
        }

        public void Unspawn(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
            // Clearing the parent keeps a pooled object from being destroyed along with whatever
            // it was attached to.
            go.transform.parent = null;
            // Stops one object from being pushed twice, which would let two Spawn calls hand out
            // the same instance; the check scans the whole stack.
            if (!mFree.Contains(go))
            {
                mFree.Push(go);
            }
        }

        private GameObject Create()
        {
            GameObject prefab = Singleton<ResourceManager>.Instance.LoadGameObject(mPrefabPath) as GameObject;
            // If the prefab does not load, an empty GameObject is created instead, so Spawn never
            // returns null; either way it is named after the path.
            GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject();
            go.name = mPrefabPath;
            return go;
        }
    }
}
