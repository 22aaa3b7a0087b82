/*
 * Runs one spawner each UpdateSpawner call according to CurProperty.SpawnType. Unit spawners
 * release SpawnNum units on a timer, trigger spawners build one trigger on the first call and then
 * tick it, and drop spawners hand their drop to SpawnerDropManager once its time has passed. Init
 * must run first, since a null CurProperty makes updates do nothing; Destroy disposes the trigger
 * and nulls the property again. mStarted, mSpawned and mUnits are filled while spawning and read
 * by SpawnUnitDead and TargetIsDead.
 */
using System.Collections.Generic;
using BeldeVia.Data;
using UnityEngine;

namespace BeldeVia
{
    // one spawner of a spawner point: spawns units, runs a trigger or drops a pickup
    public class Spawner
    {
        public delegate void OnCreateMonsterEvent(Monster monster);

        public event OnCreateMonsterEvent OnCreateMonster;

        /// <summary>
        /// Only the non-null units this spawner created; the death checks walk this list.
        /// </summary>
        private List<Unit> mUnits = new List<Unit>();
        /// <summary>
        /// Counts spawn attempts, including ones where creation returned null, so a failed unit
        /// still uses up one of SpawnNum.
        /// </summary>
        private int mSpawned;
        private float mTime;
        /// <summary>
        /// Starts at 0, so the first unit comes on the first update.
        /// </summary>
        private float mNextSpawn;
        private bool mStarted;
        private SpawnerTrigger mTrigger;

        public SpawnerData CurProperty { get; private set; }

        // it has started its work
        public bool IsTriggered { get { return mStarted; } }

        public void Init()
        {
            CurProperty = new SpawnerData();
        }

        public void Destroy()
        {
            if (mTrigger != null)
                mTrigger.OnDispose();
            mTrigger = null;
            mUnits.Clear();
            CurProperty = null;
        }

        public void UpdateSpawner(float fTick)
        {
            if (CurProperty == null)
                return;
            switch (CurProperty.SpawnType)
            {
                case ESpawnType.EST_Unit:
                    UpdateUnits(fTick, CurProperty.SpawnProperty as SpawnUnitProperty);
                    break;
                case ESpawnType.EST_Trigger:
                    // The trigger is created only on the first call; an unknown trigger type
                    // leaves mTrigger null, yet mStarted still turns true.
                    if (!mStarted)
                        CreateTrigger(CurProperty.SpawnProperty as SpawnTriggerProperty);
                    mStarted = true;
                    if (mTrigger != null)
                        mTrigger.UpdateTrigger(fTick);
                    break;
                case ESpawnType.EST_DropObject:
                    SpawnerDropProperty drop = CurProperty.SpawnProperty as SpawnerDropProperty;
                    mTime += fTick;
                    // The drop is handed over once; mTime keeps growing afterwards.
                    if (!mStarted && mTime >= drop.SpawnTime)
                    {
                        mStarted = true;
                        Singleton<SpawnerDropManager>.Instance.AddSpawnerDrop(drop);
                    }
                    break;
            }
        }

        // the first unit comes at once, the others one every SpawnInterval
        private void UpdateUnits(float fTick, SpawnUnitProperty p)
        {
            mStarted = true;
            mTime += fTick;
            // A long tick can release several units at once: with SpawnInterval 2, SpawnNum 3 and
            // a first tick of 5, units come at times 0, 2 and 4 in this one call.
            while (mSpawned < p.SpawnNum && mTime >= mNextSpawn)
            {
                mSpawned++;
                mNextSpawn += p.SpawnInterval;
                Unit unit = SpawnOne(p);
                if (unit != null)
                    mUnits.Add(unit);
            }
        }

