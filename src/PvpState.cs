/*
 * Runs a PVP match as one game state. Enter subscribes to four message commands, opens the loading
 * window and starts loading the PVP scene asynchronously. OnSceneLoadFinished then opens the
 * combat windows, creates the participants and prepares the fight. While the state is active,
 * Update drives the loader, units and drops, FixedUpdate ticks the ready window and LateUpdate
 * ticks the units. On victory a short celebration runs and GameWin is called 3 seconds later; on
 * failure GameLose runs at once. Both send the PvpCombat record to settlement, and the success or
 * error callback decides which result window appears.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// PVP 战斗进程
    /// </summary>
    public sealed class PvpState : GameState
    {
        public EGameStateType StateType
        {
            get
            {
                return EGameStateType.EGST_PvpState;
            }
        }

        public void Init()
        {
            
        }

        /// <summary>
        /// Closes the match windows. The ready and victory windows are checked with Exist first and
        /// the rest are closed directly. Unlike Exit, this neither unregisters the messages nor
        /// closes the equipment window.
        /// </summary>
        public void Destroy()
        {
            if (Window<WndReady>.Exist)
                Window<WndReady>.Instance.Close();

            Window<WndYouWin>.Instance.Close();

            Window<WndPvpFailing>.Instance.Close();

            if (Window<WndPvpVictory>.Exist)
                Window<WndPvpVictory>.Instance.Close();

            Window<WndPvpPause>.Instance.Close();

            WndCombat.Instance.Close();
            
        }

        public void Enter()
        {
            // Each registration here has a matching Unregister in Exit with the same name and
            // handler. Changing one list without the other leaves a subscription pointing at this
            // state.
            Singleton<MsgManager>.Instance.Register("CMD_STARTPVP", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPFAIL", OnMessage);

            // The loading window stays open through the async load and is closed in
            // OnSceneLoadFinished after materials are preloaded.
            Window<WndLoading>.Instance.SetRollTip(true);

            Window<WndLoading>.Instance.Open(true);
            // OnSceneLoadFinished is the callback for this load. Update calls
            // HelperAsynLoading.Update each frame while this state is active.
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("Map_PVP", OnSceneLoadFinished, 0.01f);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_STARTPVP", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPFAIL", OnMessage);

            // Closes the same windows as Destroy, plus the equipment window that
            // OnSceneLoadFinished opens and hides.
            if (Window<WndReady>.Exist)
                Window<WndReady>.Instance.Close();

            Window<WndYouWin>.Instance.Close();

            Window<WndPvpFailing>.Instance.Close();

            if (Window<WndPvpVictory>.Exist)
                Window<WndPvpVictory>.Instance.Close();

            Window<WndPvpPause>.Instance.Close();

            WndCombat.Instance.Close();

            WndEquipment.Instance.Close();
        }

        public void Update(float fTick)
        {
            // The async loader is ticked here, so the scene load started in Enter is driven from
            // this state's own Update.
            Singleton<HelperAsynLoading>.Instance.Update(fTick);
            Singleton<UnitManager>.Instance.Update(fTick);
            Singleton<DropThingManager>.Instance.Update(fTick);           
        }

        public void FixedUpdate(float fTick)
        {
            // The ready window is ticked only when it exists and is visible; OnSceneLoadFinished
            // opens it.
            if (Window<WndReady>.Exist && Window<WndReady>.Instance.IsVisible)
            {
                Window<WndReady>.Instance.UpDate(fTick);
            }
        }

        public void LateUpdate(float fTick)
        {
            Singleton<UnitManager>.Instance.LateUpdate(fTick);
        }

        public void OnMessage(Message msg)
        {
            // Dispatches on the message name; any name not listed here is ignored.
            switch (msg.Name)
            {
                case "CMD_STARTPVP":
                    Singleton<PvpManager>.Instance.StartFighting();
                    break;
                case "CMD_ENTERMAINCITY":
                    // Global game state is reset before switching to the main city state.
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "CMD_PVPVICTORY":
                    LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer as LocalPlayer;
                    localPlayer.VictoryFeatures(true);

                    Window<WndYouWin>.Instance.PlayAnim();
                    // The background music is lowered to 0.3 volume only when a BGM source exists,
                    // and a timer sets it back to 1 after 9.273 seconds. The timer callback reads
                    // BgmSource again when it fires instead of keeping the earlier reference.
                    if (Singleton<AudioManager>.Instance.BgmSource != null)
                    {
                        Singleton<AudioManager>.Instance.BgmSource.volume = 0.3f;
                        Singleton<TimerManager>.Instance.AddTimer(9.273f, false, 0, param =>
                        {
                            Singleton<AudioManager>.Instance.BgmSource.volume = 1f;
                        });
                    }
                    
                    // GameWin is scheduled 3 seconds after the win sound starts, so settlement
                    // begins only after the celebration has started playing.
                    Singleton<AudioManager>.Instance.Play("Audio_YouWin", 3);
                    Singleton<TimerManager>.Instance.AddTimer(3, false, 0, GameWin);
                    break;
                case "CMD_PVPFAIL":
                    // Failure has no celebration or delay and goes straight to settlement.
                    GameLose();
                    break;
            }
        }

        private void OnSceneLoadFinished()
        {
            // A monster with resource ID "1" is created, and UnitManager.Destroy is called right
            // after it. Both calls happen before CreateParticipator adds the match's own units.
            Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_Monster, ECampType.EFT_Enemy, "1", Vector3.zero, 180f, 1, 1, 0, true, false);
            Singleton<UnitManager>.Instance.Destroy();

            #region 预加载闪屏材质和后期材质
            // Every window the match uses is opened here. The equipment window is opened and then
            // hidden, so it exists without being shown.
            Singleton<AudioManager>.Instance.Play("Audio_BGM_PVP", true);
            WndCombat.Instance.Open(true);
            Window<WndPvpPause>.Instance.Open(false);
            Window<WndPvpFailing>.Instance.Open(false);
            Window<WndYouWin>.Instance.Open(true);
            Window<WndReady>.Instance.Open();
            WndEquipment.Instance.Open(true);
            WndEquipment.Instance.Hide();

            Singleton<InputManager>.Instance.BindGameCamera();
            Singleton<PvpManager>.Instance.CreateParticipator();
            Singleton<PvpManager>.Instance.BeforehandLoad(); //预加载材质
            // The loading window closes only after BeforehandLoad, so it stays up while the
            // materials are preloaded, and PrepareFighting runs after that.
            Window<WndLoading>.Instance.Close();
            Singleton<PvpManager>.Instance.PrepareFighting();
            #endregion

            #region 任务统计
            // Each finished scene load counts once toward the daily PVP task and the PVP
            // achievement, before any result is known.
            Singleton<GameDataManager>.Instance.AddDailyTask(ETaskType.ETT_Pvp, 1);
            #endregion

            #region 成就统计
            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_PVP, 1);
            #endregion
        }

        /// <summary>
        /// Timer callback set by CMD_PVPVICTORY; its params are not read. It hides the win
        /// animation window, marks the combat record as won and sends the record to settlement.
        /// WinPvpEndSucceed or WinPvpEndError then decides how the victory window is shown.
        /// </summary>
        public void GameWin(params object[] obj)
        {
            Window<WndYouWin>.Instance.Hide();
            
            Singleton<AudioManager>.Instance.Play("Audio_Account", 1);

            Singleton<UnitManager>.Instance.LocalPlayer.OnGameVictory();

            // is_win has to be set before SettlementPvp, because that call receives this same
            // PvpCombat object.
            Singleton<PvpManager>.Instance.PvpCombat.is_win = true;

            Singleton<GameDataManager>.Instance.UnLockLoaclAchievement(BeldeVia.Deploy.LocalAchievementType.LAT_FirstPvpVictory, 1);

            Singleton<AccountDataManagerHelper>.Instance.SettlementPvp(
                Singleton<PvpManager>.Instance.PvpCombat,
                WinPvpEndSucceed,
                WinPvpEndError);
        }

        private void GameLose()
        {
            // Marks the record as lost and settles it with the lose callbacks.
            Singleton<PvpManager>.Instance.PvpCombat.is_win = false;
            Singleton<AccountDataManagerHelper>.Instance.SettlementPvp(
                Singleton<PvpManager>.Instance.PvpCombat,
                LosePvpEndSucceed,
                LosePvpEndError);
        }

        /// <summary>
        /// If settlement fails after a win, the victory window still opens. No coins are added, no
        /// power is deducted and the window's Init is not called with rank data.
        /// </summary>
        private void WinPvpEndError()
        {
            Window<WndPvpVictory>.Instance.Open(true);
        }

        /// <summary>
        /// If settlement fails after a loss, the failure window is shown without adding coins or
        /// deducting power.
        /// </summary>
        private void LosePvpEndError()
        {
            Window<WndPvpFailing>.Instance.Show();
        }
        
        /// <summary>
        /// Adds the win coin award and deducts the PVP power cost locally, then opens the victory
        /// window and fills in the rank change. The reply ret is not read.
        /// </summary>
        private void WinPvpEndSucceed(PB.HC_PVP_END ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpSucceedAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;
            Window<WndPvpVictory>.Instance.Open(true);
            // Here a smaller rank number counts as higher. If the player's rank is larger than the
            // enemy's, the player takes the enemy's rank and the gain is the difference; otherwise
            // the gain stays 0. Example: PvpRank 120 against EnemyRank 45 gives upgrank 75 and
            // passes 45. PvpRank 30 against EnemyRank 45 gives upgrank 0 and passes 30.
            int oldrank=Singleton<GameDataManager>.Instance.PvpRank;
            int upgrank=0;
            if(oldrank>Singleton<PvpManager>.Instance.EnemyRank){
                upgrank=oldrank-Singleton<PvpManager>.Instance.EnemyRank;
                oldrank=Singleton<PvpManager>.Instance.EnemyRank;
            }
            Window<WndPvpVictory>.Instance.Init(Singleton<GameDataManager>.Instance.MaxPvpRank,oldrank,upgrank,Singleton<GameDataManager>.Instance.PvpSucceedAward);
        }

        /// <summary>
        /// Same as the win path but with the failure award. The same PvpPower is deducted on both
        /// outcomes.
        /// </summary>
        private void LosePvpEndSucceed(PB.HC_PVP_END ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpFaildAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;
            Window<WndPvpFailing>.Instance.Show();
        }

        /// <summary>
        /// Adds the win award and deducts power, then only shows the victory window without opening
        /// or initialising it.
        /// </summary>
        private void WinGetPvpAwardSucceed(PB.HC_UPDATE_BASE_ATTR ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpSucceedAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;
            Window<WndPvpVictory>.Instance.Show();
        }

        private void LoseGetPvpAwardSucceed(PB.HC_UPDATE_BASE_ATTR ret)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)Singleton<GameDataManager>.Instance.PvpFaildAward);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;
            Window<WndPvpFailing>.Instance.Show();
        }
    }
}
