/*
 * Ends a level as won once a monster target dies, or as lost once a time limit runs out, and keeps
 * the combat HUD current while the level runs. The constructor reads its
 * VictoryOfLieShaXingDongProperty, fills the level-target text and picks a reward icon from the
 * level type. Each Update first defers to the base GameResult. Only when that returns true does it
 * refresh the next-spawner arrow and the target text, then check the target's death, then the time
 * limit. If the death check has already moved CurGameResult to victory, the timer branch, which
 * needs EGRT_Continue, is skipped in that same tick.
 */
using System;
using BeldeVia.Deploy;
using BeldeVia.Data;
using UnityEngine;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 猎杀行动类是一个为了任务而存在的Victory扩展出来的结束条件
	/// </summary>
	public class VictoryOfLieShaXingDong : GameResult {
		
		/// <summary>
		/// Cast with as, so it is null if another property type is passed; the later reads of
		/// TargetID and KillTargetTime assume it is not.
		/// </summary>
		private VictoryOfLieShaXingDongProperty mCurProperty;
		
		public VictoryOfLieShaXingDong(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryOfLieShaXingDongProperty;
			
			ShowLevelTarget();
			if( WndCombat.Exist ) {
				string icon = string.Empty;
                // Only these two level types get an icon; any other type passes an empty string to
                // SetGetType.
                if ( leveltype.Equals(ELevelType.ELT_LSXD) ) {
					icon = "ui_common_icon_s_diamond";
					
				} else if ( leveltype.Equals(ELevelType.ELT_KillBossGetSpecialCoin) ) {
					icon = "ui_common_icon_s_specialcoin";
				}
				
				WndCombat.Instance.SetGetType(icon);
			}
		}
		
		public override bool Update(float fTick) {
			// When the base Update returns false, nothing below runs this tick: no HUD refresh and
			// no win or loss checks.
			if( !base.Update(fTick) ) {
				return false;
			}
			
			ShowNextFightPointUI();

			ShowLevelTarget();

            CheckTargetIsDead();

            CheckMaxKillTargetTime();

			return true;
		}

        private void CheckCanUpdate() {
        }

		/// <summary>
		/// 检测目标是否死亡
		/// </summary>
        private void CheckTargetIsDead() {
            //胜利时不检测死亡
            if( CurGameResult != EGameResultType.EGRT_Victory ) {
                // Whether the target counted as dead is read back from CurGameResult right after
                // this call.
                TargetIsDead(Unit.EUnitType.EUT_Monster,mCurProperty.TargetID);
                if (CurGameResult == EGameResultType.EGRT_Victory) {
                    GameVictory();
                }
            }
        }

		/// <summary>
		/// 需要在最大时间内击杀目标 , 否则失败
		/// </summary>
        private int mresidueTime = 10 ;
        /// <summary>
        /// Runs only while the result is EGRT_Continue. In the last ten seconds it posts a
        /// countdown prompt each time the whole-second remainder changes, tracked in mresidueTime.
        /// For KillTargetTime 60 and CurPlayingTime 52.3, the remainder 7.7 truncates to 7 and the
        /// prompt shows 8. Because mresidueTime starts at 10, the first prompt, showing 10, comes
        /// once the remainder drops below 10. When play time reaches the limit, it sets EGRT_Lose
        /// and then calls GameVictory with that result already set.
        /// </summary>
        private void CheckMaxKillTargetTime() {
            if (CurGameResult == EGameResultType.EGRT_Continue) {
                if (mCurProperty.KillTargetTime - LevelManager.Instance.CurPlayingTime <= 10f 
                    && (int)(mCurProperty.KillTargetTime - LevelManager.Instance.CurPlayingTime) != mresidueTime) {
                    mresidueTime = (int)(mCurProperty.KillTargetTime - LevelManager.Instance.CurPlayingTime);
                    WndCombat.Instance.SetPromptMessage(Localization.Get("1420006").Replace("$" , (mresidueTime +1).ToString()));
                }
                if (LevelManager.Instance.CurPlayingTime >= mCurProperty.KillTargetTime) {
                    WndCombat.Instance.SetPromptMessage(Localization.Get("1420005"));
                    CurGameResult = EGameResultType.EGRT_Lose;
                    GameVictory();
                }
            }
        }
		
		public override void OnDispose() {
			base.OnDispose();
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
			// WorldToScreenPoint gives a negative z for points behind the camera; x and y are
			// negated then so the direction is not reversed.
			if( spawnerPosInScreen.z < 0 ) {
				spawnerPosInScreen.x *= -1;
				spawnerPosInScreen.y *= -1;
			}
			// z is zeroed on both points so the direction lies purely in screen space.
			spawnerPosInScreen.z = 0;
			
			Vector3 playerPosInScreen = Camera.main.WorldToScreenPoint(UnitManager.Instance.LocalPlayer.Position);
			playerPosInScreen.z = 0;
			
			// Only the unit direction from player to spawner is passed; normalized drops the
			// distance.
			WndCombat.Instance.ShowNextFightPlace((spawnerPosInScreen - playerPosInScreen).normalized);
		}
		
		public override void HideNextFightPointUI() {
			if( WndCombat.Exist ) {
				WndCombat.Instance.HideNextFightPlace();
			}
		}
		
		public override void ShowLevelTarget() {
			if( !WndCombat.Exist ) {
				return;
			}
			string content = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()].HUDString;
			WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(content));
		}
	}
}
