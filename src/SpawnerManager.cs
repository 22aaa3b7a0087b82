/*
 * Keeps the level's spawner points, keyed by ID and visited in ascending order, plus lookup tables
 * of scene air walls and run-away positions. Spawners are created and then filed under the point
 * whose key is their SpawnerID; a point is made on first use. While updates are enabled, Update
 * ticks every point and then checks its victory. The finished and death queries ask each point in
 * turn. Destroy, which Init also runs, tears down every point, empties the tables and re-enables
 * updates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // the spawner points of the level, ticked together; air walls and run-away points of the scene
    public class SpawnerManager : Singleton<SpawnerManager>
    {
        /// <summary>
        /// SortedDictionary keeps points in ascending ID order, which CurPointID and
        /// GetNextFightSpawner rely on.
        /// </summary>
        private SortedDictionary<int, SpawnerPoint> mPoints = new SortedDictionary<int, SpawnerPoint>();
        private Dictionary<string, ObstructAirWall> mAirWallHash = new Dictionary<string, ObstructAirWall>();
        private Dictionary<string, Vector3> mAutoNavPointHash = new Dictionary<string, Vector3>();
        private bool mCanUpdate = true;

        public SortedDictionary<int, SpawnerPoint> SpawnerPointHash { get { return mPoints; } }
        public Dictionary<string, ObstructAirWall> AirWallHash { get { return mAirWallHash; } }
        public Dictionary<string, Vector3> AutoNavPointHash { get { return mAutoNavPointHash; } }

        // the lowest point still fighting (one past the last when all are done)
        public int CurPointID
        {
            get
            {
                // Example: points 1 and 2 finished and 3 not gives 3; all three finished gives 4;
                // no points at all gives 1.
                int last = 0;
                foreach (KeyValuePair<int, SpawnerPoint> it in mPoints)
                {
                    if (!it.Value.AllSpawnerFinished())
                        return it.Key;
                    last = it.Key;
                }
                return last + 1;
            }
        }

        public void Init()
        {
            Destroy();
        }

        public Spawner CreateSpawner()
        {
            Spawner spawner = new Spawner();
            spawner.Init();
            return spawner;
        }

        public void AddSpawner(Spawner spawner)
        {
            // An unknown SpawnerID makes a new empty point, so a spawner is never dropped for lack
            // of one.
            GetSpawnerPointByID(spawner.CurProperty.SpawnerID).AddSpawner(spawner);
        }

        public SpawnerPoint GetSpawnerPointByID(int id)
        {
            SpawnerPoint point;
            if (!mPoints.TryGetValue(id, out point))
            {
                point = new SpawnerPoint();
                mPoints.Add(id, point);
            }
            return point;
        }

        // the scene's air walls are the children of "AirWall"
        public void AddAllAirWall()
        {
            foreach (Transform wall in Children("AirWall"))
            {
                // Walls are keyed by object name. A later child with the same name is skipped, so
                // the first one wins.
                if (!mAirWallHash.ContainsKey(wall.name))
                    mAirWallHash.Add(wall.name, new ObstructAirWall(wall.gameObject));
            }
        }

        // the scene's run-away points are the children of "RunAwayPoint", named RunAwayPoint_n
        public void AddAutoNavPoint()
        {
            foreach (Transform point in Children("RunAwayPoint"))
                mAutoNavPointHash[point.name] = point.position;
        }

        private static List<Transform> Children(string rootName)
        {
            List<Transform> list = new List<Transform>();
            // GameObject.Find only finds active objects. Without a root the list is empty and
            // nothing is added.
            GameObject root = GameObject.Find(rootName);
            if (root != null)
            {
                for (int i = 0; i < root.transform.childCount; i++)
                    list.Add(root.transform.GetChild(i));
            }
            return list;
        }

        public void SetCanUpdate(bool canUpdate)
        {
            mCanUpdate = canUpdate;
        }

        public void Update(float fTick)
        {
            if (!mCanUpdate)
                return;
            // Iterating a copy keeps the loop valid if the point table changes during a point's
            // update.
            foreach (SpawnerPoint point in new List<SpawnerPoint>(mPoints.Values))
            {
                point.Update(fTick);
                // Victory is checked right after the point's tick, so it sees this frame's
                // results.
                point.CurSpawnerPointVictory();
            }
        }

        public bool AllSpawnerFinished()
        {
            // An empty manager counts as finished.
            foreach (SpawnerPoint point in mPoints.Values)
            {
                if (!point.AllSpawnerFinished())
                    return false;
            }
            return true;
        }

        public bool SpawnUnitDead(Unit.EUnitType type, string id)
        {
            foreach (SpawnerPoint point in mPoints.Values)
            {
                if (point.SpawnUnitDead(type, id))
                    return true;
            }
            return false;
        }

        // where the fight goes on: a spawner of a running wave with monsters left, else a breakthrough point
        public Spawner GetNextFightSpawner()
        {
            // Holds the breakthrough candidate while later points are still searched for a live
            // unit wave, which takes priority.
            Spawner target = null;
            foreach (SpawnerPoint point in mPoints.Values)
            {
                List<Spawner> list;
                // Spawners are grouped in SpawnerHash by wave, and CurSpawnTimes selects the
                // point's current wave.
                if (point.SpawnerHash.TryGetValue(point.CurSpawnTimes, out list))
                {
                    foreach (Spawner sp in list)
                    {
                        SpawnUnitProperty unit = sp.CurProperty != null ? sp.CurProperty.SpawnProperty as SpawnUnitProperty : null;
                        // Local-player spawners are skipped. A unit spawner whose units are not
                        // all dead becomes the target.
                        if (unit != null && unit.UnitType != Unit.EUnitType.EUT_LocalPlayer && !sp.SpawnUnitDead())
                            return sp;
                    }
                }
                // Key -1 is searched for breakthrough-point triggers. Within a list the last match
                // wins, and once a target is set, later points' -1 lists are not searched.
                if (target == null && point.SpawnerHash.TryGetValue(-1, out list))
                {
                    foreach (Spawner sp in list)
                    {
                        SpawnTriggerProperty trigger = sp.CurProperty != null ? sp.CurProperty.SpawnProperty as SpawnTriggerProperty : null;
                        if (trigger != null && trigger.SpawnTriggerType == ESpawnTriggerType.ESTT_TUPO_TARGETPOINT)
                            target = sp;
                    }
                }
            }
            return target;
        }

        public void Destroy()
        {
            // Each point is torn down before the table is cleared, while it is still reachable.
            foreach (SpawnerPoint point in mPoints.Values)
                point.OnDestroy();
            mPoints.Clear();
            mAirWallHash.Clear();
            mAutoNavPointHash.Clear();
            // Clears any pause so the next level starts ticking.
            mCanUpdate = true;
        }
    }
}
