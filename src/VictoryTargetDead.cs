/*
 * Holds a level at continue until every spawner has finished, then checks the configured target
 * type and ID for death on each update. While spawners are still running, it refreshes the
 * next-spawner arrow and target text and tracks the previous spawn point ID. Once they finish,
 * those HUD refreshes stop and only TargetIsDead runs.
 */
using BeldeVia.Deploy;
using BeldeVia.Data;
using UnityEngine;
using Unit = BeldeVia.Unit;

namespace BeldeVia{
	/// <summary>
	/// 目标胜利过关类
	/// </summary>
	public class VictoryTargetDead : GameResult {

		/// <summary>
		/// 当前目标属性
		/// </summary>
		private VictoryTargetDeadProperty mCurProperty;
		private int mCurSpawnPointID;

		public VictoryTargetDead(ELevelType leveltype, GameResultProperty property) : base(leveltype, property) {
			mCurProperty = property as VictoryTargetDeadProperty;
		}

		public override bool Update(float fTick) {
			if( !base.Update(fTick) ) {
				return false;
			}
			
			if( !SpawnerManager.Instance.AllSpawnerFinished() ) {
				// Resets the result to continue on every tick that spawners remain, overriding any
				// other value it held.
				CurGameResult = EGameResultType.EGRT_Continue;
				ShowNextFightPointUI();
				ShowLevelTarget();
				// Stores CurPointID minus one when that is above zero and has changed. CurPointID
				// 3 stores 2, while CurPointID 1 leaves the field unchanged.
				if ( SpawnerManager.Instance.CurPointID - 1 > 0 && mCurSpawnPointID != SpawnerManager.Instance.CurPointID - 1 ) {
					mCurSpawnPointID = SpawnerManager.Instance.CurPointID - 1;

				}
				return true;
			}
			
			TargetIsDead(mCurProperty.TargetType , mCurProperty.TargetID);

			return true;
		}

		public override void OnDispose() {
			// The property is cleared here, so Update must not run after OnDispose.
			mCurProperty = null;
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
			if( WndCombat.Exist ) {
				// ELT_WuJin levels show title key 1190121 with a blank, space-padded body; other
				// types show the Outline HUDString under title key 1260002.
				if (LevelManager.Instance.LevelType == ELevelType.ELT_WuJin) {
					
					WndCombat.Instance.SetLevelTarget(Localization.Get("1190121"), string.Format("         {0}", string.Empty));
					
				} else {
					string content = DataContainer<string, Outline>.Instance.Items[Global.LevelID.ToString()].HUDString;
					WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(content));
				}
			}
		}
	}
}
