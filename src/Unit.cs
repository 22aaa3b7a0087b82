/*
 * Runs one battle unit: its scene object, camp, hit points, timed buffs and up to two weapons.
 * Init must run first. It spawns or creates the GameObject, attaches the UUnit back-reference and
 * a capsule collider, and builds the ActionStatus that OnDead uses. Update counts down buff timers
 * and the stiffness window each tick. Subclasses run combat through Fight, which uses FindEnemy,
 * IsHostileTo and MoveTo and calls their own Attack override; damage lands in BeHurt and may end
 * in OnDead. Destroy releases effects, weapon models and the scene object, keeping the last
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    // a unit in the scene: model, camp, hit points and weapons; hits are decided by distance and time
    public class Unit
    {
        public enum EUnitType : byte
        {
            EUT_Player,
            EUT_Monster,
            EUT_LocalPlayer,
            EUT_AiPlayer,
            EUT_ShowMonster,
            EUT_ShowPlayer
        }

        public enum ESwitchWeaponType
        {
            ESWT_Normal,
            ESWT_Pickup
        }

        public enum EAttributeType
        {
            EAT_MaxHP,
            EAT_PhysicalAttack,
            EAT_CriticalRate,
            EAT_CriticalDamage,
            EAT_FireAttack,
            EAT_IceAttack,
            EAT_ThunderAttack,
            EAT_PhysicalResistance,
            EAT_Tenacity,
            EAT_MoveSpeed,
            EAT_DecelerateRate
        }

        public class UnitAttrib
        {
            public float CurHP;
            public float MaxHP;
            public int CurGold;
            public int CurDiamond;
        }

        private ECampType mCamp;
        private bool mUsePool;
        private string mModel;
        private Vector3 mPosition;
        /// <summary>
        /// Stored apart from the collider so a value set before Init is applied when Init creates
        /// or finds the collider.
        /// </summary>
        private bool mEnableCollision = true;
        private ActionStatus mActionStatus;
        private UnitAttrib mAttrib = new UnitAttrib();
        private Dictionary<string, CustomProperty> mCustomPropertyHash = new Dictionary<string, CustomProperty>();
        private List<UEffect> mEffectList = new List<UEffect>();
        /// <summary>
        /// Maps a buff id to its seconds remaining; Update removes an entry once it reaches zero.
        /// </summary>
        private Dictionary<string, float> mBuffs = new Dictionary<string, float>();
        /// <summary>
        /// Seconds of stiffness left; while positive, Fight does no targeting, moving or attacking.
        /// </summary>
        private float mStraightTime;
        protected float mAttackCD;
        protected Weapon mEquipWeapon;
        protected Weapon mPickupWeapon;

        public string ResID { get; protected set; }
        public string ModelName { get; protected set; }
        /// <summary>
        /// Chooses the physics layer in Init, and the two show types are never hostile in
        /// IsHostileTo.
        /// </summary>
        public virtual EUnitType UnitType { get { return EUnitType.EUT_Player; } }
        public ECampType Camp { get { return mCamp; } }
        public Transform UObject { get; private set; }
        public Collider UCollider { get; private set; }
        public UUnit UUnit { get; private set; }
        public ActionStatus ActionStatus { get { return mActionStatus; } }
        public Dictionary<string, CustomProperty> CustomPropertyHash { get { return mCustomPropertyHash; } }
        public UnitAttrib Attrib { get { return mAttrib; } }
        // attributes of a ridden carrier; a unit in one cannot pick up weapons
        public UnitAttrib CAttrib { get; protected set; }
        public bool IsDead { get; set; }
        public Unit Target { get; set; }
        public List<UEffect> EffectList { get { return mEffectList; } }
        public Weapon EquipWeapon { get { return mEquipWeapon; } }
        public Weapon PickupWeapon { get { return mPickupWeapon; } }

        public bool EnableCollision
        {
            get { return mEnableCollision; }
            set
            {
                mEnableCollision = value;
                if (UCollider != null)
                    UCollider.enabled = value;
            }
        }

        public Vector3 Position
        {
            // Falls back to the cached mPosition before Init and after Destroy, when there is no
            // scene object.
            get { return UObject != null ? UObject.position : mPosition; }
        }

        public virtual void Init(string name, Vector3 pos, float yaw, bool usepool, ECampType campType, string debugName, bool summon)
        {
            mCamp = campType;
            mUsePool = usepool;
            // The chosen name is also the pool key Destroy uses, so a pooled object returns to the
            // pool it came from.
            mModel = string.IsNullOrEmpty(ModelName) ? ResID : ModelName;
            Quaternion rot = Quaternion.Euler(0f, yaw, 0f);
            // Only the pooled path places the object at spawn time; a new GameObject is empty and
            // is placed by the lines below.
            GameObject go = usepool ? Singleton<ObjectPoolManager>.Instance.GetPool(mModel).Spawn(pos, rot, true) : new GameObject(mModel);
            go.name = string.IsNullOrEmpty(debugName) ? name : debugName;
            go.layer = LayerMask.NameToLayer(UnitType == EUnitType.EUT_LocalPlayer ? "LocalPlayer" : "Role");
            UObject = go.transform;
            UObject.position = pos;
            UObject.rotation = rot;
            mPosition = pos;
            // A pooled prefab may already carry a UUnit, which is reused so the object never holds
            // two.
            UUnit = go.GetComponent<UUnit>();
            if (UUnit == null)
                UUnit = go.AddComponent<UUnit>();
            UUnit.Owner = this;
            CapsuleCollider cc = go.GetComponent<CapsuleCollider>();
            if (cc == null)
                cc = go.AddComponent<CapsuleCollider>();
            UCollider = cc;
            UCollider.enabled = mEnableCollision;
            mActionStatus = new ActionStatus(this);
        }

        public virtual void Update(float fTick)
        {
            if (mBuffs.Count > 0)
            {
                // Iterates a copy of the keys because removing entries while enumerating the
                // dictionary itself would throw. A fresh 10-second buff with fTick 0.5 expires on
                // the 20th tick.
                foreach (string id in new List<string>(mBuffs.Keys))
                {
                    mBuffs[id] -= fTick;
                    if (mBuffs[id] <= 0f)
                        mBuffs.Remove(id);
                }
            }
            // May go slightly negative; every check uses greater than zero, so that is harmless.
            if (mStraightTime > 0f)
                mStraightTime -= fTick;
        }

        public virtual void Destroy()
        {
            foreach (UEffect e in mEffectList)
            {
                if (e != null)
                    Singleton<UEffectManager>.Instance.DestroyEffect(e);
            }
            mEffectList.Clear();
            if (mEquipWeapon != null)
                mEquipWeapon.UnBind();
            if (mPickupWeapon != null)
                mPickupWeapon.UnBind();
            if (UObject != null)
            {
                // Saving the position first lets Position still report where the unit was after
                // its object is gone.
                mPosition = UObject.position;
                // Must match the branch Init took, pooled or newly created.
                if (mUsePool)
                    Singleton<ObjectPoolManager>.Instance.GetPool(mModel).Unspawn(UObject.gameObject);
                else
                    Object.Destroy(UObject.gameObject);
                UObject = null;
            }
            UUnit = null;
        }

        public void SetPosition(Vector3 pos)
        {
            mPosition = pos;
            if (UObject != null)
                UObject.position = pos;
        }

        /// <summary>
        /// Zeroing y keeps movement on the horizontal plane whatever the caller passes.
        /// </summary>
        public void Move(Vector3 delta)
        {
            delta.y = 0f;
            SetPosition(Position + delta);
        }

        /// <summary>
        /// Atan2(x, z) makes +z yaw 0 and +x yaw 90; direction (1, 0, 0) faces 90 degrees.
        /// Near-zero directions are skipped so the unit keeps its facing.
        /// </summary>
        public void SetOrientation(Vector3 dir)
        {
            dir.y = 0f;
            if (UObject != null && dir.sqrMagnitude > 0.0001f)
                UObject.rotation = Quaternion.Euler(0f, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0f);
        }

        /// <summary>
        /// Only max HP, physical attack and move speed are answered here; every other type returns
        /// 0 unless a subclass overrides this.
        /// </summary>
        public virtual float GetAttribute(EAttributeType type)
        {
            switch (type)
            {
                case EAttributeType.EAT_MaxHP: return mAttrib.MaxHP;
                case EAttributeType.EAT_PhysicalAttack: return AttackValue;
                case EAttributeType.EAT_MoveSpeed: return MoveSpeed;
            }
            return 0f;
        }

        protected virtual float AttackValue { get { return 0f; } }
        protected virtual float MoveSpeed { get { return 0f; } }

        public virtual EPlayerSex GetUnitSex()
        {
            return EPlayerSex.EPS_Man;
        }

        /// <summary>
        /// Every buff lasts 10 seconds; adding an active id resets its timer to 10 rather than
        /// stacking.
        /// </summary>
        public void AddBuff(string buffId)
        {
            if (!string.IsNullOrEmpty(buffId))
                mBuffs[buffId] = 10f;
        }

        public void DelBuff(string buffId)
        {
            mBuffs.Remove(buffId);
        }

        /// <summary>
        /// Level is clamped to at least 1. A pickup replaces the pickup weapon after unbinding the
        /// old model and takes the given magazine counts. A normal switch creates the equipped
        /// weapon once, then rebuilds the same object in place, which refills its magazine and
        /// makes the reserve endless.
        /// </summary>
        public void SwitchWeapon(string id, ESwitchWeaponType type = ESwitchWeaponType.ESWT_Normal, int lv = 1, int magazine = 0, int maxMagazine = 0)
        {
            WeaponDataEntity entity = new WeaponDataEntity(id, (uint)Mathf.Max(1, lv));
            if (type == ESwitchWeaponType.ESWT_Pickup)
            {
                if (mPickupWeapon != null)
                    mPickupWeapon.UnBind();
                mPickupWeapon = new Weapon(this, entity, magazine, maxMagazine);
            }
            else if (mEquipWeapon == null)
                mEquipWeapon = new Weapon(this, entity, 0, 0);
            else
                mEquipWeapon.BuildEntity(entity);
        }

        public void PlayStraightAnimation(int layer, float speed, bool loop)
        {
            // Starts a 0.3-second stiffness window for Fight to respect.
            mStraightTime = 0.3f;
        }

        public void EffectHitHandler(UEffect effect)
        {
            // Removing the effect from the list first keeps Destroy from handing it to the effect
            // manager a second time.
            mEffectList.Remove(effect);
            Singleton<UEffectManager>.Instance.DestroyEffect(effect);
        }

        // true for a live battle unit of another camp (EFT_Player counts as EFT_Friend)
        public bool IsHostileTo(ECampType camp)
        {
            if (IsDead || UObject == null || UnitType == EUnitType.EUT_ShowMonster || UnitType == EUnitType.EUT_ShowPlayer)
                return false;
            // Player and friend camps are folded into one side, so an EFT_Player unit is not
            // hostile to EFT_Friend.
            ECampType own = mCamp == ECampType.EFT_Player ? ECampType.EFT_Friend : mCamp;
            return own != (camp == ECampType.EFT_Player ? ECampType.EFT_Friend : camp);
        }

        public virtual void BeHurt(Unit attacker, int dmg)
        {
            // Dead units, non-positive damage and invulnerable states are ignored.
            if (IsDead || dmg <= 0 || (mActionStatus != null && mActionStatus.IsGod))
                return;
            mAttrib.CurHP -= dmg;
            // Acquires the attacker as a target only when the unit has none, so retaliation never
            // overrides a chosen target.
            if (Target == null && attacker != null && !attacker.IsDead)
                Target = attacker;
            if (mAttrib.CurHP <= 0f)
            {
                // HP is clamped to 0 before OnDead sets IsDead, after which every further hit is
                // ignored.
                mAttrib.CurHP = 0f;
                OnDead(attacker);
            }
        }

        protected virtual void OnDead(Unit killer)
        {
            IsDead = true;
            Target = null;
            // Turning collision off lets other units pass through the corpse.
            EnableCollision = false;
            mActionStatus.ChangeAction(ActionCommon.Dead);
        }

        protected virtual bool Attack(Unit target)
        {
            return false;
        }

        protected Unit FindEnemy(float range)
        {
            Unit best = null;
            // Compares squared distances to avoid square roots. Starting at range squared admits
            // only units in range, and the bound then shrinks to the nearest: with range 10, units
            // at 6 then 8 take it from 100 to 36 and reject 64. Ties go to the later unit in the
            // list.
            float bestSqr = range * range;
            foreach (Unit u in Singleton<UnitManager>.Instance.UnitList)
            {
                if (u == this || !u.IsHostileTo(mCamp))
                    continue;
                float d = Helper.DistanceSqr(Position, u.Position);
                if (d <= bestSqr)
                {
                    bestSqr = d;
                    best = u;
                }
            }
            return best;
        }

        protected void MoveTo(Vector3 dest, float speed, float fTick, float stop)
        {
            Vector3 dir = dest - Position;
            dir.y = 0f;
            float d = dir.magnitude;
            SetOrientation(dir);
            if (d > stop)
                Move(dir / d * Mathf.Min(speed * fTick, d - stop));
        }

        // pick the nearest enemy within search, walk to reach and attack every interval
        protected void Fight(float fTick, float search, float reach, float interval, float speed)
        {
            // The cooldown keeps running during stiffness.
            if (mAttackCD > 0f)
                mAttackCD -= fTick;
            if (mStraightTime > 0f)
                return;
            // Retargets when there is no target, or the target died or switched sides, or it moved
            // beyond search range.
            if (Target == null || !Target.IsHostileTo(mCamp) || Helper.DistanceSqr(Position, Target.Position) > search * search)
                Target = FindEnemy(search);
            if (Target == null)
                return;
            if (Helper.DistanceSqr(Position, Target.Position) > reach * reach)
            {
                if (speed > 0f)
                    MoveTo(Target.Position, speed, fTick, reach * 0.8f);
                return;
            }
            SetOrientation(Target.Position - Position);
            // The cooldown restarts only when Attack reports success, so a failed attack is
            // retried the next tick.
            if (mAttackCD <= 0f && Attack(Target))
                mAttackCD = interval;
        }
    }
}
