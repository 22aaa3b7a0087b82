/*
 * Runs a level that is lost when a total time runs out; Victory, a public method, is the only
 * place in this class that sets a win. While the level plays, it adds the level's Outline buffs to
 * the local player once. It also refreshes the spawner arrow and target text every tick, and sums
 * the tick values into a timer. That timer drives a flashing heartbeat effect and the time limit.
 * mCanAddBuff is reset when the base Update reports the local player dead, so the buffs are given
 * again on the next playing tick.
 */
using BeldeVia.Deploy;
using BeldeVia.Data;
using UnityEngine;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 突破胜利类
	/// </summary>
	public class VictoryOfTuPo : GameResult {
		
		private VictoryOfTuPoProperty mCurProperty;
		
		/// <summary>
		/// 当前计时器
		/// </summary>
		private float mCurTime;

		/// <summary>
		/// Whole second of mCurTime seen last; a change triggers ShowShanHong once per new second.
		/// </summary>
		private int mCurSecond;
		
		public VictoryOfTuPo(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryOfTuPoProperty;
			ShowLevelTarget();
		}

        private bool mCanAddBuff = true;

		public override bool Update(float fTick) {
			if( !base.Update(fTick) ) {
                if( CurGameResult == EGameResultType.EGRT_LocalPlayerDead ) {
                    mCanAddBuff = true;
                }
				return false;
			}

            // IsPlaying holds the buff step back until play begins, and clearing the flag stops
            // repeats.
            if( mCanAddBuff && IsPlaying ) {
                //加载buff
                foreach(string _item in DataContainer<string , Outline>.Instance.Items[Global.LevelID.ToString()].BuffID) {
                    UnitManager.Instance.LocalPlayer.AddBuff(_item);
                }
                mCanAddBuff = false;
            }
			
			ShowNextFightPointUI();

            ShowLevelTarget();
			
			// The timer only advances on ticks where the base Update returned true.
			mCurTime += fTick;
            // For mCurTime going from 10.9 to 11.02, the truncated second moves from 10 to 11, so
            // ShowShanHong runs with mCurSecond 11.
            if( (int)mCurTime != mCurSecond ) {
                mCurSecond = (int)mCurTime;
                ShowShanHong();
            }

			// A TotalTime of zero or less disables the limit. Setting EGRT_Lose here does not call
			// GameVictory.
			if ( mCurProperty.TotalTime > 0 &&  mCurTime > mCurProperty.TotalTime ) {
				CurGameResult = EGameResultType.EGRT_Lose;
			}

			return true;
		}
		
		public override void OnDispose() {
			mCurTime = 0;
			base.OnDispose();
		}
        /// <summary>
        /// 闪红心跳
        /// </summary>
        private void ShowShanHong() {
            // Fires on seconds 11, 22, 33 and so on. Second 0 never fires, since mCurSecond starts
            // at 0 and this runs only when the value changes.
            if( mCurSecond % 11 == 0 ) {
                UEffectManager.Instance.PlayEffect("Effect_shanhongxintiao",
                                                   UIManager.Instance.UIRoot,
                                                   1.5f,
                                                   EffectHitHandler);
                WndCombat.Instance.ShowDialog();
                
                AudioManager.Instance.Play("Audio_Heart", AudioManager.EAudioChannelMask.EACM_Effect1);
            }
        }
        /// <summary>
        /// Callback handed to PlayEffect; it destroys the effect it receives.
        /// </summary>
        public void EffectHitHandler(UEffect effect) {
            UEffectManager.Instance.DestroyEffect(effect);
        }

        /// <summary>
		/// 胜利
		/// </summary>
		public void Victory() {
			// Update itself never sets victory, so a win has to come through this call.
			CurGameResult = EGameResultType.EGRT_Victory;
			GameVictory();
		}
		
		/// <summary>
		/// 显示下一个出怪点路线
		/// </summary>
		public override void ShowNextFightPointUI() {
			Spawner spawner = SpawnerManager.Instance.GetNextFightSpawner();
			if( !WndCombat.Exist || spawner == null  ) {
				return;
			}
			
			Vector3 spawnerPosInScreen = Camera.main.WorldToScreenPoint(spawner.CurProperty.SpawnProperty.SpawnPosition);
			if( spawnerPosInScreen.z < 0 ) {
				spawnerPosInScreen.x *= -1;
				spawnerPosInScreen.y *= -1;
			}
			spawnerPosInScreen.z = 0;
			
			Vector3 playerPosInScreen = Camera.main.WorldToScreenPoint(UnitManager.Instance.LocalPlayer.Position);
			playerPosInScreen.z = 0;
			
			WndCombat.Instance.ShowNextFightPlace((spawnerPosInScreen - playerPosInScreen).normalized);
		}
		
		public override void HideNextFightPointUI() {
			if( WndCombat.Exist ) {
				WndCombat.Instance.HideNextFightPlace();
			}
		}
		
		public override void ShowLevelTarget() {
			if( WndCombat.Exist ) {
				string content = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()].HUDString;
				WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(content));
			}
		}
	}
}
