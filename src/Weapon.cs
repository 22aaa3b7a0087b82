/*
 * Runs one unit's gun: its table entity and the figures derived from it, loaded and reserve
 * bullets, a reload timer, and a pooled model parented to the owner's scene object. BuildEntity
 * resets ammo and rebinds the model; it runs in the constructor and whenever the entity changes.
 * Fire spends a bullet and hurts the target through BeHurt. StartReload starts a timer that Update
 * counts down before Reload refills from the reserve. Talent trigger types route the entity's buff
 * list onto the owner.
 */
using System.Collections.Generic;
using System.Globalization;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    // a unit's gun: its table entity, magazine and reserve, and the model bound to the unit
    public class Weapon
    {
        public class WeaponAttrib
        {
            public float AttackRollDist = 6f;
            public WeaponProperty.EWeaponType WeaponType;
        }

        private Unit mOwner;
        private GameObject mModel;
        /// <summary>
        /// Pool key for the model; UnBind returns the model to this pool, so it must still name the
        /// pool it was spawned from.
        /// </summary>
        private string mPrefab;
        private float mReloadLeft;
        private List<BuffTriggerType> mBuffTypes = new List<BuffTriggerType>();

        public Weapon(Unit owner, WeaponDataEntity entity, int bullets, int totalBullets)
        {
            mOwner = owner;
            Attrib = new WeaponAttrib();
            BuildEntity(entity);
            // Counts are applied only when given; otherwise BuildEntity's full magazine and
            // endless reserve stay.
            if (bullets > 0 || totalBullets > 0)
                SetCurBullets(bullets, totalBullets);
        }

        public WeaponDataEntity Entity { get; private set; }
        public WeaponAttrib Attrib { get; private set; }
        public int CurBullets { get; private set; }
        // reserve bullets; -1 means an endless reserve
        public int CurTotalBullets { get; private set; }
        public bool IsReloading { get; private set; }
        public string PrincipleMode { get; private set; }
        public Transform UObject { get { return mModel != null ? mModel.transform : null; } }
        /// <summary>
        /// Falls back to 30 bullets when there is no entity or its magazine size is not positive.
        /// </summary>
        public int Magazine { get { return Entity != null && Entity.MagazineBullets > 0 ? (int)Entity.MagazineBullets : 30; } }
        public float Range { get { return Mathf.Max(15f, Entity != null ? Entity.ShootDist : 0f); } }
        /// <summary>
        /// The attack value is truncated to an integer and kept at least 1.
        /// </summary>
        public int Damage { get { return Entity != null ? Mathf.Max(1, (int)Entity.PhysicalAttack) : 1; } }
        /// <summary>
        /// An endless reserve of -1 always counts as ammo.
        /// </summary>
        public bool HasAmmo { get { return CurBullets > 0 || CurTotalBullets != 0; } }

        // ShootSpeed is bullets per second
        public float Interval
        {
            get
            {
                float rate;
                // Parsed with the invariant culture so "2.5" reads the same under any locale,
                // giving 0.4 seconds. Unparsable or non-positive rates fall back to 0.4.
                if (Entity != null && float.TryParse(Entity.ShootSpeed, NumberStyles.Float, CultureInfo.InvariantCulture, out rate) && rate > 0f)
                    return 1f / rate;
                return 0.4f;
            }
        }

        public void BuildEntity(WeaponDataEntity entity)
        {
            // Unbinding before mPrefab changes sends the old model back to its own pool.
            UnBind();
            Entity = entity;
            WeaponProperty prop = entity != null ? Singleton<PropertyManager>.Instance.GetWeaponProperty(entity.ResID) : null;
            mPrefab = prop != null && !string.IsNullOrEmpty(prop.Prefab) ? prop.Prefab : (entity != null ? entity.ResID : null);
            if (prop != null)
                Attrib.WeaponType = prop.WeaponType;
            CurBullets = Magazine;
            CurTotalBullets = -1;
            IsReloading = false;
            Bind();
        }

        public void SetCurBullets(int cur, int total)
        {
            CurBullets = cur;
            CurTotalBullets = total;
        }

        public bool Fire(Unit target)
        {
            if (IsReloading || CurBullets <= 0 || target == null)
                return false;
            CurBullets--;
            target.BeHurt(mOwner, Damage);
            return true;
        }

        public void StartReload(float seconds)
        {
            IsReloading = true;
            mReloadLeft = seconds;
        }

        public void Reload()
        {
            IsReloading = false;
            mReloadLeft = 0f;
            // Magazine 30, 5 loaded and 10 in reserve: need 25 is capped to 10, leaving 15 loaded
            // and 0 in reserve. An endless reserve fills the magazine and is never reduced.
            int need = Magazine - CurBullets;
            if (CurTotalBullets >= 0)
                need = Mathf.Min(need, CurTotalBullets);
            CurBullets += need;
            if (CurTotalBullets >= 0)
                CurTotalBullets -= need;
        }

        public void Update(float fTick)
        {
            if (IsReloading && mReloadLeft > 0f)
            {
                mReloadLeft -= fTick;
                // The reload completes on the tick that takes the timer to zero or below.
                if (mReloadLeft <= 0f)
                    Reload();
            }
        }

        public void Bind()
        {
            // Skips when a model is already bound, there is no prefab, or the owner has no scene
            // object yet or any more.
            if (mModel != null || string.IsNullOrEmpty(mPrefab) || mOwner.UObject == null)
                return;
            mModel = Singleton<ObjectPoolManager>.Instance.GetPool(mPrefab).Spawn(true);
            mModel.transform.parent = mOwner.UObject;
            mModel.transform.localPosition = Vector3.zero;
        }

        public void UnBind()
        {
            if (mModel == null)
                return;
            // Detached before returning to the pool so it does not stay under the owner's
            // transform.
            mModel.transform.parent = null;
            Singleton<ObjectPoolManager>.Instance.GetPool(mPrefab).Unspawn(mModel);
            mModel = null;
        }

        public void PlayShowPose(EPlayerSex sex)
        {
            if (mOwner.ActionStatus != null)
                mOwner.ActionStatus.ChangeAction("ShowPose_" + Attrib.WeaponType + "_" + sex);
        }

        public void SetPrincipleMode(string mode)
        {
            PrincipleMode = mode;
        }

        // talent buffs: the entity's buff list goes onto the owner while the trigger type is on
        public void AddBuff(BuffTriggerType type, bool refresh = false)
        {
            // A new trigger type applies the buffs; a repeated one reapplies them only on refresh,
            // which resets the owner's 10-second timers.
            if (!mBuffTypes.Contains(type))
                mBuffTypes.Add(type);
            else if (!refresh)
                return;
            if (Entity != null && Entity.BuffList != null)
            {
                foreach (string id in Entity.BuffList)
                    mOwner.AddBuff(id);
            }
        }

        public void DelBuff(BuffTriggerType type)
        {
            // Removes every id in the entity's buff list from the owner, but only when this
            // trigger type was active.
            if (mBuffTypes.Remove(type) && Entity != null && Entity.BuffList != null)
            {
                foreach (string id in Entity.BuffList)
                    mOwner.DelBuff(id);
            }
        }
    }
}