        private Unit SpawnOne(SpawnUnitProperty p)
        {
            // Random offset within a square of half-width SpawnArea on x and z; the height is
            // unchanged.
            Vector3 pos = p.SpawnPosition + new Vector3(Random.Range(-p.SpawnArea, p.SpawnArea), 0f, Random.Range(-p.SpawnArea, p.SpawnArea));
            float yaw = p.Yaw;
            LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer;
            if (p.UseDirWithPlayer && player != null)
            {
                Vector3 dir = player.Position - pos;
                // Yaw in degrees measured from +z towards +x; a player lying straight along +x
                // gives 90.
                yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            }
            if (!string.IsNullOrEmpty(p.SpawnEffect))
                Singleton<UEffectManager>.Instance.PlayEffect(p.SpawnEffect, pos, Quaternion.identity, false, true, null);
            if (p.UnitType == Unit.EUnitType.EUT_LocalPlayer)
                return SpawnLocalPlayer(p, pos, yaw);
            // The level is clamped to at least 1.
            Unit unit = Singleton<UnitManager>.Instance.CreateUnit(p.UnitType, p.UnitCamp, p.UnitID, pos, yaw, (uint)Mathf.Max(1, p.Level), 1, 0, true, false);
            Monster monster = unit as Monster;
            if (monster != null)
            {
                // Only monsters are counted into the level total, one per monster, and only they
                // raise OnCreateMonster.
                monster.CountsForLevel = true;
                Singleton<LevelManager>.Instance.AddLevelMonster(1);
                if (OnCreateMonster != null)
                    OnCreateMonster(monster);
            }
            return unit;
        }

        // the role the level is played with (the team of four in the equipment copy)
        private Unit SpawnLocalPlayer(SpawnUnitProperty p, Vector3 pos, float yaw)
        {
            GameDataManager g = Singleton<GameDataManager>.Instance;
            // The team route is taken only when at least one of the four role slots is set;
            // otherwise the single role below is used.
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD
                && (g.LSXDAttackSpeedRole != null || g.LSXDAttackSnipeRole != null || g.LSXDAttackScopeRole != null || g.LSXDAttackNearRole != null))
            {
                Singleton<MultiRoleManager>.Instance.Init();
                return Singleton<MultiRoleManager>.Instance.CreateFightRole(pos);
            }
            // Precedence: TempRole, then TeachRole in teaching levels, else CurRole.
            RoleDataEntity role = g.TempRole != null ? g.TempRole : (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach ? g.TeachRole : g.CurRole);
            // In level 1000 a try-play ID swaps the model, while level and star values still come
            // from the chosen role.
            string id = Global.LevelID == 1000 && !string.IsNullOrEmpty(Global.TryPlayRoleID) ? Global.TryPlayRoleID : role.ResID;
            return Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, p.UnitCamp, id, pos, yaw,
                role.CurrentLevel, role.CurrentStarLevel, role.CurrentSuperLevel, true, false);
        }

        private void CreateTrigger(SpawnTriggerProperty p)
        {
            switch (p.SpawnTriggerType)
            {
                case ESpawnTriggerType.ESTT_GPE: mTrigger = new TriggerBuff(); break;
                case ESpawnTriggerType.ESTT_TUPO_TARGETPOINT: mTrigger = new TuPoTargetPoint(); break;
                case ESpawnTriggerType.ESTT_Obstruct_AirWall: mTrigger = new ObstructAirWall(); break;
            }
            if (mTrigger != null)
                mTrigger.InitTrigger(p);
        }

        // every unit is out and every monster among them is dead (other kinds never hold a wave)
        public bool SpawnUnitDead()
        {
            // With no property the spawner counts as done; trigger and drop spawners count as done
            // only once started.
            if (CurProperty == null || CurProperty.SpawnType != ESpawnType.EST_Unit)
                return CurProperty == null || mStarted;
            return SpawnedUnitsDead(CurProperty.SpawnProperty as SpawnUnitProperty, true);
        }

        // every unit of p is out and every one of them (or every monster, with monstersOnly) is dead
        private bool SpawnedUnitsDead(SpawnUnitProperty p, bool monstersOnly)
        {
            // Done only when started and every slot of SpawnNum has been used.
            if (!mStarted || mSpawned < p.SpawnNum)
                return false;
            foreach (Unit u in mUnits)
            {
                if ((!monstersOnly || u is Monster) && !u.IsDead)
                    return false;
            }
            return true;
        }

        // this spawner made the target (any unit of the type when id is empty) and all it made are dead
        public bool TargetIsDead(Unit.EUnitType type, string id)
        {
            if (CurProperty == null || CurProperty.SpawnType != ESpawnType.EST_Unit)
                return false;
            SpawnUnitProperty p = CurProperty.SpawnProperty as SpawnUnitProperty;
            // A spawner with SpawnNum 0 or less never matches a target.
            if (p.UnitType != type || p.SpawnNum <= 0 || (!string.IsNullOrEmpty(id) && p.UnitID != id))
                return false;
            // Here every unit this spawner made must be dead, not only monsters.
            return SpawnedUnitsDead(p, false);
        }
    }
}
