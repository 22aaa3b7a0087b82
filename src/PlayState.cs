/*
 * Runs the in-level play phase as one state of a state machine. Enter registers six message
 * handlers, shows the loading screen and starts a level load, and the load callback then opens the
 * combat windows and starts spawning. While the state is active, Update, FixedUpdate and
 * LateUpdate tick the unit, drop and loading managers and a few windows. OnMessage handles death,
 * revive, level settlement and requests to leave for the main city or skip scene, the last two
 * through ChangeState. Exit unregisters the same six messages and tears down windows, and Destroy
 * closes or disposes the level windows.
 */
using System;
using UnityEngine;
using BeldeVia.Deploy;
using BeldeVia.Data;

namespace BeldeVia
{
    /// <summary>
    /// 游戏进行状态
    /// </summary>
    public sealed class PlayState : GameState
    {
        /// <summary>
        /// Boss unit for an intro animation; the AniEvt_End branch of OnMessage acts only when this
        /// is non-null, and it then destroys the boss.
        /// </summary>
        private Monster mBoss = null;

        /// <summary>
        /// Identifies this state to its owner as the play state.
        /// </summary>
        EGameStateType GameState.StateType
        {
            get { return EGameStateType.EGST_Play; }
        }
		
		#region IGameState 重载函数
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
        }
		
		/// <summary>
		/// 销毁
		/// </summary>
        public void Destroy()
		{
            // Some windows are closed directly, while the others are checked with Exist first, so
            // they are touched only when an instance exists.
            Window<WndReady>.Instance.Close();

            WndCombat.Instance.Close();

            Window<WndRevive>.Instance.Close();

            Window<WndPause>.Instance.Close();

            Window<WndEndlessEnd>.Instance.Close();

            Window<WndDialogue>.Instance.Close();

            Window<WndVictory>.Instance.Close();

            if (WndLevelReady.Exist)
                WndLevelReady.Instance.Close();

            if (WndAccount.Exist)
                WndAccount.Instance.Close();

            if (Window<WndPlayerUpgrade>.Exist)
                Window<WndPlayerUpgrade>.Instance.Close();

            if (Window<WndGetGoods>.Exist)
                Window<WndGetGoods>.Instance.Close();

            WndEquipDetail.Instance.Close();

            if (Window<WndWeaponLevelSuccess>.Exist)
                Window<WndWeaponLevelSuccess>.Instance.Close();

            if (Window<WndPromptBox>.Exist)
                Window<WndPromptBox>.Instance.Close();

            // WndTeachSecond and WndAdvertisement are disposed rather than closed, the same as
            // Exit does for these two windows.
            if (Window<WndTeachSecond>.Exist)
                Window<WndTeachSecond>.Instance.Dispose();

            if (Window<WndAdvertisement>.Exist)
                Window<WndAdvertisement>.Instance.Dispose();

            if (Window<WndBuyStrategyProp>.Exist)
                Window<WndBuyStrategyProp>.Instance.Close();
        }

        /// <summary>
        /// 状态切换进入
        /// </summary>
        public void Enter()
        {
			//消息注册
            MsgManager.Instance.Register("CMD_ENTERMAINCITY", OnMessage);
            // Each registration here has a matching Unregister in Exit. OnMessage dispatches on
            // the message name, so a new message needs a Register here, a case in OnMessage and an
            // Unregister in Exit.
            MsgManager.Instance.Register("CMD_ENTERSKIP", OnMessage);
            MsgManager.Instance.Register("CMD_ANIEVT", OnMessage);
            MsgManager.Instance.Register("CMD_SETTLEACCOUNT", OnMessage);
            MsgManager.Instance.Register("CMD_DEAD", OnMessage);
            MsgManager.Instance.Register("CMD_REVIVE", OnMessage);
			
			//加载界面
			WndLoading.Instance.SetRollTip(true);
			// The loading window stays up until the load callback closes it (spreadsheet level) or
			// hides it (test level).
			WndLoading.Instance.Open(true);
			
			// The level named level_test is loaded by name with the test callback; any other level
			// is loaded from spreadsheet data by Global.LevelID.
			if( Global.LevelName == "level_test" )
			{
				LevelManager.Instance.Load("level_test", OnTestLoadFinished);
			}
			else
			{
				LevelManager.Instance.LoadByExcel(Global.LevelID, OnSceneLoadFinished);
			}
        }

