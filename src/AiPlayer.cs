/*
 * Takes its level and skill from the stored PvP role when the resource ID matches, and its default
 * weapon from the first PvP weapon that exists. It fights on its own each update while alive and
 * IsActive. As a resource-base defender it holds gold by level, doubled for 24 hours after Boost,
 * shown by a dropped-gold marker above its head until GetGold collects it. An enemy AI's death
 * sends the PvP victory message or adds its gold to the resource battle.
 */
using System;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    // a computer-driven role: the arena opponent, resource-battle teams and the base's defenders
    public class AiPlayer : Player
    {
        /// <summary>
        /// Gold held for each defender level. HeldGold multiplies it by the level, counting level 0
        /// as 1.
        /// </summary>
        private const int kGoldPerLevel = 500;
        private float mProgress;
        private UEffect mBoostEffect;

        public AiPlayer(string resID, uint lv) : base(resID, FindRole(resID, lv))
        {
            // AI roles start active. Clearing IsActive stops AutoFight, but the base update still
            // runs.
            IsActive = true;
        }

        public bool IsActive { get; set; }
        public GameObject Gold { get; private set; }
        public float Progress { get { return mProgress; } }
        public override EUnitType UnitType { get { return EUnitType.EUT_AiPlayer; } }

        public bool IsInBoost
        {
            get
            {
                DateTime t;
                // A boost lasts 24 hours from its stored time, and a role with no entry is not
                // boosted. For example, a boost at 10:00 ends exactly at 10:00 the next day,
                // because the comparison is strict.
                return Singleton<GameDataManager>.Instance.BoostTimes.TryGetValue(ResID, out t) && t.AddHours(24) > GameTimeManager.Instance.Now;
            }
        }

        private static RoleDataEntity FindRole(string resID, uint lv)
        {
            NetworkRoleData pvp = Singleton<GameDataManager>.Instance.PvpRole;
            // The stored PvP opponent replaces the requested level with its own level, raised to
            // at least 1, and brings its skill level. Any other ID uses lv as given.
            if (pvp.ID == resID)
                return new RoleDataEntity(resID, Math.Max(1u, pvp.RoleLevel), pvp.SkillLevel);
            return new RoleDataEntity(resID, lv);
        }

        protected override WeaponDataEntity DefaultWeapon()
        {
            GameDataManager g = Singleton<GameDataManager>.Instance;
            // The order sets the priority: speed, scope, snipe, then near weapon. If none exists,
            // the player's current weapon is used.
            foreach (NetworkWeaponData w in new NetworkWeaponData[] { g.PvpSpeedWeapon, g.PvpScopeWeapon, g.PvpSnipeWeapon, g.PvpNearWeapon })
            {
                if (w.Exist)
                    return new WeaponDataEntity(w.ID, w.AttackLevel, w.MagazineLevel, w.ShootDistLevel, w.BuffLevel);
            }
            return g.CurWeapon;
        }

        public void BuildUnitDataEntity(RoleDataEntity entity)
        {
            // The entity is swapped first and HP is reset afterwards, so the reset works from the
            // new entity.
            mEntity = entity;
            ResetHP();
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            if (!IsDead && IsActive)
                AutoFight(fTick);
        }

        protected override void OnDead(Unit killer)
        {
            base.OnDead(killer);
            // Only enemy-camp AIs report a death. In the resource state they add HeldGold without
            // the boost doubling, so a level 3 defender adds 1500.
            if (Camp == ECampType.EFT_Enemy && Singleton<GameStateManager>.Instance.CurStateType == EGameStateType.EGST_PvpState)
                Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_PVPVICTORY"));
            // a beaten defender of a resource base yields the gold it holds
            if (Camp == ECampType.EFT_Enemy && Singleton<GameStateManager>.Instance.CurStateType == EGameStateType.EGST_PvpResState)
                Singleton<PvpResManager>.Instance.GetGold += (int)HeldGold;
        }

        // the resource-base defenders: gold collected every few hours, doubled while boosted
        public void Boost()
        {
            // The boost start is kept in memory and also written to PlayerPrefs as text under
            // BoostTime_ followed by the ResID.
            Singleton<GameDataManager>.Instance.BoostTimes[ResID] = GameTimeManager.Instance.Now;
            PlayerPrefs.SetString("BoostTime_" + ResID, GameTimeManager.Instance.Now.ToString());
            // Refreshes the boost effect so it shows at once if the model exists.
            UpdateBoostEffect();
        }

        // the gold a defender holds: kGoldPerLevel for each level
        private uint HeldGold { get { return (uint)kGoldPerLevel * (mEntity != null ? Math.Max(1u, mEntity.CurrentLevel) : 1u); } }

        public void GetGold()
        {
            // A level 3 defender pays 3 × 500 = 1500, or 3000 while boosted.
            uint gold = HeldGold * (IsInBoost ? 2u : 1u);
            Singleton<GameDataManager>.Instance.AddGold(gold);
            Singleton<AudioManager>.Instance.Play("Audio_GainCoin", 3);
            if (Gold != null)
            {
                // The marker goes back to the DropGold pool and the reference is cleared, so
                // ShowDropGoldOnHead can spawn a new one.
                Singleton<ObjectPoolManager>.Instance.GetPool("DropGold").Unspawn(Gold);
                Gold = null;
            }
            SetProgress(0f);
        }

        public void SetProgress(float progress)
        {
            // Progress is kept between 0 and 1. For example, 1.3 becomes 1 and -0.2 becomes 0.
            mProgress = Mathf.Clamp01(progress);
        }

        public void ShowDropGoldOnHead(DropMsg drop)
        {
            // Only one marker exists at a time, and only once the unit has a scene object.
            if (Gold != null || UObject == null)
                return;
            Gold = Singleton<ObjectPoolManager>.Instance.GetPool("DropGold").Spawn(true);
            // The marker is placed 3 units above the unit.
            Gold.transform.position = Position + Vector3.up * 3f;
        }

        public void UpdateBoostEffect()
        {
            bool on = IsInBoost;
            // Adds the looping effect once when the boost is on and the model exists. Putting it
            // in EffectList keeps it with the unit's other effects.
            if (on && mBoostEffect == null && UObject != null)
            {
                mBoostEffect = Singleton<UEffectManager>.Instance.PlayEffect("Effect_Boost", UObject.gameObject, true);
                EffectList.Add(mBoostEffect);
            }
            else if (!on && mBoostEffect != null)
            {
                // When the boost has lapsed, the effect goes through EffectHitHandler and the
                // reference is cleared, so a later boost can start a new one.
                EffectHitHandler(mBoostEffect);
                mBoostEffect = null;
            }
        }
    }
}
