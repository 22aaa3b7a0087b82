/*
 * Spawns one pickup in the scene from a SpawnerDropProperty: it resolves the item from the data
 * tables, takes a pooled prefab, places it at a random point around the spawn position, and gives
 * it a trigger sphere and a drop effect. Each Update call bobs the object between two heights.
 * When a unit of the configured target type touches the trigger, OnTriggerEnter applies the
 * pickup, either a weapon switch or a treasure collection, and raises IsDispose. The owner polls
 * IsDispose and then calls OnDispose, which returns the object to its pool and destroys the
 * effect; the constructor also hands OnDispose to TimerManager as a callback.
 */
using UnityEngine;

namespace BeldeVia
{
    public class SpawnerDrop
    {
        //掉落物
        private GameObject mDropObject;
        //掉落物ID
        private string mDropID = System.String.Empty;
        //掉落属性
        private SpawnerDropProperty mCurProperty;
        //掉落物特效
        private UEffect mEffect;
        //是否销毁
        private bool mIsDispose = false;
        /// <summary>
        /// Key of the object pool the drop is taken from and returned to; it stays null if the
        /// constructor returns early.
        /// </summary>
        private string mPrefabName = null;
        //掉落高度
        private float mMaxHeight = 2.5f;
        //掉落最小高度
        private float mMinHeight = 0.5f;
        //高度加减
        private float mFixAddHeight = 0.02f;

        public SpawnerDrop(SpawnerDropProperty sdp)
        {
            // Keeps the very object the caller passed in, so the level and effect written into it
            // below are visible to the caller too; OnDispose clears this reference.
            mCurProperty = sdp;

            // 掉物品坐标
            Vector3 position = Vector3.zero;
            // Random.Range with floats includes both ends, so x and z each land within SpawnArea
            // of the spawn position: with SpawnArea 3 and SpawnPosition.x 10, x falls between 7
            // and 13, and SpawnArea 0 gives exactly the spawn point. Height is not randomized.
            position.x = Random.Range(-sdp.SpawnArea, sdp.SpawnArea) + sdp.SpawnPosition.x;
            position.z = Random.Range(-sdp.SpawnArea, sdp.SpawnArea) + sdp.SpawnPosition.z;
            position.y = sdp.SpawnPosition.y;

            switch (mCurProperty.DropObjectType)
            {
                case EDropObjectType.EDOT_Weapon:
                    {
                            //武器掉落判断最大星级
                    mDropID = Singleton<GameDataManager>.Instance.GetBestWeaponIdThanNow(mCurProperty.DropObjectID);
                    // GetBestWeaponIdThanNow receives the whole DropObjectID list, and the id it
                    // returns, not an entry of that list, is used for every lookup and at pickup.
                    // An empty result ends the constructor before spawning or the timer, so
                    // mDropObject stays null, which Update and OnDispose both check.
                    if (string.IsNullOrEmpty(mDropID))
                    {
                        UnityEngine.Debug.LogWarning("drop weapon id is null");
                        return;
                    }

                    Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[mDropID];
                    // Level and drop effect are overwritten in the shared property from the
                    // tables, so the effect played further down comes from the weapon row rather
                    // than from the configured value.
                    mCurProperty.DropObjectLV = (int)data.GrowthInfo.Level;
                    mCurProperty.DropObjectEffect = DataContainer<string, Deploy.WEAPON>.Instance.Items[data.BagItemResID].DropEffect;

                    uint starlevel = DataContainer<string, Deploy.WEAPON>.Instance.Items[data.BagItemResID].StarLevelGrowthIndex;
                    // The prefab comes from the star-growth row the weapon points at, so weapons
                    // sharing a star index share one prefab and one pool.
                    Deploy.WEAPON_GROWTH_STAR starweapon = DataContainer<uint, Deploy.WEAPON_GROWTH_STAR>.Instance.Items[starlevel];
                    mPrefabName = starweapon.Prefab;
                    }
                    break;
                case EDropObjectType.EDOT_BaoXiang:
                    {
                        //宝箱
                        if (mCurProperty.DropObjectID.Count == 0)
                        {
                            UnityEngine.Debug.LogWarning("drop baoxiang id is null");
                            return;
                        }

                        // Only the first id is used and any further entries are ignored; the
                        // lookups below read the WEAPON table with the item's BagItemResID, the
                        // same way as for weapons.
                        mDropID = mCurProperty.DropObjectID[0];
                        Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[mDropID];
                        mCurProperty.DropObjectLV = (int)data.GrowthInfo.Level;
                        mCurProperty.DropObjectEffect = DataContainer<string, Deploy.WEAPON>.Instance.Items[data.BagItemResID].DropEffect;

                        uint starlevel = DataContainer<string, Deploy.WEAPON>.Instance.Items[data.BagItemResID].StarLevelGrowthIndex;
                        Deploy.WEAPON_GROWTH_STAR starweapon = DataContainer<uint, Deploy.WEAPON_GROWTH_STAR>.Instance.Items[starlevel];
                        mPrefabName = starweapon.Prefab;                        
                    }
                    break;
            }

            // 实例化掉落物
            mDropObject = Singleton<ObjectPoolManager>.Instance.GetPool(mPrefabName, 0).Spawn(true);
            mDropObject.transform.position = position;

            SphereCollider sphere = mDropObject.GetComponent<SphereCollider>();
            if (sphere == null)
            {
                sphere = mDropObject.AddComponent<SphereCollider>();
            }
            // A trigger sphere of radius 2, centred one unit above the pivot, so units set off the
            // pickup without being physically blocked by it.
            sphere.radius = 2;
            sphere.center = Vector3.up;
            sphere.isTrigger = true;

            UPhysicsAction physicsAction = mDropObject.GetComponent<UPhysicsAction>();
            if (physicsAction == null)
            {
                physicsAction = mDropObject.AddComponent<UPhysicsAction>();
            }
            // Plain assignment replaces any handler left by a previous drop that used this pooled
            // object, so only this instance reacts to touches.
            physicsAction.OnTriggerEnterAction = OnTriggerEnter;

            // 播放物品特效
            if (!string.IsNullOrEmpty(sdp.DropObjectEffect))
            {
                // Reads sdp.DropObjectEffect after the switch may have replaced it; a null or
                // empty value means no effect is played.
                mEffect = Singleton<UEffectManager>.Instance.PlayEffect(sdp.DropObjectEffect, mDropObject.transform.position, Quaternion.identity, true, true, null);
            }

            // Registers OnDispose as a TimerManager callback with 30 as the first argument; the
            // params object[] signature lets it accept whatever arguments the timer passes.
            Singleton<TimerManager>.Instance.AddTimer(30, false, 0, OnDispose);
        }

