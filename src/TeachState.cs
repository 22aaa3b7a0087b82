/*
 * Runs the tutorial level. Enter resets the step counter, subscribes to step-begin, step-end,
 * death and return-to-city messages, and loads the tutorial level. OnSceneLoadFinished then opens
 * the combat and tutorial windows with some buttons shielded and the joystick off. A begin message
 * schedules a timer that pauses time and shows the current step. The matching end message resumes
 * time, advances the counter and hides the window. On death, the player is rebuilt at the same
 * spot after a delay, keeps gold and diamonds, and is briefly invulnerable.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class TeachState : GameState
    {
        /// <summary>
        /// The current step starts at -1, so the first begin message runs course 0 and moves the
        /// step to 0. Enter sets both fields again, so entering the state again restarts the
        /// tutorial.
        /// </summary>
        private int mMaxTeachStep = 0 + 5;  //0代表新手教学开始,5代表新手教学结束
        private int mCurTeachStep = 0 - 1;  //0代表新手教学开始
        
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

        /// <summary>
        /// Closes the combat and tutorial windows, and the prompt box if it exists. Message
        /// subscriptions are removed only in Exit.
        /// </summary>
        public void Destroy()
        {
            WndCombat.Instance.Close();
            Window<WndTeach>.Instance.Close();
            if (Window<WndPromptBox>.Exist)
                Window<WndPromptBox>.Instance.Close();
        }

        public void Enter()
        {
            mMaxTeachStep = 0 + 5;  //0代表新手教学开始,5代表新手教学结束
            mCurTeachStep = 0 - 1;  //0代表新手教学开始

            // These four registrations match the Unregister calls in Exit by name and handler.
            Singleton<MsgManager>.Instance.Register("GDS_TEACHSTEPBEGIN", OnMessage);
            Singleton<MsgManager>.Instance.Register("GDS_TEACHSTEPEND", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Register("EnterMainCity", OnMessage);

            Window<WndLoading>.Instance.Open(true);
            // Loads the tutorial level by name. OnSceneLoadFinished runs when it is done and
            // closes the loading window opened above.
            Singleton<LevelManager>.Instance.Load("level_teach", OnSceneLoadFinished);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("GDS_TEACHSTEPBEGIN", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("GDS_TEACHSTEPEND", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_DEAD", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("EnterMainCity", OnMessage);

            WndCombat.Instance.Close();
            Window<WndTeach>.Instance.Close();
            Window<WndLoading>.Instance.Close();
            // Exit only hides the prompt box when it exists and is visible; Destroy is the one
            // that closes it.
            if (Window<WndPromptBox>.Exist && Window<WndPromptBox>.Instance.IsVisible)
                Window<WndPromptBox>.Instance.Hide();
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            Singleton<DropThingManager>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {

        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "GDS_TEACHSTEPBEGIN":
                    TeachStepBeginHandle();
                    break;
                case "GDS_TEACHSTEPEND":
                    TeachStepEndHandle();
                    break;
                case "EnterMainCity":
                    {
                        // The login window is closed only if it exists, then the game is reset and
                        // the state changes to the main city.
                        if (Window<WndLogin>.Exist)
                            Window<WndLogin>.Instance.Close();
                        GameManager.Instance.Reset();
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                        break;
                    }
                case "CMD_DEAD":
                    {
                        // The player reference is taken now and used inside the timer callback
                        // kDEAD_WAITING_TIME (2.5) later. During the wait, the tutorial window
                        // shows its dead widget.
                        LocalPlayer player = Singleton<UnitManager>.Instance.LocalPlayer as LocalPlayer;
                        Window<WndTeach>.Instance.Show();
                        Window<WndTeach>.Instance.WidgetDead.gameObject.SetActive(true);
                        Singleton<TimerManager>.Instance.AddTimer(kDEAD_WAITING_TIME, false, 0, (object[] obj) => 
                        {
                            Window<WndTeach>.Instance.WidgetDead.gameObject.SetActive(false);
                            Window<WndTeach>.Instance.Hide();

                            // Gold, diamonds and position are read from the old unit before
                            // DestroyUnit and copied onto the new one afterwards. The new unit's
                            // resource ID and levels come from GameDataManager.TeachRole, not from
                            // the old unit.
                            int curGold = player.Attrib.CurGold;
                            int curDiamond = player.Attrib.CurDiamond;
                            Vector3 position = player.Position;
                            RoleDataEntity roledata = Singleton<GameDataManager>.Instance.TeachRole;

                            Singleton<UnitManager>.Instance.DestroyUnit(player);
                            Unit unit = Singleton<UnitManager>.Instance.CreateUnit(BeldeVia.Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend,
                                roledata.ResID, position, 180f, roledata.CurrentLevel, roledata.CurrentStarLevel, roledata.CurrentSuperLevel,
                                true, false);
                            unit.ActionStatus.ChangeAction(ActionCommon.Relive);                           

                            // The level's current result is set back to Continue after the
                            // respawn.
                            Singleton<LevelManager>.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);

                            unit.Attrib.CurGold = curGold;
                            unit.Attrib.CurDiamond = curDiamond;

                            // The prop button is enabled again, its effect turned on and its
                            // cooldown fill reset to 0.
                            WndCombat.Instance.PropButton.isEnabled = true;
                            WndCombat.Instance.PropEffect.Active = true;
                            WndCombat.Instance.PropCD.fillAmount = 0.0f;
                            // The new unit is invulnerable for kREVIVE_WAITING_TIME (4.167). The
                            // clearing timer looks up the current LocalPlayer when it fires
                            // instead of using unit, so it acts on whichever local player exists
                            // then.
                            unit.ActionStatus.IsGod = true;
                            Singleton<TimerManager>.Instance.AddTimer(kREVIVE_WAITING_TIME, false, 0, (object[] objs) =>
                            {
                                Singleton<UnitManager>.Instance.LocalPlayer.ActionStatus.IsGod = false;
                            });
                        });
                        break;
                    }
            }
        }

        private const float kDEAD_WAITING_TIME = 2.5f;
        private const float kREVIVE_WAITING_TIME = 4.167f;

        private void OnSceneLoadFinished() 
        {
            // A monster with resource ID "9" is created, then the unit and drop managers are
            // destroyed before the tutorial is set up.
            Singleton<UnitManager>.Instance.CreateUnit(BeldeVia.Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "9", Vector3.zero, 180f, 1, 1, 0, true, false);
            Singleton<UnitManager>.Instance.Destroy();
            Singleton<DropThingManager>.Instance.Destroy();

            WeaponDataEntity roledata = new WeaponDataEntity("WQ12003", 1, 0, 1, false);
            uint attack = roledata.PhysicalAttack;

            WndCombat.Instance.Open();
            // Buttons are shielded by name: pause and quick weapon switch directly, and the three
            // prop buttons through their parents.
            WndCombat.Instance.ShieldingButton(new string[] { "Button_Pause", "Button_QuickSwitchWeapon" });
            WndCombat.Instance.ShieldingButtonParent(new string[] { "Button_PropAddHp", "Button_PropAddBullet", "Button_PropBomb" });
            Window<WndTeach>.Instance.Open();
            if (!Window<WndPromptBox>.Exist)
                Window<WndPromptBox>.Instance.Open();

            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<LevelManager>.Instance.InitSpawner();
            Singleton<LevelManager>.Instance.BuildUnitHash(true);
            
            Window<WndLoading>.Instance.Close();

            // The joystick starts off. Only TeachStepEndHandle turns it on, so movement stays
            // locked until the first step ends.
            Singleton<InputManager>.Instance.EnableJoystick = false;
        }

        /// <summary>
        /// Called by the step timers. It sets Time.timeScale to 0 and locks the joystick while the
        /// step is shown. mCurTeachStep is read when the timer fires, not when it was scheduled.
        /// </summary>
        private void TimerHandlTeachStep(params object[] param)
        {
            Time.timeScale = 0;
            Singleton<InputManager>.Instance.EnableJoystick = false;
            Window<WndTeach>.Instance.Show();
            Window<WndTeach>.Instance.HandleTeachBeginStep(mCurTeachStep);
        }

        private void TeachStepBeginHandle()
        {
            // Step -1 is handled at once: course 0 runs and the step becomes 0 without showing the
            // window. Steps 0 to 6 each schedule TimerHandlTeachStep after their own delay; for
            // example, step 2 waits 4 seconds. This method never advances the counter, and any
            // other value does nothing.
            switch (mCurTeachStep)
            {
                case 0 - 1:
                    NewbieCourseManager.Instance.ExecuteCourseByID(0);
                    mCurTeachStep++;
                    break;
                case 0:
                    Singleton<TimerManager>.Instance.AddTimer(0f, false, 0, TimerHandlTeachStep);
                    break;
                case 1:
                    Singleton<TimerManager>.Instance.AddTimer(2f, false, 0, TimerHandlTeachStep);
                    break;
                case 2:
                    Singleton<TimerManager>.Instance.AddTimer(4f, false, 0, TimerHandlTeachStep);
                    break;
                case 3:
                    Singleton<TimerManager>.Instance.AddTimer(2.5f, false, 0, TimerHandlTeachStep);
                    break;
                case 4:
                    Singleton<TimerManager>.Instance.AddTimer(4f, false, 0, TimerHandlTeachStep);
                    break;
                case 5:
                    Singleton<TimerManager>.Instance.AddTimer(0f, false, 0, TimerHandlTeachStep);
                    break;
                case 6:
                    Singleton<TimerManager>.Instance.AddTimer(3f, false, 0, TimerHandlTeachStep);
                    break;
            }
        }

        private void TeachStepEndHandle()
        {
            // Restores the time scale and the joystick that TimerHandlTeachStep suspended.
            Time.timeScale = 1;
            Singleton<InputManager>.Instance.EnableJoystick = true;
            // The counter moves forward before HandleTeachEndStep is called, so the window gets
            // the step that just ended. Example: ending step 2 sets the counter to 3 and passes 2.
            mCurTeachStep++;
            Window<WndTeach>.Instance.HandleTeachEndStep(mCurTeachStep - 1);
            Window<WndTeach>.Instance.Hide();
        }
    }
}
