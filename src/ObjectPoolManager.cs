/*
 * Holds one ObjectPool per prefab path, created on the first request for it.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        private Dictionary<string, ObjectPool> mPools = new Dictionary<string, ObjectPool>();

        public ObjectPool GetPool(string prefabPath, int preload = 0)
        {
            ObjectPool pool;
            // preload counts only when the pool is first made: GetPool(path, 5) then GetPool(path,
            // 10) returns the same pool with five preloaded.
            if (!mPools.TryGetValue(prefabPath, out pool))
            {
                pool = new ObjectPool(prefabPath, preload);
                mPools[prefabPath] = pool;
            }
            return pool;
        }
    }
}
