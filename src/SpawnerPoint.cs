/*
 * Groups spawners into waves keyed by spawn count and walks through them in order. Trigger-type
 * spawners sit under key -1 and run every tick, while unit and drop spawners sit under their
 * SpawnAtTimes and run only while that wave is current. Setup fills the per-wave tables through
 * AddSpawner, AddObstructAirWall, AddRunAwayPoint and AddAreaTrigger, and the owner then calls
 * Update each tick. Update prunes spawners whose property is gone. It moves to the next wave when
 * every spawner of the current one reports its units dead, and reports the new count to
 * LevelManager. Air walls open while a wave spawns, and the close lists are applied once the last
 * wave is passed.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia;


namespace BeldeVia
{
    public class SpawnerPoint
    {
        //spawnpoint本次spawn的时间
        private float mCurTime = 0;

        //当前spawn次数
        private int mCurSpawnTimes = 1;

        //spawn列表
        private Dictionary<int, List<Spawner>> mSpawnerHash = new Dictionary<int, List<Spawner>>();

        //是否有triggerspawn
        private bool mIsTriggerSpawned = false;

        //是否触发
        private bool mIsTriggered = false;

        //destroy列表
        private Dictionary<int, List<Spawner>> mSpawnerHashMiss = new Dictionary<int, List<Spawner>>();

        //整个场景是否有区域触发刷怪
        private bool mHaveUnitTrigger = false;

        //本次刷怪是否可以刷怪,一些区域为true可以刷
        private bool mCurTimesCanSpawn = true;

        //空气墙开启列表
        private Dictionary<int, List<string>> mAirWallOpenHash = new Dictionary<int, List<string>>();

        //空气墙关闭列表
        private Dictionary<int, List<string>> mAirWallCloseHash = new Dictionary<int, List<string>>();

        //机器人逃跑点list
        private Dictionary<int, List<Vector3>> mRunAwayPointHash = new Dictionary<int, List<Vector3>>();

        //区域触发出怪点list
        private Dictionary<int, AreaTriggerSpawnUnit> mAreaTriggerHash = new Dictionary<int, AreaTriggerSpawnUnit>();

        public bool IsTriggerSpawned
        {
            get { return mIsTriggerSpawned ; }
        }

        public int CurSpawnTimes
        {
            get { return mCurSpawnTimes; }
        }

        /// <summary>
        /// AddAreaTrigger clears this and UpdateSpawnOther reads it; it is one flag for the whole
        /// point, not per wave, so while false no unit or drop spawner of any wave runs and no wall
        /// opens.
        /// </summary>
        public bool CurTimesCanSpawn
        {
            get { return mCurTimesCanSpawn; }
            set { mCurTimesCanSpawn = value; }
        }

        public bool HaveUnitTrigger
        {
            get { return mHaveUnitTrigger; }
        }

        /// <summary>
        /// Returns the live wave table itself, so outside changes alter what Update sees.
        /// </summary>
        public Dictionary<int, List<Spawner>> SpawnerHash
        {
            get { return mSpawnerHash; }
        }

        /// <summary>
        /// Looks the id up in SpawnerManager's navigation point table and stores the position under
        /// the given wave, skipping a position already listed there; OnCreateMonster hands these
        /// out.
        /// </summary>
        public void AddRunAwayPoint(int spawnTimes, string runawaypointId)
        {
            if (!mRunAwayPointHash.ContainsKey(spawnTimes))
            {
                mRunAwayPointHash.Add(spawnTimes, new List<Vector3>());
            }

            Vector3 vector = Singleton<SpawnerManager>.Instance.AutoNavPointHash[runawaypointId];

            if (!mRunAwayPointHash[spawnTimes].Contains(vector))
            {
                mRunAwayPointHash[spawnTimes].Add(vector);
            }

        }

        /// <summary>
        /// The four branches cover every combination of open or close and list present or absent,
        /// so list is never null at the Add; duplicate ids are kept.
        /// </summary>
        public void AddObstructAirWall(int spawnTimes,string airWallId ,bool isOpenWall)
        {
            List<string> list = null ;

            if (isOpenWall && mAirWallOpenHash.ContainsKey(spawnTimes))
            {
                list = mAirWallOpenHash[spawnTimes];
            }
            else if (isOpenWall && !mAirWallOpenHash.ContainsKey(spawnTimes))
            {
                list = new List<string>();
                mAirWallOpenHash.Add(spawnTimes, list);
            }
            else if (!isOpenWall && mAirWallCloseHash.ContainsKey(spawnTimes))
            {
                list = mAirWallCloseHash[spawnTimes];
            }
            else if (!isOpenWall && !mAirWallCloseHash.ContainsKey(spawnTimes))
            {
                list = new List<string>();
                mAirWallCloseHash.Add(spawnTimes, list);
            }

            list.Add(airWallId);
        }

        /// <summary>
        /// Only the first trigger per wave is kept; a repeat call for that wave returns without
        /// touching the spawn flag.
        /// </summary>
        public void AddAreaTrigger(int spawnTimes,string triggerId)
        {
            if (mAreaTriggerHash.ContainsKey(spawnTimes))
            {
                return;
            }

            mAreaTriggerHash.Add(spawnTimes, new AreaTriggerSpawnUnit(triggerId, this));

            // Spawning of units and drops stays blocked until CurTimesCanSpawn is set back to
            // true; the point passes itself to the trigger unit, which can reach that public
            // setter.
            mCurTimesCanSpawn = false;
        }

        /// <summary>
        /// Files a trigger spawner under key -1 and a unit or drop spawner under its SpawnAtTimes
        /// wave; any other type lands under key 0. Every spawner is subscribed so its monsters can
        /// receive run-away points.
        /// </summary>
        public void AddSpawner(Spawner sp)
        {
            List<Spawner> list = null;
            if (sp.CurProperty.SpawnType == ESpawnType.EST_Trigger)
            {
                if (!mSpawnerHash.ContainsKey(-1))
                {
                    list = new List<Spawner>();
                    mSpawnerHash.Add(-1, list);
                }
                else
                {
                    list = mSpawnerHash[-1];
                }

                SpawnTriggerProperty property = sp.CurProperty.SpawnProperty as SpawnTriggerProperty;

                if (property.SpawnTriggerType == ESpawnTriggerType.ESTT_AreaTrigger_SpawnUnit)
                {
                    // Read from outside through HaveUnitTrigger.
                    mHaveUnitTrigger = true;
                }

            }
            else
            {
                int spawnerId = 0;
                if (sp.CurProperty.SpawnType == ESpawnType.EST_Unit)
                {
                    SpawnUnitProperty property = sp.CurProperty.SpawnProperty as SpawnUnitProperty;
                    spawnerId = property.SpawnAtTimes;
                }
                else if (sp.CurProperty.SpawnType == ESpawnType.EST_DropObject)
                {
                    SpawnerDropProperty property = sp.CurProperty.SpawnProperty as SpawnerDropProperty;
                    spawnerId = property.SpawnAtTimes;
                }

                if (!mSpawnerHash.ContainsKey(spawnerId))
                {
                    list = new List<Spawner>();
                    mSpawnerHash.Add(spawnerId, list);
                }
                else
                {
                    list = mSpawnerHash[spawnerId];
                }
            }

            list.Add(sp);

            sp.OnCreateMonster += new Spawner.OnCreateMonsterEvent(OnCreateMonster);
        }

        /// <summary>
        /// Uses the wave that is current when the monster appears, not the key its spawner is filed
        /// under, so monsters from trigger spawners under -1 also get the current wave's points.
        /// </summary>
        private void OnCreateMonster(Monster monster)
        {
            if (Singleton<LevelManager>.Instance.MonsterRunAway && mRunAwayPointHash.ContainsKey(mCurSpawnTimes))
            {
                monster.RandomDestinationList.AddRange(mRunAwayPointHash[mCurSpawnTimes]);
            }
        }

        public void Update(float fTick)
        {
            // Pruning first keeps the wave checks below from seeing spawners whose property has
            // been dropped.
            ClearDestroySpawner();

            mCurTime += fTick;

            // InitTrigger is called again on each tick while the current wave's area trigger still
            // reports IsTriggered false.
            foreach (KeyValuePair<int, AreaTriggerSpawnUnit> pair in mAreaTriggerHash)
            {
                if (mCurSpawnTimes == pair.Key )
                {
                    if (!pair.Value.IsTriggered)
                    {
                        pair.Value.InitTrigger();
                    }
                }
            }

            // Example: when all wave 1 spawners report dead, the count becomes 2 and the clock
            // restarts. Wave 1's spawners are destroyed only if a wave 2 group exists. Otherwise
            // they stay, and with no key 2 NoLiveInCurSpawnTimes returns false, so the count stops
            // at 2.
            if (NoLiveInCurSpawnTimes())
            {
                mCurSpawnTimes++;
                Singleton<LevelManager>.Instance.UpdateSpawnTimes(mCurSpawnTimes);
                mCurTime = 0;

                if (mSpawnerHash.ContainsKey(mCurSpawnTimes))
                {
                    foreach (Spawner spawner in mSpawnerHash[mCurSpawnTimes - 1 ])
                    {
                        spawner.Destroy();
                    }

                    mSpawnerHash.Remove(mCurSpawnTimes - 1);
                }

                // When a single group is left, such as the last wave or only the -1 trigger group,
                // LevelManager builds looping spawns outside teach levels. Teach levels instead
                // get a step-begin message on every advance.
                if (mSpawnerHash.Count == 1 && Singleton<LevelManager>.Instance.LevelType != ELevelType.ELT_Teach)
                {
                    Singleton<LevelManager>.Instance.BuildLoopSpawn();
                }

                if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
                {
                    Message msg = new Message("GDS_TEACHSTEPBEGIN");
                    Singleton<MsgManager>.Instance.SendMessage(msg);
                }
            }

            // Trigger spawners run after this whether or not the current wave may spawn; only the
            // others are gated.
            HaveTriggerSpawn();

            UpdateSpawnTrigger(fTick);

            UpdateSpawnOther(fTick);
        }

        /// <summary>
        /// Destroys every spawner and empties the spawner and air wall tables.
        /// </summary>
        public void OnDestroy()
        {
            foreach (KeyValuePair<int, List<Spawner>> pair in mSpawnerHash)
            {
                foreach (Spawner sp in pair.Value)
                {
                    sp.Destroy();
                }

                pair.Value.Clear();
            }

            foreach (KeyValuePair<int, List<string>> pair in mAirWallOpenHash)
            {
                pair.Value.Clear();
            }

            foreach (KeyValuePair<int, List<string>> pair in mAirWallCloseHash)
            {
                pair.Value.Clear();
            }

            mSpawnerHash.Clear();

            mAirWallOpenHash.Clear();
            mAirWallCloseHash.Clear();
        }

        /// <summary>
        /// True once the current wave has no group, whether it was never filled or all its spawners
        /// were pruned.
        /// </summary>
        public bool AllSpawnerFinished()
        {
            if (!mSpawnerHash.ContainsKey(mCurSpawnTimes))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Spawners whose property is null are gathered into a scratch table first and removed
        /// afterwards, because changing a list or dictionary while a foreach walks it throws. A
        /// wave whose list empties loses its key, and the wave checks then read it as finished.
        /// </summary>
        private void ClearDestroySpawner()
        {
            mSpawnerHashMiss.Clear();

            foreach (KeyValuePair<int, List<Spawner>> pair in mSpawnerHash)
            {
                foreach (Spawner sp in pair.Value)
                {
                    if (sp.CurProperty == null)
                    {
                        List<Spawner> list = null;
                        if (mSpawnerHashMiss.ContainsKey(pair.Key))
                        {
                            list = mSpawnerHashMiss[pair.Key];
                        }
                        else
                        {
                            list = new List<Spawner>();
                            mSpawnerHashMiss.Add(pair.Key, list);
                        }

                        list.Add(sp);
                    }
                }
            }

            foreach (KeyValuePair<int, List<Spawner>> pair in mSpawnerHashMiss)
            {
                foreach (Spawner sp in pair.Value)
                {
                    mSpawnerHash[pair.Key].Remove(sp);
                }

                if (mSpawnerHash[pair.Key].Count == 0)
                {
                    mSpawnerHash.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Latches: the first spawner in a numbered wave that reports IsTriggered sets both flags
        /// and ends all later scans. A -1 group alone sets only mIsTriggered, so the scan runs
        /// again next tick.
        /// </summary>
        private void HaveTriggerSpawn()
        {
            if (mIsTriggerSpawned)
            {
                return;
            }

            foreach (KeyValuePair<int, List<Spawner>> pair in mSpawnerHash)
            {
                if (pair.Key.Equals(-1))
                {
                    mIsTriggered = true;
                }
                else
                {
                    foreach (Spawner sp in pair.Value)
                    {
                        if (sp.IsTriggered)
                        {
                            mIsTriggered = true;
                            mIsTriggerSpawned = true;
                            return;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Victory needs the count past wave 1 and no group for the current wave. Each such call
        /// closes every wall listed in the close lists of all waves, matching ids against
        /// SpawnerManager's wall table.
        /// </summary>
        public bool CurSpawnerPointVictory()
        {
            if (mCurSpawnTimes > 1 && !mSpawnerHash.ContainsKey(mCurSpawnTimes))
            {
                foreach (KeyValuePair<int, List<string>> pair in mAirWallCloseHash)
                {
                    foreach (string id in pair.Value)
                    {
                        foreach (KeyValuePair<string, ObstructAirWall> pairWall in Singleton<SpawnerManager>.Instance.AirWallHash)
                        {
                            if (id.Equals(pairWall.Key))
                            {
                                pairWall.Value.Close();
                                break;
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefers the first trigger spawner, then the first wave 1 spawner, and returns null when
        /// neither group exists.
        /// </summary>
        public Spawner GetFirstSpawner()
        {
            Spawner sp = null;

            if (mSpawnerHash.ContainsKey(-1))
            {
                sp = mSpawnerHash[-1][0];
            }
            else if (mSpawnerHash.ContainsKey(1))
            {
                sp = mSpawnerHash[1][0];
            }

            return sp;
        }

        /// <summary>
        /// In boss levels any spawner's dead target counts; elsewhere only triggered spawners
        /// count. The first match returns true.
        /// </summary>
        public bool SpawnUnitDead(Unit.EUnitType targetType, string targetID)
        {
            foreach (KeyValuePair<int, List<Spawner>> pair in mSpawnerHash)
            {
                foreach (Spawner sp in pair.Value)
                {
                    if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Boss)
                    {
                        if (sp.TargetIsDead(targetType, targetID))
                        {
                            return true;
                        }
                    }

                    if (sp.IsTriggered && sp.TargetIsDead(targetType, targetID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //当前是否还有活着的怪物
        private bool NoLiveInCurSpawnTimes()
        {
            // A missing group returns false, so the wave never moves past a wave with no spawners;
            // an existing group needs every spawner to report its units dead.
            if (!mSpawnerHash.ContainsKey(mCurSpawnTimes))
            {
                return false;
            }
 
            foreach (Spawner sp in mSpawnerHash[mCurSpawnTimes])
            {
                if (sp.SpawnUnitDead() == false)
                {
                    return false;
                }
            }
            return true;
        }

        //处理刷怪的触发类型
        private void UpdateSpawnTrigger(float fTick)
        {
            if (!mSpawnerHash.ContainsKey(-1))
            {
                return;
            }

            // Runs every tick regardless of the current wave.
            foreach (Spawner sp in mSpawnerHash[-1])
            {
                if (sp != null)
                {
                    sp.UpdateSpawner(fTick);
                }
            }
        }
        
        //处理刷怪的其他类型
        private void UpdateSpawnOther(float fTick)
        {
            if (!mSpawnerHash.ContainsKey(mCurSpawnTimes))
            {
                return;
            }

            // Both gates must pass: the current wave has a group and spawning is allowed.
            if (!mCurTimesCanSpawn)
            {
                return;
            }

            //开启空气墙
            foreach (KeyValuePair<int, List<string>> pair in mAirWallOpenHash)
            {
                // Opens the current wave's walls by id, and repeats this on every tick that passes
                // the gates.
                if (pair.Key == mCurSpawnTimes)
                {
                    foreach (string id in pair.Value)
                    {
                        foreach (KeyValuePair<string, ObstructAirWall> pairWall in Singleton< SpawnerManager>.Instance.AirWallHash)
                        {
                            if (id.Equals(pairWall.Key))
                            {
                                pairWall.Value.Open();
                                break;
                            }
                        }
                    }
                }
            }

            foreach (Spawner sp in mSpawnerHash[mCurSpawnTimes])
            {
                if (sp.CurProperty.SpawnType == ESpawnType.EST_Unit)
                {
                    SpawnUnitProperty property = sp.CurProperty.SpawnProperty as SpawnUnitProperty;
                    // mCurTime restarts at 0 on each advance, so with LastTimesInterval 3 and
                    // ticks of 0.5 a unit spawner first updates on the sixth tick after the
                    // advance; drop spawners update at once.
                    if (mCurTime >= property.LastTimesInterval)
                    {
                        sp.UpdateSpawner(fTick);
                    }
                }
                else if (sp.CurProperty.SpawnType == ESpawnType.EST_DropObject)
                {
                    sp.UpdateSpawner(fTick);
                }
            }
        }
    }
}
