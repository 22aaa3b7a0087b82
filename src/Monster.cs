/*
 * A monster is built from a resource ID and level: the property table gives its prefab and
 * actions, and a data entity gives its stats. Each Update advances its actions. A dead monster
 * counts down its corpse time. A live one patrols its waypoints while no enemy is within 10, or
 * otherwise hands off to Fight. Hits record drops and the local player's largest hit, and death
 * updates level counters only when CountsForLevel is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // an enemy: walks to the nearest foe and hits it within its attack distance
    public class Monster : Unit
    {
        /// <summary>
        /// Fixed seconds between hits, passed to Fight regardless of the data entity.
        /// </summary>
        private const float kAttackInterval = 1.5f;
        /// <summary>
        /// Seconds a dead monster stays in the world before it is destroyed.
        /// </summary>
        private const float kCorpseTime = 2f;
        private MonsterProperty mProperty;
        private MonsterDataEntity mEntity;
        private List<Vector3> mRandomDestinationList = new List<Vector3>();
        private float mCorpseTime = kCorpseTime;

        public Monster(string resID, uint lv)
        {
            ResID = resID;
            mProperty = Singleton<PropertyManager>.Instance.GetMonsterProperty(resID);
            // The resource ID is used as the model name when there is no property or no prefab.
            ModelName = mProperty != null && !string.IsNullOrEmpty(mProperty.Prefab) ? mProperty.Prefab : resID;
            mEntity = new MonsterDataEntity(resID, lv);
        }

        public MonsterProperty Property { get { return mProperty; } }
        public MonsterDataEntity Entity { get { return mEntity; } }
        public List<Vector3> RandomDestinationList { get { return mRandomDestinationList; } }
        // spawned by a level spawner: its death counts as a kill of the level
        public bool CountsForLevel { get; set; }
        public override EUnitType UnitType { get { return EUnitType.EUT_Monster; } }
        protected override float AttackValue { get { return mEntity.PhysicalAttack; } }
        /// <summary>
        /// Data speed is scaled by 0.1 with a floor of 2: speed 50 gives 5, and speed 10 gives 2.
        /// </summary>
        protected override float MoveSpeed { get { return Mathf.Max(2f, mEntity.MoveSpeed * 0.1f); } }

        public override void Init(string name, Vector3 pos, float yaw, bool usepool, ECampType campType, string debugName, bool summon)
        {
            base.Init(name, pos, yaw, usepool, campType, debugName, summon);
            // Max HP is floored at 1 so the monster never starts dead, and current HP starts full.
            Attrib.MaxHP = Mathf.Max(1f, mEntity.MaxHp);
            Attrib.CurHP = Attrib.MaxHP;
            // Without a property, the action group and startup action stay as the base set them.
            if (mProperty != null)
            {
                ActionStatus.ActionGroup = mProperty.ActionGroup;
                ActionStatus.ChangeAction(mProperty.StartupAction);
            }
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            ActionStatus.Update(fTick);
            if (IsDead)
            {
                mCorpseTime -= fTick;
                // The monster is destroyed once the timer runs out; a unit with no model is not
                // destroyed here.
                if (mCorpseTime <= 0f && UObject != null)
                    Singleton<UnitManager>.Instance.DestroyUnit(this);
                return;
            }
            // Attack reach is at least 2, whatever the data says.
            float reach = Mathf.Max(2f, mEntity.AttackDist);
            // The monster patrols only while it has waypoints and no enemy is within 10. The first
            // waypoint is the target. On arrival, when the squared distance is below 1, that
            // waypoint moves to the back, so the route loops.
            if (mRandomDestinationList.Count > 0 && FindEnemy(10f) == null)
            {
                Vector3 dest = mRandomDestinationList[0];
                MoveTo(dest, MoveSpeed, fTick, 0.5f);
                if (Helper.DistanceSqr(Position, dest) < 1f)
                {
                    mRandomDestinationList.RemoveAt(0);
                    mRandomDestinationList.Add(dest);
                }
                return;
            }
            // Chase distance is at least 100.
            Fight(fTick, Mathf.Max(100f, mEntity.ChaseDist), reach, kAttackInterval, MoveSpeed);
        }

        public override void BeHurt(Unit attacker, int dmg)
        {
            // Aliveness is taken before the hit, so the killing blow still counts for drops and
            // max damage, while hits on a corpse do not.
            bool alive = !IsDead;
            base.BeHurt(attacker, dmg);
            if (alive && attacker is Player)
                Singleton<DropThingManager>.Instance.OnMonsterHurt(this);
            // The record changes only when the local player's blow beats the stored maximum.
            if (alive && attacker is LocalPlayer && dmg > Singleton<GameDataManager>.Instance.MaxHurtValue)
                Singleton<GameDataManager>.Instance.MaxHurtValue = (uint)dmg;
        }

        protected override bool Attack(Unit target)
        {
            // Every hit deals at least 1, and fractional attack is truncated: 7.9 deals 7 and 0.4
            // deals 1. The attack always reports success.
            target.BeHurt(this, Mathf.Max(1, (int)AttackValue));
            return true;
        }

        protected override void OnDead(Unit killer)
        {
            base.OnDead(killer);
            // Other monsters stay out of kill counts, drops and points.
            if (!CountsForLevel)
                return;
            GameDataManager g = Singleton<GameDataManager>.Instance;
            g.KilledMonsterNum++;
            // IsBoss is a numeric flag; only the value 1 counts as a boss.
            if (mEntity.IsBoss == 1)
                g.KilledBossNum++;
            g.KillMonsterOneTimes(ResID);
            Singleton<DropThingManager>.Instance.AddMonsterDrop(this);
            Singleton<LevelManager>.Instance.AddMonsterPoint((int)mEntity.MonsterPoint);
            // Lowers the level's remaining monster count by one.
            Singleton<LevelManager>.Instance.AddLevelMonster(-1);
        }
    }
}
