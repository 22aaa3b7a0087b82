/*
 * Keeps every live SpawnerDrop, creating one for each AddSpawnerDrop call; each Update releases
 * the drops whose IsDispose is set and then updates the rest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
    public class SpawnerDropManager : Singleton<SpawnerDropManager>
    {
        private List<SpawnerDrop> mSpawnerDropList = new List<SpawnerDrop>();
        private List<SpawnerDrop> mSpawnerDropMissLisr = new List<SpawnerDrop>();

        public SpawnerDropManager()
        {

        }

        public void Init()
        {

        }

        public void AddSpawnerDrop(SpawnerDropProperty sdp)
        {
            SpawnerDrop s = new SpawnerDrop(sdp);
            mSpawnerDropList.Add(s);
        }
        public void Update(float fTick)
        {
            // Disposed drops are gathered into a second list first, because removing items from
            // mSpawnerDropList inside its own foreach would throw.
            mSpawnerDropMissLisr.Clear();
            foreach (var i in mSpawnerDropList)
            {
                if (i.IsDispose)
                {
                    mSpawnerDropMissLisr.Add(i);
                }
            }

            foreach (var i in mSpawnerDropMissLisr)
            {
                i.OnDispose();
                mSpawnerDropList.Remove(i);
            }

            foreach (var i in mSpawnerDropList)
            {
                i.Update(fTick);
            }
        }

        /// <summary>
        /// Calls OnDispose on every drop still in the list.
        /// </summary>
        public void Destroy()
        {
            foreach (var i in mSpawnerDropList)
            {
                i.OnDispose();
            }
        }
    }
}
