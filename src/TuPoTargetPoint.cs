/*
 * Shows a pooled marker at the spawn position and reports victory to the current game result
 * whenever a unit is found within the configured radius. InitTrigger spawns the marker, and
 * UpdateTrigger searches on each call. OnDispose returns the marker to the same pool.
 */
using UnityEngine;

namespace BeldeVia
{
    public class TuPoTargetPoint : SpawnerTrigger
    {

        #region Public Method

        public override void InitTrigger(SpawnTriggerProperty property)
        {
            base.InitTrigger(property);
            mCurProperty = CurTriggerProperty.Property as TuPoTargetPointProperty;
            mDropObject = Singleton<ObjectPoolManager>.Instance.GetPool("fx_ui_chuangsong",0).Spawn(true);
            mDropObject.transform.position = property.SpawnPosition;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fTick"></param>
        public override void UpdateTrigger(float fTick)
        {
            Unit[] units = Helper.Search(CurTriggerProperty.SpawnPosition, mCurProperty.TriggerRadius, LayerMask.GetMask("LocalPlayer") | LayerMask.GetMask("Role"),
                        new Transform[0], ECampType.EFT_Enemy, true, Vector3.zero, -1, true);
            if (units.Length > 0)
            {
                // The current game result must be a VictoryOfTuPo. Victory runs on each update in
                // which any unit is found.
                VictoryOfTuPo _victoryOfTuPo = Singleton<LevelManager>.Instance.CurGameResult as VictoryOfTuPo;
                _victoryOfTuPo.Victory();
            }
            
        }

        public override void OnDispose()
        {
            if (mDropObject != null)
            {
                // Uses the same pool key as InitTrigger, so the marker goes back to the pool it
                // came from.
                Singleton<ObjectPoolManager>.Instance.GetPool("fx_ui_chuangsong", 0).Unspawn(mDropObject);
                mDropObject = null;
            }
            base.OnDispose();
        }

        #endregion


        #region Private Field

        private TuPoTargetPointProperty mCurProperty = null;

        private GameObject mDropObject = null;
        #endregion
    }
}