        /// <summary>
        /// 状态切换离开
        /// </summary>
        public void Exit()
        {
			//消息注销
            MsgManager.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);
            MsgManager.Instance.Unregister("CMD_ENTERSKIP", OnMessage);
            MsgManager.Instance.Unregister("CMD_ANIEVT", OnMessage);
            MsgManager.Instance.Unregister("CMD_SETTLEACCOUNT", OnMessage);
            MsgManager.Instance.Unregister("CMD_DEAD", OnMessage);
            MsgManager.Instance.Unregister("CMD_REVIVE", OnMessage);
			
            // Exit also closes WndLevelPause and WndEquipment, which Destroy does not, and it only
            // hides WndPlayerUpgrade and WndPromptBox when they exist and are visible, rather than
            // closing them.
            Window<WndReady>.Instance.Close();

            WndCombat.Instance.Close();

            Window<WndRevive>.Instance.Close();

            Window<WndPause>.Instance.Close();

            Window<WndLevelPause>.Instance.Close();

            Window<WndEndlessEnd>.Instance.Close();

            Window<WndDialogue>.Instance.Close();

            Window<WndVictory>.Instance.Close();

            if (Window<WndPlayerUpgrade>.Exist && Window<WndPlayerUpgrade>.Instance.IsVisible)
                Window<WndPlayerUpgrade>.Instance.Hide();

            WndEquipDetail.Instance.Close();

            WndEquipment.Instance.Close();

            if (Window<WndPromptBox>.Exist && Window<WndPromptBox>.Instance.IsVisible)
                Window<WndPromptBox>.Instance.Hide();

            if (Window<WndTeachSecond>.Exist)
                Window<WndTeachSecond>.Instance.Dispose();

            if (Window<WndAdvertisement>.Exist)
                Window<WndAdvertisement>.Instance.Dispose();

