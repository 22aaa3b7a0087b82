/*
 * Runs a trial level. Enter subscribes to death, settlement and return-to-city messages and loads
 * the level whose ID is in Data.Global.LevelID. OnSceneLoadFinished opens the combat, ready,
 * dialogue and victory windows plus a hidden equipment window, then sets up drops, camera and
 * spawners. A death respawns the local player after a delay, keeping gold, diamonds and position,
 * with brief invulnerability. Settlement posts a return-to-city message later, which this state
 * handles itself. Exit unregisters, closes the windows, turns the joystick off and clears the
 * trial role and weapon IDs.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class TryPlayState : GameState
    {
        /// <summary>
        /// Timer delays for the respawn, for the invulnerability after it, and for the wait between
        /// settlement and the return to the city.
        /// </summary>
        private const float kDEAD_WAITING_TIME = 2.5f;
        private const float kREVIVE_WAITING_TIME = 4.167f;
        private const float kSETTLEACCOUNT = 2f;
        /// <summary>
        /// 状态类型
        /// </summary>
        public EGameStateType StateType
        {
            get
            {
                return EGameStateType.EGST_Teach;
            }
        }

        public void Init()
        {
            
        }

        public void Destroy()
        {
            Window<WndDialogue>.Instance.Close();

            Window<WndReady>.Instance.Close();

            WndCombat.Instance.Close();

            Window<WndVictory>.Instance.Close();
        }

        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);

            Window<WndLoading>.Instance.Open(true);
            Singleton<LevelManager>.Instance.LoadByExcel(Data.Global.LevelID, OnSceneLoadFinished);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_SETTLEACCOUNT", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);

            Window<WndReady>.Instance.Close();

            WndCombat.Instance.Close();
            Window<WndDialogue>.Instance.Close();
            Window<WndVictory>.Instance.Close();
            WndEquipment.Instance.Close();

            // The joystick is turned off and the trial role and weapon IDs are emptied, so neither
            // carries past this state.
            Singleton<InputManager>.Instance.EnableJoystick = false;

            Data.Global.TryPlayRoleID = string.Empty;
            Data.Global.TryPlayWeaponID = string.Empty;
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            Singleton<DropThingManager>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {
            // The ready window is ticked only when it exists and is visible.
            if (Window<WndReady>.Exist && Window<WndReady>.Instance.IsVisible)
                Window<WndReady>.Instance.UpDate(fTick);
        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "CMD_ENTERMAINCITY":
                    // Reached either directly or through the delayed post from CMD_SETTLEACCOUNT.
                    // The combat window is closed before the reset and the state change.
                    WndCombat.Instance.Close();
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "CMD_DEAD":
                    LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer as LocalPlayer;
                    // Unlike the tutorial, no window is shown during the wait. The new unit's data
                    // comes from a fresh RoleDataEntity built from the dead unit's resource ID.
                    Singleton<TimerManager>.Instance.AddTimer(kDEAD_WAITING_TIME, false, 0, (object[] obj) =>
                        {
                            // Gold, diamonds and position are read before DestroyUnit and copied
                            // onto the rebuilt unit below.
                            int curGold = player.Attrib.CurGold;
                            int curDiamond = player.Attrib.CurDiamond;
                            Vector3 position = player.Position;
                            RoleDataEntity roledata = new RoleDataEntity(player.Entity.ResID);

                            Singleton<UnitManager>.Instance.DestroyUnit(player);
                            Unit unit = Singleton<UnitManager>.Instance.CreateUnit(BeldeVia.Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                                roledata.ResID, position, 180f, roledata.CurrentLevel, roledata.CurrentStarLevel, roledata.CurrentSuperLevel,
                                true, false);
                            unit.ActionStatus.ChangeAction(ActionCommon.Relive);                           

                            Singleton<LevelManager>.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);

                            unit.Attrib.CurGold = curGold;
                            unit.Attrib.CurDiamond = curDiamond;

                            WndCombat.Instance.PropButton.isEnabled = true;
                            WndCombat.Instance.PropEffect.Active = true;
                            WndCombat.Instance.PropCD.fillAmount = 0.0f;
                            // Invulnerability is cleared on whichever LocalPlayer exists when the
                            // timer fires.
                            unit.ActionStatus.IsGod = true;
                            Singleton<TimerManager>.Instance.AddTimer(kREVIVE_WAITING_TIME, false, 0, (object[] objs) =>
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.IsGod = false;
                            });
                        });
                    break;
                case "CMD_SETTLEACCOUNT":
                    // Posts CMD_ENTERMAINCITY after kSETTLEACCOUNT (2). The return to the city
                    // only happens if this state is still registered for that name when the
                    // message arrives.
                    Singleton<TimerManager>.Instance.AddTimer(kSETTLEACCOUNT, false, 0, (objs) => 
                    {
                        Singleton<MsgManager>.Instance.PostMessage(new Message("CMD_ENTERMAINCITY"));
                    });
                    break;
            }
        }

        private void OnSceneLoadFinished() 
        {
            // A monster with resource ID "9" is created, then the unit and drop managers are
            // destroyed before the level is set up.
            Singleton<UnitManager>.Instance.CreateUnit(BeldeVia.Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "9", Vector3.zero, 180f, 1, 1, 0, true, false);
            Singleton<UnitManager>.Instance.Destroy();
            Singleton<DropThingManager>.Instance.Destroy();

            WeaponDataEntity roledata = new WeaponDataEntity("WQ12003", 1, 0, 1, false);
            uint attack = roledata.PhysicalAttack;

            WndCombat.Instance.Open(true);
            Window<WndReady>.Instance.Open();
            Window<WndDialogue>.Instance.Open();
            Window<WndVictory>.Instance.Open(true);
            // The pause button and all three prop buttons are shielded, and the return button is
            // made active.
            WndCombat.Instance.ShieldingButton(new string[]{ "Button_Pause", "Button_PropAddHp", "Button_PropAddBullet", "Button_PropBomb" });
            WndCombat.Instance.Button_Return.gameObject.SetActive(true);
            WndEquipment.Instance.Open(true);
            WndEquipment.Instance.Hide();

            // Drop items are built, the camera is bound and the spawners are set up before the
            // loading window closes.
            Singleton<DropItemManager>.Instance.BuildDropItem();
            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash(true);

            Window<WndLoading>.Instance.Close();
        }
    }
}
