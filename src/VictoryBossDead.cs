/*
 * Level result for a boss-kill level. Each tick that base.Update lets through, it refreshes the
 * arrow to the next fight point and the level target text, then checks whether the configured
 * monster is dead. It calls GameVictory once the result is Victory.
 */
using UnityEngine;
using BeldeVia.Deploy;
namespace BeldeVia
{
    /// <summary>
    /// 击杀Boss
    /// </summary>
    public class VictoryBossDead : GameResult
    {
        private VictoryBossDeadProperty mCurProperty;
        public VictoryBossDead(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            mCurProperty = property as VictoryBossDeadProperty;
            ShowLevelTarget();
        }
        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
            {
                return false;
            }
            // Until victory, the result is reset to Continue before TargetIsDead runs.
            if (CurGameResult != EGameResultType.EGRT_Victory)
            {
                CurGameResult = EGameResultType.EGRT_Continue;
                ShowNextFightPointUI();
                ShowLevelTarget();
                TargetIsDead(Unit.EUnitType.EUT_Monster, mCurProperty.TargetID);
            }
            // Checked after TargetIsDead, so a result that turns into Victory during this tick
            // triggers GameVictory on the same tick.
            if (CurGameResult == EGameResultType.EGRT_Victory)
            {
                GameVictory();
            }
            return true;
        }

        public override void OnDispose()
        {
            mCurProperty = null;
            base.OnDispose();
        }
        public override void ShowNextFightPointUI()
        {
            var temp = Singleton<SpawnerManager>.Instance.GetNextFightSpawner();
            if (!WndCombat.Exist || temp == null)
                return;
            var pos = Camera.main.WorldToScreenPoint(temp.CurProperty.SpawnProperty.SpawnPosition);
            // A point behind the camera projects with negative z and mirrored x and y, so they are
            // flipped back.
            if (pos.z < 0)
            {
                pos.x *= -1;
                pos.y *= -1;
            }
            pos.z = 0;
            var pos1 = Camera.main.WorldToScreenPoint(Singleton<UnitManager>.Instance.LocalPlayer.Position);
            pos1.z = 0;
            // Both points are flattened to the screen plane before the direction is taken; with
            // the spawner at (800, 300) and the player at (400, 300) the arrow direction is (1,
            // 0).
            WndCombat.Instance.ShowNextFightPlace((pos - pos1).normalized);
        }
        public override void HideNextFightPointUI()
        {
            if (!WndCombat.Exist)
                return;

            WndCombat.Instance.HideNextFightPlace();
        }
        /// <summary>
        /// 显示关卡目标
        /// </summary>
        public override void ShowLevelTarget()
        {
            if (!WndCombat.Exist)
                return;
            // Looks up the Outline row keyed by the current level ID and localizes its HUD string
            // as the target text.
            var content =  DataContainer<string, Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
            WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(content));
        }
    }
}
