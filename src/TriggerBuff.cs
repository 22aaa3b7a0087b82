/*
 * Places an optional pooled model and effect at the spawn position. While units stand within the
 * trigger radius, it applies a buff to those of the configured type once per HurtInterval. The
 * timer runs only while the area is occupied and restarts when it empties. OnDispose releases the
 * effect and the model.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 施加buff触发器
    /// </summary>
    public class TriggerBuff : SpawnerTrigger
    {
        public override void InitTrigger(SpawnTriggerProperty property)
        {
            base.InitTrigger(property);
            // The property must be a TriggerBuffProperty, because the next line reads it and "as"
            // gives null for any other class.
            mCurProperty = CurTriggerProperty.Property as TriggerBuffProperty;
            if (!string.IsNullOrEmpty(mCurProperty.BuffPrefab))
            {
                mTriggerModel = Singleton<ObjectPoolManager>.Instance.GetPool(mCurProperty.BuffPrefab, 0).Spawn(true);
                mTriggerModel.transform.position = CurTriggerProperty.SpawnPosition;

                // The effect is only played on a spawned model, so an empty BuffPrefab also means
                // no effect.
                if (!string.IsNullOrEmpty(mCurProperty.BuffEffect))
                {
                    mTriggerEffect = Singleton<UEffectManager>.Instance.PlayEffect(mCurProperty.BuffEffect, mTriggerModel, true, true, null);
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fTick"></param>
        public override void UpdateTrigger(float fTick)
        {
            Unit[] units = Helper.Search(CurTriggerProperty.SpawnPosition, mCurProperty.TriggerArea, LayerMask.GetMask("LocalPlayer") | LayerMask.GetMask("Role"),
                        new Transform[0], ECampType.EFT_Enemy, true, Vector3.zero, -1, true);
            if (units.Length != 0)
            {
                
                // Time builds up whenever any unit is found, even one whose type will not match.
                mCurTime += fTick;
                if (mCurTime < mCurProperty.HurtInterval)
                    return;
                for (int i = 0; i < units.Length; i++)
                {
                    if (units[i].UnitType == mCurProperty.TriggerUnitType)
                    {
                        units[i].AddBuff(mCurProperty.BuffID);
                    }
                }
                // Subtracting keeps the overshoot. With an interval of 1.0 and ticks of 0.4, the
                // timer goes 0.4, 0.8, 1.2, the buff is applied, and 0.2 carries over.
                mCurTime -= mCurProperty.HurtInterval;

            }else
            {
                Reset();
            }
        }

        public override void OnDispose()
        {
            Reset();
            if(mTriggerEffect != null)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mTriggerEffect);
                mTriggerEffect = null;
            }
            if(mTriggerModel != null)
            {
                // Returned to the pool named by BuffPrefab, so that value must match the one used
                // in InitTrigger.
                Singleton<ObjectPoolManager>.Instance.GetPool(mCurProperty.BuffPrefab, 0).Unspawn(mTriggerModel);
                mTriggerModel = null;
            }
            base.OnDispose();
        }

        private void Reset()
        {
            mCurTime = 0;
        }

        private TriggerBuffProperty mCurProperty = null;
        private GameObject mTriggerModel = null;
        private UEffect mTriggerEffect = null;
        //伤害状态
        private bool mCanHurt = false;

        //当前时间
        private float mCurTime = 0;
    }
}
