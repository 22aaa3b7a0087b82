/*
 * Ends a level as a win when play time reaches a survival time or when the kill count reaches a
 * total, whichever a tick sees first. The constructor fills the target text and picks a reward
 * icon from the level type. After the base GameResult lets it through, Update refreshes the
 * spawner arrow and target text and shows a whole-second countdown over the last ten seconds.
 * Unlike the timer in VictoryOfLieShaXingDong, running out the clock here counts as victory.
 */
using System;
using BeldeVia.Deploy;
using BeldeVia.Data;
using UnityEngine;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 战斗本能类是一个为了任务而存在的Victory扩展出来的结束条件
	/// </summary>
	public class VictoryOfZhanDouBenNeng : GameResult {
		
		private VictoryOfZhanDouBenNengProperty mCurProperty;
		
		public VictoryOfZhanDouBenNeng(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryOfZhanDouBenNengProperty;
			ShowLevelTarget();
			
			if( WndCombat.Exist ) {
				string icon = string.Empty;
                if ( leveltype.Equals(ELevelType.ELT_ZDBN) ) {
					icon = "ui_common_icon_s_diamond";
					
				} else if ( leveltype.Equals(ELevelType.ELT_KillMonsterGetSpecialCoin) ) {
					icon = "ui_common_icon_s_specialcoin";
				}
				
				WndCombat.Instance.SetGetType(icon);
			}
		}
		
		/// <summary>
		/// Last whole-second remainder shown. Because it starts at 10, the first prompt, reading
		/// 10, appears once fewer than 10 seconds remain.
		/// </summary>
		private int mresidueTime = 10 ;
		public override bool Update(float fTick) {
			if( !base.Update(fTick) ) {
				return false;
			}
			
			ShowNextFightPointUI();

			ShowLevelTarget();
			
			// With SurvivalTime 90 and CurPlayingTime 84.6, the remainder 5.4 truncates to 5,
			// differs from the stored value, and the prompt shows 6.
			if( mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime <= 10f 
		           && (int)(mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime) != mresidueTime) {
                mresidueTime = (int)(mCurProperty.SurvivalTime - LevelManager.Instance.CurPlayingTime);
                WndCombat.Instance.SetPromptMessage(Localization.Get("1420006").Replace("$" , (mresidueTime+1).ToString()));
			}

			// The time check comes first, so when both conditions hold in one tick the time-up
			// prompt is shown as well.
			if( LevelManager.Instance.CurPlayingTime >= mCurProperty.SurvivalTime ) {
				WndCombat.Instance.SetPromptMessage(Localization.Get("1420005"));
				CurGameResult = EGameResultType.EGRT_Victory;
				GameVictory();
			} else  if( LevelManager.Instance.CurKills >= mCurProperty.TotalKill ) {
				CurGameResult = EGameResultType.EGRT_Victory;
				GameVictory();
			}

			return true;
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
			if( !WndCombat.Exist ) {
				return;
			}
			string contentColor = string.Empty;
			string content = string.Empty;
			if ( mCurProperty.TotalKill - Singleton<LevelManager>.Instance.CurKills <= 5 ) {
				contentColor = string.Format("[ff0000]{0}[-]", Singleton<LevelManager>.Instance.CurKills);
			} else {
				contentColor = Singleton<LevelManager>.Instance.CurKills.ToString() ;
			}

			// The target body is just the localized HUDString of the level's Outline row.
			content = string.Format("{0}",Localization.Get(DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()].HUDString));
            WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), content);
		}
	}
}
