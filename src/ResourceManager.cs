/*
 * Thin wrapper over Unity's Resources.Load. LoadAssetAsycn is a coroutine: it waits one frame,
 * then loads synchronously and hands the asset to the callback. The callback gets null when
 * nothing is found at the path.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BeldeVia
{
    public class ResourceManager : Singleton<ResourceManager>
    {
        public Object LoadGameObject(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        public Object LoadObject(string path, Type type)
        {
            return Resources.Load(path, type);
        }

        public IEnumerator LoadAssetAsycn<T>(string path, Action<T> done) where T : Object
        {
            yield return null;
            T asset = Resources.Load<T>(path);
            if (done != null)
            {
                done(asset);
            }
        }
    }
}
