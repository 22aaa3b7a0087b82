/*
 * Base trigger that holds a trigger property and an alive flag; InitTrigger stores the property,
 * UpdateTrigger does nothing here, and OnDispose drops the property, all virtual so subclasses can
 * extend them.
 */
using UnityEngine;

namespace BeldeVia
{
    public class SpawnerTrigger
    {
        //触发器属性
        private SpawnTriggerProperty mCurTriggerProperty;

        //是否存活
        private bool mIsAlive = true;

        public bool IsAlive
        {
            get { return mIsAlive ; }
            set { mIsAlive = value; }
        }

        public SpawnTriggerProperty CurTriggerProperty
        {
            get { return mCurTriggerProperty; }
        }

        public virtual void InitTrigger(SpawnTriggerProperty property)
        {
            mCurTriggerProperty = property;
        }

        public virtual void UpdateTrigger(float fTick)
        {
            
        }

        /// <summary>
        /// CurTriggerProperty returns null after this.
        /// </summary>
        public virtual void OnDispose()
        {
            mCurTriggerProperty = null;
        }
    }
}
