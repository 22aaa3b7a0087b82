/*
 * The player-steered role. The constructor reuses a role entity the game data already holds when
 * the resource ID matches. Init hooks input commands on the message bus, and Destroy removes the
 * same hooks. OnMessage turns commands into hold and tap flags, which Update turns into Fight
 * calls each frame. Props, dodges and weapon switches take effect at once.
 */
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Data;

namespace BeldeVia
{
    // the player's role: shoots while the fire button is held or after a tap; a role nobody steers fights by itself
    public class LocalPlayer : Player
    {
        /// <summary>
        /// Init registers and Destroy unregisters this same list with the same handler, so the two
        /// stay in step.
        /// </summary>
        private static readonly string[] sCommands = { "CMD_ATTACK", "CMD_SIMPLETAPATTACK", "CMD_DODGE", "CMD_SWITCHWEAPON", "CMD_QUICKSWITCHDEFAULTWEAPON", "CMD_USEPROP" };
        /// <summary>
        /// True between AttackDown and AttackUp. It is cleared on selection, victory, game victory
        /// and death, so firing does not resume by itself.
        /// </summary>
        private bool mFireHeld;
        /// <summary>
        /// Seconds of firing left after a single tap. A tap sets it to 0.5, and the first
        /// successful Attack zeroes it.
        /// </summary>
        private float mTapTime;

        public LocalPlayer(string resID, uint lv) : base(resID, FindRole(resID, lv))
        {
            // A new player starts under direct control.
            CurBeControl = true;
        }

        public bool CurBeControl { get; set; }
        public StrategicPropDataEntity PropEntity { get; private set; }
        public GameObject SkillStraightEffect { get; private set; }
        public override EUnitType UnitType { get { return EUnitType.EUT_LocalPlayer; } }

        /// <summary>
        /// Checks the role entities the game data already holds, in this order, skipping nulls, and
        /// returns the first with the same resource ID so the player shares that entity. Otherwise
        /// it builds a new entity at level lv.
        /// </summary>
        private static RoleDataEntity FindRole(string resID, uint lv)
        {
            GameDataManager g = Singleton<GameDataManager>.Instance;
            RoleDataEntity[] known = { g.TempRole, g.CurRole, g.TeachRole, g.LSXDAttackSpeedRole, g.LSXDAttackSnipeRole, g.LSXDAttackScopeRole,
                g.LSXDAttackNearRole, g.AttackSpeedRole, g.AttackSnipeRole, g.AttackScopeRole, g.AttackNearRole };
            foreach (RoleDataEntity r in known)
            {
                if (r != null && r.ResID == resID)
                    return r;
            }
            return new RoleDataEntity(resID, lv);
        }

        public override void Init(string name, Vector3 pos, float yaw, bool usepool, ECampType campType, string debugName, bool summon)
        {
            base.Init(name, pos, yaw, usepool, campType, debugName, summon);
            // A startup strategic prop in the property data gives the player a prop entity;
            // otherwise PropEntity stays null.
            if (mProperty != null && !string.IsNullOrEmpty(mProperty.StartupStrategicProp))
                PropEntity = new StrategicPropDataEntity(mProperty.StartupStrategicProp);
            // An existing SkillStraightEffect child of the model is reused; otherwise one is
            // created. Either way it is parented under the model and hidden.
            Transform aim = UObject.Find("SkillStraightEffect");
            SkillStraightEffect = aim != null ? aim.gameObject : new GameObject("SkillStraightEffect");
            SkillStraightEffect.transform.parent = UObject;
            SkillStraightEffect.SetActive(false);
            foreach (string cmd in sCommands)
                Singleton<MsgManager>.Instance.Register(cmd, OnMessage);
        }

        public override void Destroy()
        {
            // Handlers are removed before base teardown, so no command reaches a destroyed player.
            foreach (string cmd in sCommands)
                Singleton<MsgManager>.Instance.Unregister(cmd, OnMessage);
            base.Destroy();
        }