        public bool IsDispose
        {
            get
            {
                return mIsDispose;
            }
        }

        /// <summary>
        /// Called by the manager for each drop not yet disposed; it does nothing when the
        /// constructor returned before spawning.
        /// </summary>
        public void Update(float fTick)
        {
            if (mDropObject == null)
            {
                return;
            }

            // Example: starting at y 0.5, the object rises 0.02 per call. On the first call with y
            // at or above 2.5 the step becomes -0.02, and once y is 0.5 or lower, Abs makes it
            // +0.02 again.
            if (mDropObject.transform.position.y >= mMaxHeight)
            {
                mFixAddHeight *= -1;
            }
            else if (mDropObject.transform.position.y <= mMinHeight)
            {
                mFixAddHeight = Mathf.Abs(mFixAddHeight);
            }
            mDropObject.transform.position = new Vector3(mDropObject.transform.position.x,
                mDropObject.transform.position.y + mFixAddHeight,
                mDropObject.transform.position.z);
        }

        /// <summary>
        /// Releases the pooled object and, if one was played, the effect, then marks the drop
        /// disposed and drops the property reference. It can be reached from the timer, from the
        /// manager's Update or from the manager's Destroy.
        /// </summary>
        public void OnDispose(params object[] obj)
        {
            if (mDropObject != null)
            {
                if (mEffect != null)
                {
                    Singleton<UEffectManager>.Instance.DestroyEffect(mEffect);
                }

                Singleton<ObjectPoolManager>.Instance.GetPool(mPrefabName, 0).Unspawn(mDropObject);
            }

            mIsDispose = true;
            mCurProperty = null;
        }

        /// <summary>
        /// Callback from UPhysicsAction. A touch counts only for colliders on the LocalPlayer or
        /// Role layers whose UUnit owner has exactly the property's TargetType; anything else is
        /// ignored.
        /// </summary>
        private void OnTriggerEnter(Collider collider, Transform transform)
        {
            if (LayerMask.LayerToName(collider.transform.gameObject.layer) == "LocalPlayer" ||
                LayerMask.LayerToName(collider.transform.gameObject.layer) == "Role")
            {
                UUnit p = collider.transform.GetComponent<UUnit>();
                if (p != null && p.Owner.UnitType.Equals(mCurProperty.TargetType))
                {
                    switch (mCurProperty.DropObjectType)
                    {
                        case EDropObjectType.EDOT_Weapon:
                            {
                                // A unit whose owner has CAttrib set does not take the weapon; the
                                // drop stays in the scene and can be triggered again.
                                if (p.Owner.CAttrib != null)
                                {
                                    mIsDispose = false;
                                    return;
                                }

                                Deploy.ITEM_MAP data = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[mDropID];
                                if (!string.IsNullOrEmpty(data.BGM))
                                    Singleton<AudioManager>.Instance.Play(data.BGM, 3);

                                // Gives the unit the item's weapon resource id, tagged as a
                                // pickup, with the level and magazine values from the item's
                                // growth info.
                                p.Owner.SwitchWeapon(data.BagItemResID,
                                    Unit.ESwitchWeaponType.ESWT_Pickup,
                                    (int)data.GrowthInfo.Level,
                 (int)data.GrowthInfo.MagazineBullets, (int)data.GrowthInfo.MaxMagazineNum);
                                Singleton<UEffectManager>.Instance.PlayEffect("fx_huoshenpao_shiqutexio", p.Owner.UObject.gameObject, true, true, p.Owner.EffectHitHandler);

                                // In the teaching level, the hint pointing at the weapon pickup is
                                // hidden once the weapon is taken.
                                if (Singleton<LevelManager>.Instance.LevelType == ELevelType.ELT_Teach)
                                {
                                    Window<WndTeach>.Instance.HidePickWeaponPointUI();
                                }

                                // Setting the flag only marks the drop; the manager's next Update
                                // calls OnDispose to release it.
                                mIsDispose = true;
                            }
                            break;
                        case EDropObjectType.EDOT_BaoXiang:
                            {
                                // Adds one of mDropID to the collection held by the current game
                                // result, which is read here as a VictoryOfXunBao.
                                VictoryOfXunBao xunbao = Singleton<LevelManager>.Instance.CurGameResult as VictoryOfXunBao;
                                xunbao.AddCollection(mDropID, 1);
                                mIsDispose = true;
                            }
                            break;
                        default:
                            // Any other drop type is simply removed on touch with no effect on the
                            // unit.
                            mIsDispose = true;
                            break;
                    }
                }
            }
        }
    }
}