            // Clears the temporary role and weapon and resets LevelType to ELT_None. The
            // settlement branch and ProcessingCopyConsume both read LevelType, so it has to stay
            // valid until Exit runs.
            GameDataManager.Instance.TempRole = null;
            GameDataManager.Instance.TempWeapon = null;
            LevelManager.Instance.LevelType = ELevelType.ELT_None;
        }

        /// <summary>
        /// 帧更新
        /// </summary>
        /// <param name="fTick">时间增量</param>
        public void Update(float fTick)
        {
            // Runs every frame. The upgrade, goods and both settlement windows are ticked only if
            // they exist, while the loading helper, units and drops are always ticked.
            if(Window<WndPlayerUpgrade>.Exist)
            {
                Window<WndPlayerUpgrade>.Instance.Update(fTick);
            }

            HelperAsynLoading.Instance.Update(fTick);
            UnitManager.Instance.Update(fTick);
            DropThingManager.Instance.Update(fTick);

            if(Window<WndGetGoods>.Exist)
            {
                Window<WndGetGoods>.Instance.Update(fTick);
            }

            if (Window<WndSettlement_Victory>.Exist)
                Window<WndSettlement_Victory>.Instance.Update(fTick);

            if (Window<WndSettle_Clear>.Exist)
                Window<WndSettle_Clear>.Instance.Update(fTick);

            // The player's health display refreshes only while the combat window is visible.
            if (WndCombat.Exist && WndCombat.Instance.IsVisible)
                WndCombat.Instance.RefreshPlayerBlood();
		}

        public void FixedUpdate(float fTick)
        {

            // Ticks the endless-end, ready and level-end windows only when each one exists and is
            // visible.
            if (Window<WndEndlessEnd>.Exist && Window<WndEndlessEnd>.Instance.IsVisible)
            {
                Window<WndEndlessEnd>.Instance.UpDate(fTick);
            }

            if (Window<WndReady>.Exist && Window<WndReady>.Instance.IsVisible)
            {
                Window<WndReady>.Instance.UpDate(fTick);
            }

            if (Window<WndLevelEnd>.Exist && Window<WndLevelEnd>.Instance.IsVisible)
            {
                Window<WndLevelEnd>.Instance.Update(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            UnitManager.Instance.LateUpdate(fTick);
        }

        /// <summary>
        /// 消息响应
        /// </summary>
        /// <param name="msg">消息</param>
        public void OnMessage(Message msg)
        {
            // Any message name not listed here falls to default and is ignored.
            switch (msg.Name)
            {
                //进入主城
                case "CMD_ENTERMAINCITY":
                    WndCombat.Instance.Close();
                    // The combat window is closed and GameManager is reset before ChangeState is
                    // called.
                    GameManager.Instance.Reset();
                    GameStateManager.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;

                //进入Skip场景
                case "CMD_ENTERSKIP":
                    WndCombat.Instance.Close();
                    GameManager.Instance.Reset();
                    // The flag is set before ChangeState, so it is already true when the skip
                    // state takes over.
                    SkipState.EnterPlayStata = true;
                    GameStateManager.Instance.ChangeState(EGameStateType.EGST_Skip);
                    break;

                //动画事件
                case "CMD_ANIEVT":
                    // EventName is read with as, so a missing or non-string argument yields null
                    // and matches no case.
                    string evtName = msg.GetArg("EventName") as string;
                    switch (evtName)
                    {
                        //Boss出场动画播放完毕
                        case "AniEvt_End":
                            if (mBoss != null)
                            {
                                // When the intro ends, the intro boss is removed, the game camera
                                // is bound, spawning starts, the combat UI is shown, and the ready
                                // window starts with a 5-second delay.
                                UnitManager.Instance.DestroyUnit(mBoss);

                                InputManager.Instance.BindGameCamera();
                                LevelManager.Instance.InitSpawner();

                                WndCombat.Instance.Show();

                                Window<WndReady>.Instance.SetDelayTime(5f);
                                Window<WndReady>.Instance.Show();
                            }
                            break;
					}
                    break;
				case "CMD_DEAD":
                    // The unit is captured now. When the timer fires 2.5 seconds later, the revive
                    // window gets this same unit, with its ResID and Position read at that moment.
                    LocalPlayer unit = UnitManager.Instance.LocalPlayer;

                    TimerManager.Instance.AddTimer(2.5f, false, 0, (obj) =>
                    {
                        Window<WndRevive>.Instance.Show();

                        Window<WndRevive>.Instance.SetPlayer(unit, unit.ResID, unit.Position);
                    });
                    break;
                case "CMD_REVIVE":

                    // Revive replaces the player: the old unit is destroyed and a new local player
                    // is created, so anything to keep must be read from the old unit first.
                    Unit localUnit = msg.GetArg("Unit") as Unit;

                    int preGold = localUnit.Attrib.CurGold;
                    int preDiamond = localUnit.Attrib.CurDiamond;

                    // The pickup weapon's state is packed as ID|level|bullets|total only when its
                    // total bullets are above zero. A weapon with no bullets leaves the string
                    // empty and is not restored.
                    string weaponDesc = string.Empty;
                    if( localUnit.PickupWeapon != null )
                    {
                        if(localUnit.PickupWeapon.CurTotalBullets > 0)
                        {
                            weaponDesc = string.Format("{0}|{1}|{2}|{3}", localUnit.PickupWeapon.Entity.ID, localUnit.PickupWeapon.Entity.CurrentLevel, localUnit.PickupWeapon.CurBullets, localUnit.PickupWeapon.CurTotalBullets);
                        }
                    }
                    
                    UnitManager.Instance.DestroyUnit(localUnit);

                    // The new player uses the ResID and Position carried by the message, a facing
                    // of 180, and the current role's level, star level and super level.
                    Unit newPlayer = UnitManager.Instance.CreateUnit(Unit.EUnitType.EUT_LocalPlayer, ECampType.EFT_Friend, (string)msg.GetArg("ResID"), (Vector3)msg.GetArg("Position"), 180, GameDataManager.Instance.CurRole.CurrentLevel, GameDataManager.Instance.CurRole.CurrentStarLevel, GameDataManager.Instance.CurRole.CurrentSuperLevel, true);

                    newPlayer.Attrib.CurGold = preGold;
                    // The gold and diamond read from the old unit carry over to the new player.
                    newPlayer.Attrib.CurDiamond = preDiamond;

                    if(!string.IsNullOrEmpty(weaponDesc))
                    {
                        // Fields are unpacked in packing order. For example, W|3|10|60 becomes
                        // SwitchWeapon(W, pickup, 3) followed by SetCurBullets(10, 60), and the
                        // combat window then shows that weapon's bullets.
                        string[] szWeaponDesc = weaponDesc.Split('|');
                        newPlayer.SwitchWeapon(szWeaponDesc[0], Unit.ESwitchWeaponType.ESWT_Pickup, Convert.ToInt32(szWeaponDesc[1]));
                        newPlayer.PickupWeapon.SetCurBullets(Convert.ToInt32(szWeaponDesc[2]), Convert.ToInt32(szWeaponDesc[3]));

                        WndCombat.Instance.SetBullets(newPlayer.PickupWeapon);
                    }

                    // The game result goes back to continue, and the prop button is re-enabled
                    // with its effect active and its cooldown fill reset to zero.
                    LevelManager.Instance.SetCurGameResult(EGameResultType.EGRT_Continue);

                    WndCombat.Instance.PropButton.isEnabled = true;
                    WndCombat.Instance.PropEffect.Active = true;
                    WndCombat.Instance.PropCD.fillAmount = 0f;

                    // Plays the relive action and sets IsGod. A 4.167-second timer then clears
                    // IsGod on whichever unit is LocalPlayer when it fires.
                    newPlayer.ActionStatus.ChangeAction(ActionCommon.Relive);
					newPlayer.ActionStatus.IsGod = true;

                    TimerManager.Instance.AddTimer(4.167f, false, 0, (obj) =>
                    {
						UnitManager.Instance.LocalPlayer.ActionStatus.IsGod = false;
                    }); 

					// Each revive adds 1 to the local revive achievement.
					GameDataManager.Instance.UnLockLoaclAchievement(LocalAchievementType.LAT_Revive, 1);

                    break;
                case "CMD_SETTLEACCOUNT":
                    WndCombat.Instance.Hide();

                    // The arguments are unboxed with direct casts, so Win, Time, Integral and
                    // MaxSpawnTimes must each be present with exactly that type, or the cast
                    // throws.
                    bool Win = (bool)msg.GetArg("Win");
                    float time = (float)msg.GetArg("Time");
                    int integral = (int)msg.GetArg("Integral");
                    int MaxSpawnTimes = (int)msg.GetArg("MaxSpawnTimes");

                    // A win ends the mission statistic with false and charges the level's entry
                    // cost through ProcessingCopyConsume. A loss passes true and charges nothing.
                    // Both happen for teach levels too, since LevelType is not checked here.
                    if (Win)
                    {
                        DataStatisticOperator.EndMission(Global.LevelID.ToString(), false, "default");
                        ProcessingCopyConsume();
                    }
                    else
                        DataStatisticOperator.EndMission(Global.LevelID.ToString(), true, "default");

                    if (LevelManager.Instance.LevelType != ELevelType.ELT_Teach && Win)
                    {
                        // The level's Outline row is fetched by level ID, and the AD row by the
                        // outline's JumpAD value.
                        Outline outLine = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()];
                        AD ad = DataContainer<string, AD>.Instance[outLine.JumpAD.Value.ToString()];
                        // The advert window opens only when JumpAD.TargetType is nonzero and the
                        // ADBeenBoughts entry at the AD's gift-bag AdID is 0. JumpAD values 0 and
                        // 7 also get a discount set from AwardCurTime[1], truncated to int.
                        if (Convert.ToBoolean(outLine.JumpAD.TargetType) && GameDataManager.Instance.ADBeenBoughts[Convert.ToInt32(ad.ToGiftBag.AdID)] == 0)
                        {
                            Window<WndAdvertisement>.Instance.Open();
                            Window<WndAdvertisement>.Instance.ShowWidget("Widget_Ad#" + outLine.JumpAD.Value, true);
                            if (outLine.JumpAD.Value == 0 || outLine.JumpAD.Value == 7)
                            {
                                float timeofad = GameDataManager.Instance.AwardCurTime[1];
                                uint adId = outLine.JumpAD.Value;
                                Window<WndAdvertisement>.Instance.SetDiscount((int)timeofad, (int)adId);
                            }
                        }

                        // If drops were absorbed, the settlement window appears after a 2-second
                        // timer; otherwise it opens at once. In both paths, ZDBN and WuJin levels
                        // use WndSettle_Clear and all other levels use WndSettlement_Victory.
                        if (DropThingManager.Instance.AbsorbedDropThings())
                        {
                            TimerManager.Instance.AddTimer(2f, false, 0, (obj) =>
                            {
                                if (LevelManager.Instance.LevelType != ELevelType.ELT_ZDBN && LevelManager.Instance.LevelType != ELevelType.ELT_WuJin)
                                {
                                    Window<WndSettlement_Victory>.Instance.Open();
                                    // The gold amount is parsed from the text of the combat
                                    // window's drop-gold label, so the label must hold an unsigned
                                    // integer or Convert.ToUInt32 throws. In this delayed path the
                                    // label is read when the timer fires.
                                    Window<WndSettlement_Victory>.Instance.SetGameResult(time, (uint)integral, Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                                }
                                else
                                {
                                    Window<WndSettle_Clear>.Instance.Open();
                                    Window<WndSettle_Clear>.Instance.SetGameResult(time, (uint)integral, Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                                }
                            });
                            Debug.Log("absorb");
                        }
                        else
                        {
                            if (LevelManager.Instance.LevelType != ELevelType.ELT_ZDBN && LevelManager.Instance.LevelType != ELevelType.ELT_WuJin)
                            {
                                Window<WndSettlement_Victory>.Instance.Open();
                                Window<WndSettlement_Victory>.Instance.SetGameResult(time, (uint)integral, Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                            }
                            else
                            {
                                Window<WndSettle_Clear>.Instance.Open();
                                Window<WndSettle_Clear>.Instance.SetGameResult(time, (uint)integral, Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                            }
                            Debug.Log("no absorb");
                        }
                    }
                    else if ((LevelManager.Instance.LevelType != ELevelType.ELT_Teach && !Win))
                    {
                        // The fail window is opened when no instance exists and only shown when
                        // one does, then filled with the result. Teach levels get no settlement
                        // window on either outcome.
                        if (!Window<WndSettlement_Fail>.Exist)
                            Window<WndSettlement_Fail>.Instance.Open();
                        else
                            Window<WndSettlement_Fail>.Instance.Show();
                        Window<WndSettlement_Fail>.Instance.SetGameResult(time, (uint)integral, Convert.ToUInt32(WndCombat.Instance.LabelDropGold.text));
                    }

                    // WndVictory is hidden on every settlement, whatever the level type or
                    // outcome.
                    Window<WndVictory>.Instance.Hide();
                    break;
                default:
                    break;
            }
        }

        private void ProcessingCopyConsume()
        {
            // Five daily-copy level types take their entry cost from copy tables; every other
            // level subtracts its outline Consumption from player power.
            var isLSXD = LevelManager.Instance.LevelType.Equals(ELevelType.ELT_LSXD);
            var isZDBN = LevelManager.Instance.LevelType.Equals(ELevelType.ELT_ZDBN);
            var isWuJin = LevelManager.Instance.LevelType.Equals(ELevelType.ELT_WuJin);
            if (isLSXD || isZDBN || isWuJin || LevelManager.Instance.LevelType.Equals(ELevelType.ELT_KillBossGetSpecialCoin) || LevelManager.Instance.LevelType.Equals(ELevelType.ELT_KillMonsterGetSpecialCoin))
            {
                EDailyCopyStartConsumingType StartConsumingType = EDailyCopyStartConsumingType.diamond;
                uint StartConsumingQuantity = 0;
                // WuJin, LSXD and KillBossGetSpecialCoin read the fixed DailyCopy rows 1, 3 and 5,
                // while ZDBN and KillMonsterGetSpecialCoin read their own tables by indices held
                // in Global.
                switch (LevelManager.Instance.LevelType)
                {
                    case ELevelType.ELT_WuJin:
                        DailyCopy wujin = DataContainer<uint, DailyCopy>.Instance[1u];
                        StartConsumingType = (EDailyCopyStartConsumingType)wujin.StartConsumingType;
                        StartConsumingQuantity = wujin.StartConsumingQuantity;
                        break;
                    case ELevelType.ELT_ZDBN:
                        DiamondCopy zjbn = DataContainer<uint, DiamondCopy>.Instance[Global.DailyCopyOfDiamondIdx];
                        StartConsumingType = (EDailyCopyStartConsumingType)zjbn.StartConsumingType;
                        StartConsumingQuantity = zjbn.StartConsumingQuantity;
                        break;
                    case ELevelType.ELT_LSXD:
                        DailyCopy lsxd = DataContainer<uint, DailyCopy>.Instance[3u];
                        StartConsumingType = (EDailyCopyStartConsumingType)lsxd.StartConsumingType;
                        StartConsumingQuantity = lsxd.StartConsumingQuantity;
                        break;
                    case ELevelType.ELT_KillBossGetSpecialCoin:
                        DailyCopy killBossGetSpecialCoin = DataContainer<uint, DailyCopy>.Instance[5u];
                        StartConsumingType = (EDailyCopyStartConsumingType)killBossGetSpecialCoin.StartConsumingType;
                        StartConsumingQuantity = killBossGetSpecialCoin.StartConsumingQuantity;
                        break;
                    case ELevelType.ELT_KillMonsterGetSpecialCoin:
                        KillMonsterGetSpecialCoinCopy killMonsterGetSpecialCoin = DataContainer<uint, KillMonsterGetSpecialCoinCopy>.Instance[Global.DailyCopyOfKillMonsterGetSpecialCoinIdx];
                        StartConsumingType = (EDailyCopyStartConsumingType)killMonsterGetSpecialCoin.StartConsumingType;
                        StartConsumingQuantity = killMonsterGetSpecialCoin.StartConsumingQuantity;
                        break;
                    default:
                        break;
                }
                // Power is subtracted directly from PlayerPower after a uint-to-int cast. Gold and
                // diamond go through the GameDataManager cost methods, with the remaining
                // arguments passed as null.
                switch (StartConsumingType)
                {
                    case EDailyCopyStartConsumingType.power:
                        PlayerPowerManager.Instance.PlayerPower -= (int)StartConsumingQuantity;
                        break;
                    case EDailyCopyStartConsumingType.gold:
                        GameDataManager.Instance.CostGold(StartConsumingQuantity, null, null);
                        break;
                    case EDailyCopyStartConsumingType.diamond:
                        GameDataManager.Instance.CostDiamond(StartConsumingQuantity, null, null, null);
                        break;
                    default:
                        break;
                }
            }  
            else
            {
                Outline outLine = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()];
                // For example, an outline Consumption of 6 lowers PlayerPower by 6.
                PlayerPowerManager.Instance.PlayerPower -= (int)(outLine.Consumption);
            }
        }    
        /// <summary>
        /// 场景加载完毕回调
        /// </summary>
        private void OnSceneLoadFinished()
        {
            UnitManager.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "1", Vector3.zero, 180, 1, 1, 0, true);
            UnitManager.Instance.Destroy();
            DropThingManager.Instance.Destroy();

            WeaponDataEntity WDE = new WeaponDataEntity("WQ12003", 1, 0, 1);
            uint attackNum = WDE.PhysicalAttack;


            // Opens the in-level windows for this load. Upgrade, goods and prompt windows are
            // opened only when no instance exists yet, so one left over from an earlier level is
            // reused.
            WndCombat.Instance.Open();
            Window<WndReady>.Instance.Open(false);
            Window<WndRevive>.Instance.Open(false);
            Window<WndPause>.Instance.Open(false);
            Window<WndLevelPause>.Instance.Open(false);
            Window<WndEndlessEnd>.Instance.Open(false);
            Window<WndDialogue>.Instance.Open(false);
            Window<WndVictory>.Instance.Open();

            if (!Window<WndPlayerUpgrade>.Exist)
            {
                Window<WndPlayerUpgrade>.Instance.Open(false);
            }
            if (!Window<WndGetGoods>.Exist)
            {
                Window<WndGetGoods>.Instance.Open(false);
            }
            WndEquipDetail.Instance.Open(false);
            // WndEquipment is opened with the default flag and then hidden again further down.
            WndEquipment.Instance.Open();
            if(!Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.Open(false);
            }

            WndEquipment.Instance.Hide();

            // Each task that is present reports completion through the combat window's prompt
            // message.
            if (GameDataManager.Instance.GoldTask != null)
                GameDataManager.Instance.GoldTask.TaskFinish = WndCombat.Instance.SendPromptMassage;

            if (GameDataManager.Instance.IntegralTask != null)
                GameDataManager.Instance.IntegralTask.TaskFinish = WndCombat.Instance.SendPromptMassage;
            if (GameDataManager.Instance.MonsterTask != null)
                GameDataManager.Instance.MonsterTask.TaskFinish = WndCombat.Instance.SendPromptMassage;


            // Drop items are built before the camera is bound and spawning starts. The unit hash
            // is built after the spawner is set up, and the loading screen closes last, so it
            // stays up during all of this setup.
            DropItemManager.Instance.BuildDropItem();

            InputManager.Instance.BindGameCamera();

            LevelManager.Instance.InitSpawner();
            LevelManager.Instance.BuildUnitHash(true);

            WndLoading.Instance.Close();
        }

		/// <summary>
        /// 场景加载完毕回调
        /// </summary>
        private void OnTestLoadFinished()
        {
            // Test levels get a smaller setup: fewer windows and no task hooks. The loading screen
            // is hidden rather than closed, and the joystick is enabled at the end.
            UnitManager.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "1", Vector3.zero, 180, 1, 1, 0, true);
            UnitManager.Instance.Destroy();

            WndCombat.Instance.Open();
            Window<WndRevive>.Instance.Open(false);
            Window<WndPause>.Instance.Open(false);
            Window<WndDialogue>.Instance.Open(false);
            DropItemManager.Instance.BuildDropItem();

            InputManager.Instance.BindGameCamera();

            LevelManager.Instance.InitSpawner();
            LevelManager.Instance.BuildUnitHash(true);

            WndLoading.Instance.Hide();
            InputManager.Instance.EnableJoystick = true;
		}
    }
    #endregion
}
