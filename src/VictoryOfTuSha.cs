/*
 * Wins a level once the level's kill count reaches a configured total. Meanwhile it keeps the
 * combat HUD showing the next spawner direction and a kills-so-far over total line. Update defers
 * to the base GameResult first and does nothing else when that returns false. ShowFightPointInfo
 * and HideFightPointInfo switch spawner updates off and on. ShowTip posts prompts at a few
 * remaining-kill counts, and schedules CloseTip to clear each one only if it is still the message
 * shown.
 */
using System;
using BeldeVia.Deploy;
using BeldeVia.Data;
using UnityEngine;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 屠杀部分类
	/// </summary>
	public class VictoryOfTuSha : GameResult {
		
		private VictoryOfTuShaProperty mCurProperty;
		private int mCurKill;
        private bool alreadyshow = false;
		
		public VictoryOfTuSha(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryOfTuShaProperty;
			ShowLevelTarget();
		}
		
		public override bool Update(float fTick) {
			if( !base.Update(fTick) ) {
				return false;
			}
			
			ShowNextFightPointUI();

            ShowLevelTarget();

			// The count is LevelManager.CurKills, not a local counter; a TotalKill of 0 wins on
			// the first tick that gets past the base check.
			if( LevelManager.Instance.CurKills >= mCurProperty.TotalKill ) {
				CurGameResult = EGameResultType.EGRT_Victory;
				GameVictory();
			}

			return true;
		}
		
		public override void OnDispose() {
			mCurKill = 0;
			base.OnDispose();
		}
		
		public override void ShowFightPointInfo() {
			// Pauses spawner updates while the fight point info shows; HideFightPointInfo resumes
			// them.
			SpawnerManager.Instance.SetCanUpdate(false);
		}

		public override void HideFightPointInfo() {
			SpawnerManager.Instance.SetCanUpdate(true);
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
		
		/// <summary>
		/// 关卡目标 任务显示
		/// </summary>
		public override void ShowLevelTarget() {//当前击杀数/总击杀数
			if( WndCombat.Exist ) {
				string contentColor = string.Empty;
				// Turns the count red with [ff0000]...[-] tags when five or fewer kills remain.
				// With TotalKill 30 and CurKills 26, the line reads the localized HUD text, a red
				// 26, then /30.
				if ( mCurProperty.TotalKill - LevelManager.Instance.CurKills <= 5 ) {
					contentColor = string.Format("[ff0000]{0}[-]", LevelManager.Instance.CurKills);
				} else {
					contentColor = LevelManager.Instance.CurKills.ToString() ;
				}
				
				string content = string.Format("{0}  {1}/{2}",Localization.Get(DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()].HUDString), contentColor, mCurProperty.TotalKill);
				WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), content);
			}
		}
		
		/// <summary>
		/// Timer callback: param[0] is the text the prompt was set to. The prompt is cleared only
		/// if the label still shows that text, so a newer prompt is not wiped.
		/// </summary>
		public void CloseTip(params object[] param) {
			string str = param[0].ToString();
			if( str.Equals(WndCombat.Instance.LabelMessage.text)) {
				WndCombat.Instance.SetPromptMessage(string.Empty);
			}
		}
		
		public void ShowTip() {
            // For totals of 40 or more, a prompt also fires when kills equal half the total,
            // truncated. TotalKill 45 gives (int)22.5 = 22 kills, and the prompt shows 23
            // remaining.
            if (mCurProperty.TotalKill >= 40 && LevelManager.Instance.CurKills == (int)(mCurProperty.TotalKill * 0.5f)) {
                WndCombat.Instance.SetPromptMessage(Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				TimerManager.Instance.AddTimer(3, false, 0, CloseTip, Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
			}
			
			// Prompts when exactly 1, 3, 5 or 10 kills remain. Each case replaces $ with the
			// remainder and schedules CloseTip with a timer of 3, passing the same text.
			switch( mCurProperty.TotalKill - LevelManager.Instance.CurKills ) {
			case 1:
				WndCombat.Instance.SetPromptMessage(Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				TimerManager.Instance.AddTimer(3, false, 0, CloseTip, Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				break;
			case 3:
				WndCombat.Instance.SetPromptMessage(Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				TimerManager.Instance.AddTimer(3, false, 0, CloseTip, Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				break;
			case 5:
				WndCombat.Instance.SetPromptMessage(Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				TimerManager.Instance.AddTimer(3, false, 0, CloseTip, Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				break;
			case 10:
				WndCombat.Instance.SetPromptMessage(Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				TimerManager.Instance.AddTimer(3, false, 0, CloseTip, Localization.Get("1420003").Replace("$", (mCurProperty.TotalKill - LevelManager.Instance.CurKills).ToString()));
				break;
			}
		}
	}
}
