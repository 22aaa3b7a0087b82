/*
 * Manages a squad of up to four friendly local-player roles (speed, snipe, scope and near) during
 * a fight. CreateFightRole spawns each configured role, fills the shared role list and the four
 * role slots, and puts the first role under control. Update runs each tick: it moves control to a
 * living role when the controlled one dies, and starts the death flow with the revive window once
 * every role is dead. ReliveAll brings the dead roles back. SelectNextLocalPlayer and
 * SelectControlLocalPlayer change which role the player steers, and AddHP and AddButtet apply to
 * the living roles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BeldeVia.Deploy;
namespace BeldeVia
{
    public class MultiRoleManager : Singleton<MultiRoleManager>
    {
        /// <summary>
        /// Yaw given to every role that CreateFightRole spawns.
        /// </summary>
        public static float LocalPlayerYaw = 90;
        public static float AiPlayerYaw = -90;
        public static float Zoom = 19.3f;
        public static float Pitch = 41.7f;
        public static float Yaw = -137.6f;
        private bool mStartFight;
        private bool mParticipatorIsCreated;
        private float mFightingTime;
        /// <summary>
        /// Roles in creation order (speed, snipe, scope, near, each only if configured); this order
        /// decides who takes over in Update, the cycle in SelectNextLocalPlayer and which role
        /// CreateFightRole returns.
        /// </summary>
        private List<LocalPlayer> mLocalPlayers = new List<LocalPlayer>();
        private LocalPlayer mSpeedLocalPlayer;
        private LocalPlayer mSnipeLocalPlayer;
        private LocalPlayer mScopeLocalPlayer;
        private LocalPlayer mNearLocalPlayer;
        public LocalPlayer SpeedLocalPlayer { get { return mSpeedLocalPlayer; } }
        public LocalPlayer SnipeLocalPlayer { get { return mSnipeLocalPlayer; } }
        public LocalPlayer ScopeLocalPlayer { get { return mScopeLocalPlayer; } }
        public LocalPlayer NearLocalPlayer { get { return mNearLocalPlayer; } }
        //当前控制角色
        public LocalPlayer CurControlPlayer;

        /// <summary>
        /// Clears the fight flags, the four role slots and the role list so that CreateFightRole
        /// starts from empty; Destroy performs the same resets.
        /// </summary>
        public void Init()
        {
            mStartFight = false;
            mParticipatorIsCreated = false;
            mSpeedLocalPlayer = null;
            mSnipeLocalPlayer = null;
            mScopeLocalPlayer = null;
            mNearLocalPlayer = null;
            mLocalPlayers.Clear();
        }
        public void Destroy()
        {
            mStartFight = false;
            mParticipatorIsCreated = false;
            mSpeedLocalPlayer = null;
            mSnipeLocalPlayer = null;
            mScopeLocalPlayer = null;
            mNearLocalPlayer = null;
            mLocalPlayers.Clear();
        }
        public bool ParticipatorIsCreated
        {
            get { return mParticipatorIsCreated; }
        }
        /// <summary>
        /// Checks the roles' death state each tick; CurControlPlayer must already be set, which
        /// CreateFightRole does through SelectControlLocalPlayer.
        /// </summary>
        public bool Update(float fTick)
        { 
            //检测是否死亡
            bool allPlayerIsDead = true;
            // Read before the loop so that control changes hands only when the controlled role has
            // died; the loop stops at the first living role in list order, which then gets
            // control.
            var preControlPlayerIsDead = CurControlPlayer.IsDead;
            foreach (var device in mLocalPlayers)
            {
                if (!device.IsDead)
                {
                    if (preControlPlayerIsDead)
                    {
                        SelectControlLocalPlayer(device);
                    }
                    allPlayerIsDead = false; 
                    break; 
                }
            }
            // Runs on every tick while all roles stay dead, so the revive window is shown again
            // each tick; Exist decides between showing an existing window and opening a new one,
            // and nothing opens once the level result is Lose.
            if (allPlayerIsDead)
            {
                //进入死亡流程
                Singleton<InputManager>.Instance.EnableJoystick = false;
                //隐藏主ui
                WndCombat.Instance.Hide();
                //打开复活窗口
                if (!Singleton<LevelManager>.Instance.CurGameResult.CurGameResult.Equals(EGameResultType.EGRT_Lose))
                {
                    if(Window<WndRevive>.Exist)
                        Window<WndRevive>.Instance.Show();
                    else
                        Window<WndRevive>.Instance.Open(true);
                }
            }
            // Returns false on every path.
            return false;
        }
        /// <summary>
        /// For each dead role: clears the dead flag, turns collision back on, plays the relive
        /// action and sets HP to its MaxHP attribute; joystick input and the combat window come
        /// back with the first revived role.
        /// </summary>
        public void ReliveAll()
        {
            foreach (var device in mLocalPlayers)
            {
                if (device.IsDead)
                {
                    device.IsDead = false;
                    device.EnableCollision = true;
                    Window<WndRevive>.Instance.Hide();

                    device.ActionStatus.ChangeAction("LSXDRelive", 0);
                    device.Attrib.CurHP = device.GetAttribute(Unit.EAttributeType.EAT_MaxHP);

                    Singleton<InputManager>.Instance.EnableJoystick = true;
                    WndCombat.Instance.Show();
                    // Only the role still flagged as controlled is re-selected, so its selection
                    // handling runs again after the revival.
                    if (device.CurBeControl)
                    {
                        device.OnSelected();
                    }
                }
            }
        }   
        /// <summary>
        /// Walks forward from the controlled role with wrap-around and picks the first living role;
        /// with 4 roles and control at index 3 the search tries 0, 1 and 2, and if all of them are
        /// dead control stays unchanged.
        /// </summary>
        public void SelectNextLocalPlayer()
        {
            var index = mLocalPlayers.IndexOf(CurControlPlayer);
            var next = index == mLocalPlayers.Count - 1 ? 0 : index + 1;
            while (next != index)
            {
                if (!mLocalPlayers[next].IsDead)
                {
                    SelectControlLocalPlayer(mLocalPlayers[next]);
                    break;
                }
                next++;
                if (next == mLocalPlayers.Count) next = 0;
            }
        }
        /// <summary>
        /// Ignores null and dead roles; otherwise it moves the control flag from the old role to
        /// the new one, tells the combat window if it exists and calls OnSelected on the new role.
        /// </summary>
        public void SelectControlLocalPlayer(LocalPlayer lp)
        {
            if (lp == null) return;
            if (lp.IsDead) return;
            if (CurControlPlayer == null)
            {
                CurControlPlayer = lp;
            }
            else
            {
                CurControlPlayer.CurBeControl = false;
                CurControlPlayer = lp;
            }
            CurControlPlayer.CurBeControl = true;
            if (WndCombat.Exist)
            {
                WndCombat.Instance.OnSelectRole(lp);
            }
            CurControlPlayer.OnSelected();
        }
        /// <summary>
        /// Adds buff "476" to each living role; dead roles are skipped.
        /// </summary>
        public void AddHP()
        {
            foreach (var device in mLocalPlayers)
            {
                if (!device.IsDead)
                {
                    device.AddBuff("476");  
                }             
            }
        }
        /// <summary>
        /// Calls AddBullet in percent mode with 100 on each living role; dead roles are skipped.
        /// </summary>
        public void AddButtet()
        {
            foreach (var device in mLocalPlayers)
            {
                if (!device.IsDead)
                {
                    device.AddBullet(BulletBagType.EBA_Percent, 100);
                }
            }
        }
        /// <summary>
        /// Spawns each role that GameDataManager has configured, 10 units from pos (speed +z, snipe
        /// −z, scope −x, near +x), and binds it to its slot in the combat window; at least one role
        /// must be configured, because element 0 is read at the end.
        /// </summary>
        public Unit CreateFightRole(Vector3 pos)
        {
            if (Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole != null)
            {
                mSpeedLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(
                     Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                     Singleton<GameDataManager>.Instance.LSXDAttackSpeedRole.ResID, pos + new Vector3(0, 0, 10),
                     LocalPlayerYaw) as LocalPlayer;
                mLocalPlayers.Add(mSpeedLocalPlayer);
                // For each role the talent buff is dropped from the equipped weapon, the weapon is
                // switched to the one chosen in GameDataManager and its entity is built, and then
                // the talent buff is added back.
                mSpeedLocalPlayer.EquipWeapon.DelBuff(BuffTriggerType.ETT_Talent);
                mSpeedLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurSpeedWeapon.ResID);
                mSpeedLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurSpeedWeapon);
                mSpeedLocalPlayer.EquipWeapon.AddBuff(BuffTriggerType.ETT_Talent, true);
                // The speed role is the only one flagged as controlled here; the snipe, scope and
                // near roles get false.
                mSpeedLocalPlayer.CurBeControl = true;
                WndCombat.Instance.BindLocalPlayerToCombatRole(ERoleType.Speed, mSpeedLocalPlayer);
            }
            if (Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole != null)
            {
                mSnipeLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(
                 Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                 Singleton<GameDataManager>.Instance.LSXDAttackSnipeRole.ResID, pos + new Vector3(0, 0, -10),
                 LocalPlayerYaw) as LocalPlayer;
                mLocalPlayers.Add(mSnipeLocalPlayer);
                mSnipeLocalPlayer.EquipWeapon.DelBuff(BuffTriggerType.ETT_Talent);
                mSnipeLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurSnipeWeapon.ResID);
                mSnipeLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurSnipeWeapon);
                mSnipeLocalPlayer.EquipWeapon.AddBuff(BuffTriggerType.ETT_Talent, true);
                mSnipeLocalPlayer.CurBeControl = false;
                WndCombat.Instance.BindLocalPlayerToCombatRole(ERoleType.Snipe, mSnipeLocalPlayer);
            }
            if (Singleton<GameDataManager>.Instance.LSXDAttackScopeRole != null)
            {
                mScopeLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(
             Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
             Singleton<GameDataManager>.Instance.LSXDAttackScopeRole.ResID, pos + new Vector3(-10, 0, 0),
             LocalPlayerYaw) as LocalPlayer;
                mLocalPlayers.Add(mScopeLocalPlayer);                
                mScopeLocalPlayer.EquipWeapon.DelBuff(BuffTriggerType.ETT_Talent);
                mScopeLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurScopeWeapon.ResID);
                mScopeLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurScopeWeapon);
                mScopeLocalPlayer.EquipWeapon.AddBuff(BuffTriggerType.ETT_Talent, true);
                mScopeLocalPlayer.CurBeControl = false;
                WndCombat.Instance.BindLocalPlayerToCombatRole(ERoleType.Scope, mScopeLocalPlayer);
            }
            if (Singleton<GameDataManager>.Instance.LSXDAttackNearRole != null)
            {
                mNearLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(
         Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
         Singleton<GameDataManager>.Instance.LSXDAttackNearRole.ResID, pos + new Vector3(10, 0, 0),
         LocalPlayerYaw) as LocalPlayer;
                mLocalPlayers.Add(mNearLocalPlayer);
                mNearLocalPlayer.EquipWeapon.DelBuff(BuffTriggerType.ETT_Talent);
                mNearLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurNearWeapon.ResID);
                mNearLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurNearWeapon);
                mNearLocalPlayer.EquipWeapon.AddBuff(BuffTriggerType.ETT_Talent, true);
                mNearLocalPlayer.CurBeControl = false;
                WndCombat.Instance.BindLocalPlayerToCombatRole(ERoleType.Near, mNearLocalPlayer);
            }
            // The first created role gets control and is returned, for example snipe when no speed
            // role is configured.
            SelectControlLocalPlayer(mLocalPlayers[0]);
            return mLocalPlayers[0];
        }
    }
}
