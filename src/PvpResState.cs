/*
 * Runs the resource-PvP battle state. Enter registers four command names and loads the battle
 * scene behind the loading window. OnSceneLoadFinished starts the music, creates the participants
 * and prepares the fight. Commands start the fight, leave for the main city or end the battle.
 * Both end paths build a CH_END_RESCOMBAT report from PvpResManager's enemy and self data and send
 * it through AccountDataManager, passing WinPvpResSucceed and WinPvpResError as callbacks. Victory
 * first plays a win animation and lowers the music, then sends the report after a timer.
 */
using System.Collections.Generic;

namespace BeldeVia
{
    public class PvpResState : GameState
    {
        #region Implementation of GameState

        public EGameStateType StateType
        {
            get { return EGameStateType.EGST_PvpResState; }
        }

        public void Init()
        {

        }

        public void Destroy()
        {

        }

        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("CMD_STARTPVPRES", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPRESVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Register("CMD_PVPRESFAIL", OnMessage);

            Window<WndLoading>.Instance.SetRollTip(true);
            Window<WndLoading>.Instance.Open(true);
            Singleton<HelperAsynLoading>.Instance.LoadSceneAsyn("Map_PVP", OnSceneLoadFinished, 0.01f);
        }

        public void Exit()
        {
            Singleton<MsgManager>.Instance.Unregister("CMD_STARTPVPRES", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_ENTERMAINCITY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPRESVICTORY", OnMessage);
            Singleton<MsgManager>.Instance.Unregister("CMD_PVPRESFAIL", OnMessage);

            // Only the resource victory window is closed on leaving; the other windows opened
            // after loading are left as they are.
            Window<WndPvpResVictory>.Instance.Close();
        }

        public void Update(float fTick)
        {
            Singleton<HelperAsynLoading>.Instance.Update(fTick);

            Singleton<UnitManager>.Instance.Update(fTick);
            Singleton<DropThingManager>.Instance.Update(fTick);
        }

        public void FixedUpdate(float fTick)
        {
            // WndReady is ticked in FixedUpdate rather than Update, and only when it exists and is
            // visible.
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
                case "CMD_STARTPVPRES":
                    Singleton<PvpResManager>.Instance.StartFighting();
                    break;
                case "CMD_ENTERMAINCITY":
                    GameManager.Instance.Reset();
                    Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                // On victory the music volume drops to 0.3, and a one-shot timer restores it to 1
                // after 9.273 seconds. A separate 3-second timer calls GameWin to hide the win
                // window and send the report. If BgmSource is null, only the volume change is
                // skipped; the win sound and the report still happen.
                case "CMD_PVPRESVICTORY":
                    Singleton<PvpResManager>.Instance.GameWin();
                    Window<WndYouWin>.Instance.PlayAnim();
                    if (Singleton<AudioManager>.Instance.BgmSource != null)
                    {
                        Singleton<AudioManager>.Instance.BgmSource.volume = 0.3f;
 
                        Singleton<TimerManager>.Instance.AddTimer(9.273f, false, 0, (param) =>
                        {
                            Singleton<AudioManager>.Instance.BgmSource.volume = 1f;
                        });
                    }
                    Singleton<AudioManager>.Instance.Play("Audio_YouWin", (int)EAudioType.EAT_Cockpit);
                    Singleton<TimerManager>.Instance.AddTimer(3, false, 0, GameWin);
                    break;
                case "CMD_PVPRESFAIL":
                    // Defeat sends its report at once, with no animation, sound or delay.
                    GameLose();
                    break;
            }
        }

        private void OnSceneLoadFinished()
        {
            Singleton<UnitManager>.Instance.CreateUnit(
                Unit.EUnitType.EUT_Monster,
                ECampType.EFT_Enemy,
                "1",
                UnityEngine.Vector3.zero,
                180.0f
            );

            Singleton<UnitManager>.Instance.Destroy();

            Singleton<AudioManager>.Instance.Play("Audio_BGM_PVP", true);

            WndCombat.Instance.Open(false);
            Window<WndReady>.Instance.Open(false);

            // Participants are created before the loading window closes; PrepareFighting and
            // WndCombat.Show run after it closes.
            Singleton<PvpResManager>.Instance.CreateParticipator();

            Window<WndLoading>.Instance.Close();

            Singleton<PvpResManager>.Instance.PrepareFighting();
            WndCombat.Instance.Show();
        }

        #endregion

