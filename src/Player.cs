/*
 * A playable unit built from a resource id and a role data entity. The constructor reads the
 * player property and model name; Init then sets the action group, hit points from the entity and
 * an equipped weapon before going idle. Attacks and damage go through CurWeapon, and Update ticks
 * the action status and both weapons each frame.
 */
using UnityEngine;

namespace BeldeVia
{
    // a role unit: role entity for hit points, a weapon to shoot with
    public class Player : Unit
    {
        protected PlayerProperty mProperty;
        protected RoleDataEntity mEntity;

        public Player(string resID, RoleDataEntity entity)
        {
            ResID = resID;
            mEntity = entity;
            mProperty = Singleton<PropertyManager>.Instance.GetPlayerProperty(resID);
            // With no property or an empty Prefab, the model name falls back to resID.
            ModelName = mProperty != null && !string.IsNullOrEmpty(mProperty.Prefab) ? mProperty.Prefab : resID;
        }

        public PlayerProperty Property { get { return mProperty; } }
        public RoleDataEntity Entity { get { return mEntity; } }
        public override EUnitType UnitType { get { return EUnitType.EUT_Player; } }
        /// <summary>
        /// A picked-up weapon is used while it has ammo; once it runs dry, or if there is none, the
        /// equipped weapon takes over, which may itself be null.
        /// </summary>
        public Weapon CurWeapon { get { return mPickupWeapon != null && mPickupWeapon.HasAmmo ? mPickupWeapon : mEquipWeapon; } }
        protected override float AttackValue { get { return CurWeapon != null ? CurWeapon.Damage : 0f; } }
        protected override float MoveSpeed { get { return 6f; } }

        public override void Init(string name, Vector3 pos, float yaw, bool usepool, ECampType campType, string debugName, bool summon)
        {
            base.Init(name, pos, yaw, usepool, campType, debugName, summon);
            if (mProperty != null)
                ActionStatus.ActionGroup = mProperty.ActionGroup;
            // Runs after base.Init and before the weapon is made, so the unit starts every Init at
            // full health.
            ResetHP();
            WeaponDataEntity weapon = DefaultWeapon();
            if (weapon != null)
                mEquipWeapon = new Weapon(this, weapon, 0, 0);
            ActionStatus.ChangeAction(ActionCommon.Idle);
        }

        public override EPlayerSex GetUnitSex()
        {
            return mProperty != null ? mProperty.PlayerSex : EPlayerSex.EPS_Man;
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            ActionStatus.Update(fTick);
            // Both weapons tick every frame, not only the one CurWeapon picks.
            if (mEquipWeapon != null)
                mEquipWeapon.Update(fTick);
            if (mPickupWeapon != null)
                mPickupWeapon.Update(fTick);
        }

        protected void ResetHP()
        {
            // MaxHp is raised to at least 1: an entity with 0 gives 1 HP, and no entity gives 100.
            Attrib.MaxHP = mEntity != null ? Mathf.Max(1f, mEntity.MaxHp) : 100f;
            Attrib.CurHP = Attrib.MaxHP;
        }

        /// <summary>
        /// Subclasses can override this to equip something other than the game data's current
        /// weapon; Init calls it once.
        /// </summary>
        protected virtual WeaponDataEntity DefaultWeapon()
        {
            return Singleton<GameDataManager>.Instance.CurWeapon;
        }

        protected override bool Attack(Unit target)
        {
            Weapon w = CurWeapon;
            return w != null && w.Fire(target);
        }

        // the fight of a unit nobody steers: shoot the nearest enemy, walk into range, reload when empty
        protected void AutoFight(float fTick)
        {
            Weapon w = CurWeapon;
            if (w == null)
                return;
            // A reload starts only when the magazine is empty and none is already running, so
            // calling this every frame does not restart it.
            if (w.CurBullets <= 0 && !w.IsReloading)
                w.StartReload(1.5f);
            // Range and fire interval come from whichever weapon CurWeapon picks, so they change
            // when a picked-up weapon runs dry.
            Fight(fTick, 200f, w.Range, w.Interval, MoveSpeed);
        }
    }
}
