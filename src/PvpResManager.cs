/*
 * Sets up and runs a resource PVP fight between up to four friendly local players and a set of
 * enemy AI players. CreateParticipator spawns the friendly units from the attack roles in
 * GameDataManager at fixed slots and one enemy per entry of AIPlayerPvpResDataDic, enemies
 * starting inactive. PrepareFighting disables the joystick, snapshots self data and shows a ready
 * countdown, and StartFighting activates the enemies and starts the timer. From then on Update
 * checks each tick whether either side is all dead, sends a victory or fail message, and advances
 * the combat clock. Destroy drops the unit references and lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PB;

namespace BeldeVia
{
    public class PvpResManager : Singleton<PvpResManager>
    {
        /// <summary>
        /// True from StartFighting until the tick on which Update finds one side wiped out; Update
        /// does nothing while it is false.
        /// </summary>
        private bool mStarPvp = false;
        private bool mParticipatorIsCreated = false;
        private float mFightingTime = 0;

		private LocalPlayer mSpeedLocalPlayer;
		private LocalPlayer mSnipeLocalPlayer;
		private LocalPlayer mScopeLocalPlayer;
		private LocalPlayer mNearLocalPlayer;

		/// <summary>
		/// Every local player created by CreateFightRole, in the order speed, snipe, scope, near;
		/// the win/lose check and GetSelfRoleInfo read it.
		/// </summary>
		private List<LocalPlayer> mLocalPlayers = new List<LocalPlayer>();

		private AiPlayer mSpeedAiPlayer;
		private AiPlayer mSnipeAiPlayer;
		private AiPlayer mScopeAiPlayer;
		private AiPlayer mNearAiPlayer;

		/// <summary>
		/// AI players in the enumeration order of AIPlayerPvpResDataDic.
		/// </summary>
		private List<AiPlayer> mAIPlayers = new List<AiPlayer>();

		public PVPResourcePlayerInfo EnemyData;

		public PVPResourcePlayerInfo PVPResSelfData;

		public bool IsRevenge;

        public int GetGold = 0;

		public LocalPlayer SpeedLocalPlayer { get { return mSpeedLocalPlayer; } }
		public LocalPlayer SnipeLocalPlayer { get { return mSnipeLocalPlayer; } }
		public LocalPlayer ScopeLocalPlayer { get { return mScopeLocalPlayer; } }
		public LocalPlayer NearLocalPlayer { get { return mNearLocalPlayer; } }

		/// <summary>
		/// The local player whose CurBeControl flag SelectControlLocalPlayer keeps true.
		/// </summary>
		public LocalPlayer CurControlPlayer;

        /// <summary>
        /// Friendly slots lie on x = -30 facing yaw 90 and enemy slots on x = 35 facing -90, so the
        /// sides face each other along x. Speed uses z 25, snipe 20, scope 15, near 30.
        /// </summary>
        public static Vector3 LocalPlayerPos1 = new Vector3(-30, 0, 25);
        public static Vector3 LocalPlayerPos2 = new Vector3(-30, 0, 20);
		public static Vector3 LocalPlayerPos3 = new Vector3(-30, 0, 15);
		public static Vector3 LocalPlayerPos4 = new Vector3(-30, 0, 30);

        /// <summary>
        /// Enemy slots by weapon type: near z 21, scope 19, snipe 23, speed 25.
        /// </summary>
        public static Vector3 AiPlayerPos1 = new Vector3(35, 0, 21);
        public static Vector3 AiPlayerPos2 = new Vector3(35, 0, 19);
		public static Vector3 AiPlayerPos3 = new Vector3(35, 0, 23);
		public static Vector3 AiPlayerPos4 = new Vector3(35, 0, 25);

        public static float LocalPlayerYaw = 90;
        public static float AiPlayerYaw = -90;

        public static float Zoom = 19.3f;
		public static float Pitch = 41.7f;
		public static float Yaw = -137.6f;

		public void Init()
		{
            mStarPvp = false;
            mParticipatorIsCreated = false;
		}

		/// <summary>
		/// CurControlPlayer and the public data fields keep their values here.
		/// </summary>
		public void Destroy()
		{
            mStarPvp = false;
            mParticipatorIsCreated = false;
			mSpeedLocalPlayer = null;
			mSnipeLocalPlayer = null;
			mScopeLocalPlayer = null;
			mNearLocalPlayer = null;

            mLocalPlayers.Clear();

			mSpeedAiPlayer = null;
			mSnipeAiPlayer = null;
			mScopeAiPlayer = null;
			mNearAiPlayer = null;

            mAIPlayers.Clear();
		}

        public bool ParticipatorIsCreated { get { return mParticipatorIsCreated; } }

        /// <summary>
        /// Resets the combat window's time and drop counters and shows the ready window with a 3
        /// second delay.
        /// </summary>
        public void PrepareFighting()
        {
            Singleton<InputManager>.Instance.EnableJoystick = false;
            
            PVPResSelfData = new PVPResourcePlayerInfo(Singleton<PvpResMainManager>.Instance.SelfRankData);

            WndCombat.Instance.InitLevelTime();
            WndCombat.Instance.InitDropNum();

            Window<WndReady>.Instance.SetDelayTime(3.0f);
            Window<WndReady>.Instance.Show();
        }

        /// <summary>
        /// Activates the AI players that CreateFightRole left inactive and restarts the fight
        /// timer.
        /// </summary>
        public void StartFighting()
        {
            mStarPvp = true;

            for (int i = 0; i < mAIPlayers.Count; i++)
            {
                mAIPlayers[i].IsActive = true;
            }

            mFightingTime = 0;
        }

		/// <summary>
		/// Only the local player currently under control gets the victory effects.
		/// </summary>
		public void GameWin()
		{
			foreach (var item in mLocalPlayers)
			{
				if (item.CurBeControl)
				{
					item.VictoryFeatures(true);
					item.OnGameVictory();
				}
			}
		}

        /// <summary>
        /// One entry per local player with its ResID and death flag; the list is empty until
        /// CreateParticipator has run.
        /// </summary>
        public List<res_item_combat_role> GetSelfRoleInfo()
        {
            List<res_item_combat_role> roleInfos = new List<res_item_combat_role>();
            foreach (LocalPlayer item in mLocalPlayers)
            {
                res_item_combat_role roleInfo = new res_item_combat_role();
                roleInfo.role_id = item.ResID;
                roleInfo.is_die = item.IsDead;
                roleInfos.Add(roleInfo);
            }
            return roleInfos;
        }

        public List<res_item_combat_role> GetEnemyRoleInfo()
        {
            List<res_item_combat_role> roleInfos = new List<res_item_combat_role>();
            foreach (AiPlayer item in mAIPlayers)
            {
                res_item_combat_role roleInfo = new res_item_combat_role();
                roleInfo.role_id = item.ResID;
                roleInfo.is_die = item.IsDead;
                roleInfos.Add(roleInfo);
            }
            return roleInfos;
        }

        public void Update(float fTick)
        {
            if (!mStarPvp)
            {
                return;
            }

            // Both start true and each loop clears one as soon as it finds a living unit, so an
            // empty list counts as all dead: with no AI players, bSelfWin stays true and victory
            // is sent on the first tick.
            bool bSelfWin = true;
            bool bSelfLose = true;

            foreach (LocalPlayer item in mLocalPlayers)
            {
                if (!item.IsDead)
                {
                    bSelfLose = false;
                    break;
                }
            }

            foreach (AiPlayer item in mAIPlayers)
            {
                if (!item.IsDead)
                {
                    bSelfWin = false;
                    break;
                }
            }

            mStarPvp = !bSelfWin && !bSelfLose;
            // Victory is checked first, so if both sides are dead on the same tick only
            // CMD_PVPRESVICTORY is sent. Either result sets mStarPvp false, and the timer still
            // advances for this tick before updates stop.
            if (bSelfWin)
            {
                Message msg = new Message("CMD_PVPRESVICTORY");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }
            else if (bSelfLose)
            {
                Message msg = new Message("CMD_PVPRESFAIL");
                Singleton<MsgManager>.Instance.SendMessage(msg);
            }

            // Sums fTick into elapsed fight time, formatted into white minutes and seconds labels.
            mFightingTime += fTick;
            UIHelper.SetUITime(WndCombat.Instance.LabelMinutes, WndCombat.Instance.LabelSeconds, Helper.FormatTime(mFightingTime), "[ffffff]", "[ffffff]");
        }

        public void CreateParticipator()
        {
            // The flag is true only while CreateFightRole runs and is false again when this
            // returns.
            mParticipatorIsCreated = true;

            CreateFightRole();

            mParticipatorIsCreated = false;
        }

		/// <summary>
		/// Null or dead players are ignored and the current selection stays. The old player's flag
		/// is cleared before the new one is set, so reselecting the same player ends with it
		/// flagged and OnSelected called again.
		/// </summary>
		public void SelectControlLocalPlayer(LocalPlayer lp)
		{
			if (lp == null)
			{
				return;
			}

			if (lp.IsDead)
			{
				return;
			}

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
			CurControlPlayer.OnSelected();
		}

		/// <summary>
		/// Spawns each local role set in GameDataManager at its fixed slot with its current weapon,
		/// then every enemy from AIPlayerPvpResDataDic.
		/// </summary>
		private void CreateFightRole()
		{
            if (Singleton<GameDataManager>.Instance.AttackSpeedRole != null)
            {
				mSpeedLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, Singleton<GameDataManager>.Instance.AttackSpeedRole.ResID, LocalPlayerPos1, LocalPlayerYaw, 1, 1, 0, true) as LocalPlayer;
				mLocalPlayers.Add(mSpeedLocalPlayer);

				// Talent buffs are removed through EquipWeapon before SwitchWeapon and added again
				// after BuildEntity builds the current speed weapon; the other three roles repeat
				// this order.
				mSpeedLocalPlayer.EquipWeapon.DelBuff(Deploy.BuffTriggerType.ETT_Talent);
				mSpeedLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurSpeedWeapon.ResID);
				mSpeedLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurSpeedWeapon);
				mSpeedLocalPlayer.EquipWeapon.AddBuff(Deploy.BuffTriggerType.ETT_Talent);

				// Only the speed player starts flagged as controlled; the others start false.
				mSpeedLocalPlayer.CurBeControl = true;
			}

			if (Singleton<GameDataManager>.Instance.AttackSnipeRole != null)
			{
				mSnipeLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, Singleton<GameDataManager>.Instance.AttackSnipeRole.ResID, LocalPlayerPos2, LocalPlayerYaw, 1, 1, 0, true) as LocalPlayer;
				mLocalPlayers.Add(mSnipeLocalPlayer);

				mSnipeLocalPlayer.EquipWeapon.DelBuff(Deploy.BuffTriggerType.ETT_Talent);
				mSnipeLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurSnipeWeapon.ResID);
				mSnipeLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurSnipeWeapon);
				mSnipeLocalPlayer.EquipWeapon.AddBuff(Deploy.BuffTriggerType.ETT_Talent);

				mSnipeLocalPlayer.CurBeControl = false;
			}

			if (Singleton<GameDataManager>.Instance.AttackScopeRole != null)
			{
				mScopeLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, Singleton<GameDataManager>.Instance.AttackScopeRole.ResID, LocalPlayerPos3, LocalPlayerYaw, 1, 1, 0, true) as LocalPlayer;
				mLocalPlayers.Add(mScopeLocalPlayer);

				mScopeLocalPlayer.EquipWeapon.DelBuff(Deploy.BuffTriggerType.ETT_Talent);
				mScopeLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurScopeWeapon.ResID);
				mScopeLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurScopeWeapon);
				mScopeLocalPlayer.EquipWeapon.AddBuff(Deploy.BuffTriggerType.ETT_Talent);

				mScopeLocalPlayer.CurBeControl = false;
			}

			if (Singleton<GameDataManager>.Instance.AttackNearRole != null)
			{
				mNearLocalPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, Singleton<GameDataManager>.Instance.AttackNearRole.ResID, LocalPlayerPos4, LocalPlayerYaw, 1, 1, 0, true) as LocalPlayer;
				mLocalPlayers.Add(mNearLocalPlayer);

				mNearLocalPlayer.EquipWeapon.DelBuff(Deploy.BuffTriggerType.ETT_Talent);
				mNearLocalPlayer.SwitchWeapon(Singleton<GameDataManager>.Instance.CurNearWeapon.ResID);
				mNearLocalPlayer.EquipWeapon.BuildEntity(Singleton<GameDataManager>.Instance.CurNearWeapon);
				mNearLocalPlayer.EquipWeapon.AddBuff(Deploy.BuffTriggerType.ETT_Talent);

				mNearLocalPlayer.CurBeControl = false;
			}

			// With no speed role the field is null, this call returns at once, and no player is
			// selected.
			SelectControlLocalPlayer(mSpeedLocalPlayer);

            // Each key gives the enemy role's ResID and each value the weapon, whose Type picks
            // the slot and field. Types outside the four cases create nothing; a second entry of
            // the same type replaces the field, but both units stay in mAIPlayers.
            foreach (var item in Singleton<GameDataManager>.Instance.AIPlayerPvpResDataDic)
            {
                switch (item.Value.Type)
				{
					case Deploy.WeaponType.EWT_Near:
						{
							mNearAiPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_AiPlayer, ECampType.EFT_Enemy, item.Key.ResID, AiPlayerPos1, AiPlayerYaw, 1, 1, 0, true) as AiPlayer;
                            mNearAiPlayer.SwitchWeapon(item.Value.ResID);
                            mNearAiPlayer.EquipWeapon.BuildEntity(item.Value);
							// Enemies stay inactive until StartFighting.
							mNearAiPlayer.IsActive = false;
							mAIPlayers.Add(mNearAiPlayer);
						}
						break;
					case Deploy.WeaponType.EWT_Scope:
						{
							mScopeAiPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_AiPlayer, ECampType.EFT_Enemy, item.Key.ResID, AiPlayerPos2, AiPlayerYaw, 1, 1, 0, true) as AiPlayer;
                            mScopeAiPlayer.SwitchWeapon(item.Value.ResID);
                            mScopeAiPlayer.EquipWeapon.BuildEntity(item.Value);
							mScopeAiPlayer.IsActive = false;
							mAIPlayers.Add(mScopeAiPlayer);
						}
						break;
					case Deploy.WeaponType.EWT_Snipe:
						{
							mSnipeAiPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_AiPlayer, ECampType.EFT_Enemy, item.Key.ResID, AiPlayerPos3, AiPlayerYaw, 1, 1, 0, true) as AiPlayer;
                            mSnipeAiPlayer.SwitchWeapon(item.Value.ResID);
                            mSnipeAiPlayer.EquipWeapon.BuildEntity(item.Value);
							mSnipeAiPlayer.IsActive = false;
							mAIPlayers.Add(mSnipeAiPlayer);
						}
						break;
					case Deploy.WeaponType.EWT_Speed:
						{
							mSpeedAiPlayer = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_AiPlayer, ECampType.EFT_Enemy, item.Key.ResID, AiPlayerPos4, AiPlayerYaw, 1, 1, 0, true) as AiPlayer;
                            mSpeedAiPlayer.SwitchWeapon(item.Value.ResID);
                            mSpeedAiPlayer.EquipWeapon.BuildEntity(item.Value);
							mSpeedAiPlayer.IsActive = false;
							mAIPlayers.Add(mSpeedAiPlayer);
						}
						break;
				}
            }
        }
    }
}
