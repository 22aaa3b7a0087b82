/*
 * Lets a spawner point spawn once the local player walks into a scene trigger. InitTrigger hooks
 * an enter callback on the named object and arms it. The first qualifying entry sets the point's
 * spawn flag and ends the trigger for good.
 */
using UnityEngine;
using LitJson;

namespace BeldeVia
{
    public class AreaTriggerSpawnUnit
    {
        private GameObject mTriggerGameObject = null;

        private SpawnerPoint mTargetSpPoint = null;

        private bool mIsFinish = false;

        private bool mIsTriggered = false;

        public AreaTriggerSpawnUnit(string id, SpawnerPoint sp)
        {
            // Found by name. InitTrigger dereferences it, so an object with this name must exist
            // before InitTrigger runs.
            mTriggerGameObject = GameObject.Find(id);
            mTargetSpPoint = sp;
        }

        public bool IsTriggered { get { return mIsTriggered; } }

        public void InitTrigger()
        {
            UPhysicsAction uPhysicsAction = mTriggerGameObject.GetComponent<UPhysicsAction>();
            if (uPhysicsAction == null)
            {
                uPhysicsAction = mTriggerGameObject.AddComponent<UPhysicsAction>();
            }

            // This is a plain assignment, so any handler already on a reused component is
            // replaced.
            uPhysicsAction.OnTriggerEnterAction = OnTriggerEnter;
            mIsTriggered = true;
        }

        private void OnTriggerEnter(Collider collider, Transform transform)
        {
            // Entries before InitTrigger, or after the first success, are ignored.
            if (!mIsTriggered || mIsFinish)
                return;
            if (LayerMask.LayerToName(collider.transform.gameObject.layer) == "LocalPlayer" ||
                    LayerMask.LayerToName(collider.transform.gameObject.layer) == "Role")
            {
                UUnit unit = collider.transform.GetComponent<UUnit>();
                // The layer check is not enough on its own: the unit's owner must also be the
                // local player.
                if (unit != null && unit.Owner.UnitType.Equals(Unit.EUnitType.EUT_LocalPlayer))
                {
                    mTargetSpPoint.CurTimesCanSpawn = true;
                    mIsFinish = true;
                    Singleton<LevelManager>.Instance.CurGameResult.HideNextFightPointUI();
                }
            }

        }

    }
}
