/*
 * Level result for a survival challenge. Each tick that base.Update lets through, it refreshes the
 * next-fight arrow and the level target, shows a countdown prompt during the last ten seconds, and
 * declares victory once the playing time reaches SurvivalTime.
 */
using UnityEngine;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class VictoryOfChallenge : GameResult
    {
        private VictoryOfChallengeProperty mCurProperty;
        public VictoryOfChallenge(ELevelType leveltype, GameResultProperty property)
            : base(leveltype, property)
        {
            mCurProperty = property as VictoryOfChallengeProperty;

            ShowLevelTarget();
        }
        private float mCurTime=0;

        /// <summary>
        /// Last whole second shown in the countdown; starting at 10 keeps a remaining time of
        /// exactly 10.0 from showing a prompt.
        /// </summary>
        int mresidueTime=10;
        public override bool Update(float fTick)
        {
            if (!base.Update(fTick))
            {
                return false;
            }
            ShowNextFightPointUI();
            ShowLevelTarget();

            // Shows a prompt only when the truncated remaining time changes; with SurvivalTime 60
            // and playing time 50.3, the remaining 9.7 truncates to 9, which differs from 10, so
            // the prompt shows 10.
            if (mCurProperty.SurvivalTime - Singleton<LevelManager>.Instance.CurPlayingTime <= 10 &&
                (int)(mCurProperty.SurvivalTime - Singleton<LevelManager>.Instance.CurPlayingTime) != mresidueTime)
            {
                mresidueTime = (int)(mCurProperty.SurvivalTime - Singleton<LevelManager>.Instance.CurPlayingTime);
                // The "$" in the localized text is replaced with the remaining time plus one, so
                // 0.5 seconds left reads as 1.
                WndCombat.Instance.SetPromptMessage(Localization.Get("1420004").Replace("$", (mresidueTime + 1).ToString()));
            }
            // Reaching SurvivalTime shows the finish prompt, sets Victory and calls GameVictory.
            if (Singleton<LevelManager>.Instance.CurPlayingTime >= mCurProperty.SurvivalTime)
            {
                WndCombat.Instance.SetPromptMessage(Localization.Get("1420005"));
                CurGameResult = EGameResultType.EGRT_Victory;
                GameVictory();
            }
          return true;
        }


        public override void OnDispose()
        { 
            base.OnDispose();
        }

        public override void ShowNextFightPointUI()
        {
            var temp = Singleton<SpawnerManager>.Instance.GetNextFightSpawner();
            if (!WndCombat.Exist || temp == null)
                return;
            // A point behind the camera projects with negative z and mirrored x and y, so they are
            // flipped back before z is flattened for a screen-plane direction.
            var pos = Camera.main.WorldToScreenPoint(temp.CurProperty.SpawnProperty.SpawnPosition);
            if (pos.z < 0)
            {
                pos.x *= -1;
                pos.y *= -1;
            }
            pos.z = 0;
            var pos1 = Camera.main.WorldToScreenPoint(Singleton<UnitManager>.Instance.LocalPlayer.Position);
            pos1.z = 0;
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
            // Takes the target text from the Outline row keyed by the current level ID.
            var content = DataContainer<string, Outline>.Instance.Items[Data.Global.LevelID.ToString()].HUDString;
            WndCombat.Instance.SetLevelTarget(Localization.Get("1260002"), Localization.Get(content));
        }
    }
}