        /// <summary>
        /// Picks the starting weapon by priority: a temporary weapon, then the first teaching
        /// weapon in a teaching level, then the trial weapon when the level ID is 1000, and finally
        /// the current weapon.
        /// </summary>
        protected override WeaponDataEntity DefaultWeapon()
        {
            GameDataManager g = Singleton<GameDataManager>.Instance;
            if (g.TempWeapon != null)
                return g.TempWeapon;
            if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach && g.TeachWeapon.Count > 0)
                return g.TeachWeapon[0];
            if (Global.LevelID == 1000 && !string.IsNullOrEmpty(Global.TryPlayWeaponID))
                return new WeaponDataEntity(Global.TryPlayWeaponID);
            return g.CurWeapon;
        }

        public override void Update(float fTick)
        {
            // The base update always runs; a dead player or one without a weapon does nothing
            // more.
            base.Update(fTick);
            Weapon w = CurWeapon;
            if (IsDead || w == null)
                return;
            if (!CurBeControl)
            {
                // The return happens even with the joystick off, so an unsteered player neither
                // reloads nor fires here.
                if (Singleton<InputManager>.Instance.EnableJoystick)
                    AutoFight(fTick);
                return;
            }
            // An empty magazine starts a reload once; the IsReloading check keeps it from
            // restarting every frame.
            if (w.CurBullets <= 0 && !w.IsReloading)
                BeginReload(w);
            // While a reload runs, the reload window is updated from here each frame.
            if (w.IsReloading && Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Update(fTick);
            if (mTapTime > 0f)
                mTapTime -= fTick;
            // Fire is held or a tap is still active. Fight gets the weapon range for both
            // distances and the weapon interval, plus zero where Monster passes its move speed.
            // When not firing, the attack cooldown is counted down here instead.
            if (mFireHeld || mTapTime > 0f)
                Fight(fTick, w.Range, w.Range, w.Interval, 0f);
            else if (mAttackCD > 0f)
                mAttackCD -= fTick;
        }

        protected override bool Attack(Unit target)
        {
            // A tap ends only when an attack goes through; a failed attack leaves the tap timer
            // running.
            if (!base.Attack(target))
                return false;
            mTapTime = 0f;
            return true;
        }

        /// <summary>
        /// With the combat window open, the reload window is opened and given a total time of 1500.
        /// Without that window the weapon reloads at once.
        /// </summary>
        private void BeginReload(Weapon w)
        {
            w.StartReload(0f);
            if (WndCombat.Exist)
            {
                Window<WndWeaponReload>.Instance.Open();
                Window<WndWeaponReload>.Instance.SetTotalTime(1500f);
            }
            else
                w.Reload();
        }

        private void OnMessage(Message msg)
        {
            // Commands are ignored while this role is not steered or is dead.
            if (!CurBeControl || IsDead)
                return;
            switch (msg.Name)
            {
                case "CMD_ATTACK":
                    // The MessageContent argument selects the attack action; any other value does
                    // nothing.
                    switch (msg.GetArg("MessageContent") as string)
                    {
                        // AddBullets reloads at once without the reload window.
                        case "AddBullets": CurWeapon.Reload(); break;
                        case "Reload":
                            // A manual reload starts only if none is running and the magazine is
                            // not full.
                            if (!CurWeapon.IsReloading && CurWeapon.CurBullets < CurWeapon.Magazine)
                                BeginReload(CurWeapon);
                            break;
                        case "AttackDown": mFireHeld = true; break;
                        case "AttackUp": mFireHeld = false; break;
                    }
                    break;
                case "CMD_SIMPLETAPATTACK":
                    // A tap grants half a second of firing.
                    mTapTime = 0.5f;
                    break;
                case "CMD_DODGE":
                    // Dodge moves by four times the backward direction of the model, or along
                    // negative Z when there is no model.
                    Move((UObject != null ? -UObject.forward : new Vector3(0f, 0f, -1f)) * 4f);
                    break;
                case "CMD_SWITCHWEAPON":
                    // A missing or empty ID leaves the weapon unchanged.
                    if (string.IsNullOrEmpty(msg.GetArg("ID") as string))
                        break;
                    SwitchWeapon(msg.GetArg("ID") as string, ESwitchWeaponType.ESWT_Pickup);
                    // The picked-up weapon starts with a full magazine and a reserve of zero.
                    mPickupWeapon.SetCurBullets(mPickupWeapon.Magazine, 0);
                    break;
                case "CMD_USEPROP":
                    // The Index argument must be a boxed int, or this cast throws.
                    UseProp((int)msg.GetArg("Index"));
                    break;
                case "CMD_QUICKSWITCHDEFAULTWEAPON":
                    // Unbinds the picked-up weapon, if any, and drops the reference to it.
                    if (mPickupWeapon != null)
                        mPickupWeapon.UnBind();
                    mPickupWeapon = null;
                    break;
            }
        }

        // battle props: med-kit heals, ammo box refills, bomb hits every enemy (the equipment copy's team shares them)
        private void UseProp(int index)
        {
            // Nothing happens unless the game data can spend a prop at that index.
            if (!Singleton<GameDataManager>.Instance.CostProp(index))
                return;
            bool team = Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_LSXD;
            switch (index)
            {
                case 0:
                    if (team)
                        Singleton<MultiRoleManager>.Instance.AddHP();
                    // The player's own HP is restored to max whether or not the team also heals.
                    Attrib.CurHP = Attrib.MaxHP;
                    break;
                case 1:
                    // In LSXD, ammo goes only through the team manager. Elsewhere, both weapons
                    // get a full magazine's worth.
                    if (team)
                        Singleton<MultiRoleManager>.Instance.AddButtet();
                    else
                        AddBullet(BulletBagType.EBA_Percent, 100);
                    break;
                case 2:
                    // A copy of the unit list is iterated, so changes to the list during BeHurt
                    // cannot break the loop.
                    foreach (Unit u in new List<Unit>(Singleton<UnitManager>.Instance.UnitList))
                    {
                        if (u.IsHostileTo(Camp))
                            u.BeHurt(this, Mathf.CeilToInt(u.Attrib.MaxHP * 0.5f));
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds ammo to the equipped and picked-up weapons, skipping nulls. Percent mode adds
        /// Magazine*value/100 with integer division, so a magazine of 30 at 50 adds 15. The
        /// magazine is capped at Magazine. The reserve grows by the same amount unless it is
        /// negative, in which case it stays -1.
        /// </summary>
        public void AddBullet(BulletBagType type, int value)
        {
            foreach (Weapon w in new Weapon[] { mEquipWeapon, mPickupWeapon })
            {
                if (w == null)
                    continue;
                int add = type == BulletBagType.EBA_Percent ? w.Magazine * value / 100 : value;
                w.SetCurBullets(Mathf.Min(w.Magazine, w.CurBullets + add), w.CurTotalBullets < 0 ? -1 : w.CurTotalBullets + add);
            }
        }

        /// <summary>
        /// When this role becomes selected, held fire is dropped and the combat window shows this
        /// weapon's bullets.
        /// </summary>
        public void OnSelected()
        {
            mFireHeld = false;
            if (WndCombat.Exist)
                WndCombat.Instance.SetBullets(CurWeapon);
        }

        public void VictoryFeatures(bool victory)
        {
            mFireHeld = false;
            // Win or lose, the player becomes invulnerable and switches to the Victory or Idle
            // action.
            ActionStatus.IsGod = true;
            ActionStatus.ChangeAction(victory ? "Victory" : ActionCommon.Idle);
        }

        public void OnGameVictory()
        {
            mFireHeld = false;
            // Closes the reload window if it is open when the game is won.
            if (Window<WndWeaponReload>.Exist)
                Window<WndWeaponReload>.Instance.Close();
        }

        protected override void OnDead(Unit killer)
        {
            // Each death adds one to DeadTimes; in the PvP state it also sends CMD_PVPFAIL.
            base.OnDead(killer);
            mFireHeld = false;
            Singleton<GameDataManager>.Instance.DeadTimes++;
            if (Singleton<GameStateManager>.Instance.CurStateType == EGameStateType.EGST_PvpState)
                Singleton<MsgManager>.Instance.SendMessage(new Message("CMD_PVPFAIL"));
        }
    }
}