        /// <summary>
        /// The params object[] signature lets TimerManager call this directly. The report carries
        /// the win flag, IsRevenge as is_active_attack, the enemy's ID and name, a duanwei computed
        /// from the enemy's win count and rank, the enemy's rank value, the gold from this fight
        /// and the role info for both sides.
        /// </summary>
        public void GameWin(params object[] obj)
        {
            Window<WndYouWin>.Instance.Hide();
            Singleton<AudioManager>.Instance.Play("Audio_Account", (int)EAudioType.EAT_UI);


            PB.CH_END_RESCOMBAT msg = new PB.CH_END_RESCOMBAT();
            msg.is_win = true;
            msg.is_active_attack = Singleton<PvpResManager>.Instance.IsRevenge;
            msg.enemy_user_id = Singleton<PvpResManager>.Instance.EnemyData.mUser_id;
            msg.enemy_name = Singleton<PvpResManager>.Instance.EnemyData.mName;

            msg.enemy_duanwei = Singleton<GameDataManager>.Instance.PVPResDuanwei(Singleton<PvpResManager>.Instance.EnemyData.mWin, Singleton<PvpResManager>.Instance.EnemyData.mRank);
            msg.enemy_jifen = Singleton<PvpResManager>.Instance.EnemyData.mRankValue;
            msg.self_gold = Singleton<PvpResManager>.Instance.GetGold;

            msg.self_role.AddRange(Singleton<PvpResManager>.Instance.GetSelfRoleInfo());
            msg.enemy_role.AddRange(Singleton<PvpResManager>.Instance.GetEnemyRoleInfo());

            Singleton<AccountDataManager>.Instance.UpdatePVPResFightInfo(msg, WinPvpResSucceed, WinPvpResError);
        }

        /// <summary>
        /// Adds the returned pvp_gold, deducts PvpPower, opens the victory window and measures the
        /// gains against the self data stored before the fight. With a stored rank of 40 and a
        /// returned rank of 25, upRank is 15; an equal or worse returned rank gives 0. upJF is the
        /// returned jifen minus the stored rank value and can be negative.
        /// </summary>
        private void WinPvpResSucceed(PB.HC_END_RESCOMBAT data)
        {
            Singleton<GameDataManager>.Instance.AddPvpCoin((uint)data.pvp_gold);
            PlayerPowerManager.Instance.PlayerPower -= Singleton<GameDataManager>.Instance.PvpPower;


            Window<WndPvpResVictory>.Instance.Open(true);

            int selfRank = data.rank;

            int upRank = 0;
            if (selfRank < Singleton<PvpResManager>.Instance.PVPResSelfData.mRank)
            {
                upRank = Singleton<PvpResManager>.Instance.PVPResSelfData.mRank - selfRank;
            }

            int upJF = data.jifen - Singleton<PvpResManager>.Instance.PVPResSelfData.mRankValue;

            Window<WndPvpResVictory>.Instance.Init(Singleton<GameDataManager>.Instance.PVPResMaxRank, selfRank, upRank, data.pvp_gold, Singleton<PvpResManager>.Instance.GetGold, data.jifen, upJF, Singleton<GameDataManager>.Instance.GetPvpResDuanWei(data.num_win, data.rank));
        }

        /// <summary>
        /// Opens the victory window without calling Init, so no result figures are set on this
        /// path.
        /// </summary>
        private void WinPvpResError()
        {
            Window<WndPvpResVictory>.Instance.Open(true);
        }

        /// <summary>
        /// Sends the same report as GameWin with is_win false, but does not hide the win window or
        /// play the account sound.
        /// </summary>
        private void GameLose()
        {

            PB.CH_END_RESCOMBAT msg = new PB.CH_END_RESCOMBAT();
            msg.is_win = false;
            msg.is_active_attack = Singleton<PvpResManager>.Instance.IsRevenge;
            msg.enemy_user_id = Singleton<PvpResManager>.Instance.EnemyData.mUser_id;
            msg.enemy_name = Singleton<PvpResManager>.Instance.EnemyData.mName;

            msg.enemy_duanwei = Singleton<GameDataManager>.Instance.PVPResDuanwei(Singleton<PvpResManager>.Instance.EnemyData.mWin, Singleton<PvpResManager>.Instance.EnemyData.mRank);
            msg.enemy_jifen = Singleton<PvpResManager>.Instance.EnemyData.mRankValue;
            msg.self_gold = Singleton<PvpResManager>.Instance.GetGold;

            msg.self_role.AddRange(Singleton<PvpResManager>.Instance.GetSelfRoleInfo());
            msg.enemy_role.AddRange(Singleton<PvpResManager>.Instance.GetEnemyRoleInfo());

            Singleton<AccountDataManager>.Instance.UpdatePVPResFightInfo(msg, WinPvpResSucceed, WinPvpResError);
        }
    }
}
