/*
 * Bag detail window that shows the bag's first item as a rotatable 3D model. DataBinding reads
 * that item's ITEM_MAP: type 0 spawns the weapon's show prefab from an object pool, and type 3
 * creates a show-player unit holding the current weapon. Either way it turns on that model's
 * camera and binds the model to ArcBall with ERT_Y. Reset turns both cameras off and destroys the
 * unit or returns the pooled object. OnOpen sets prompt-box callbacks that hide the model while a
 * prompt is shown and restore it afterwards.
 */
using UnityEngine;
using System;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndDiscountBag_WeaponRole : BaseWndDiscountBag<WndDiscountBag_WeaponRole>
    {
        public override string PrefabName
        {
            get
            {
                return "WndDiscountBag_WeaponRole";
            }
        }

        private PlayerProperty mPlayerProperty;
        private WEAPON mWeapon;
        private WeaponProperty mWeaponProperty;
        private Transform mRoleModeRoot;
        private Transform mWeaponModeRoot;
        private ObjectPool mPool;
        private GameObject mUObject;
        private Camera mShowRoleModelCam;
        private Camera mShowWeaponModelCam;
        private ITEM_MAP mItemMap;
        private Unit mPlayerUnit;

        protected override void RegisterControl()
        {
            base.RegisterControl();
            mWeaponModeRoot = Helper.Find(mWndObject.transform, "WeaponModelRoot");
            mRoleModeRoot = Helper.Find(mWndObject.transform, "RoleModelRoot");

            mShowRoleModelCam = Helper.Find(mWndObject.transform, "ShowRoleModelCamera").GetComponent<Camera>();
            mShowWeaponModelCam = Helper.Find(mWndObject.transform, "ShowWeaponModelCamera").GetComponent<Camera>();
        }

        protected override void Reset()
        {
            // Undoes DataBinding: the role unit is destroyed through UnitManager, or for a weapon
            // ArcBall is unbound and the object goes back to its pool. mItemMap is cleared so
            // EnableRoleOrMode does nothing until the next binding.
            base.Reset();
            mShowRoleModelCam.gameObject.SetActive(false);
            mShowWeaponModelCam.gameObject.SetActive(false);

            if (mPlayerProperty != null)
            {
                if (mPlayerUnit != null)
                {
                    Singleton<UnitManager>.Instance.DestroyUnit(mPlayerUnit);
                    mPlayerUnit = null;
                }
                mPlayerProperty = null;
            }

            if (mWeaponProperty != null)
            {
                Singleton<ArcBall>.Instance.Unbind();
                mWeapon = null;
                mWeaponProperty = null;
                if (mPool != null)
                {
                    mPool.Unspawn(mUObject);
                    mUObject = null;
                }
                mPool = null;
            }

            mItemMap = null;
        }


        protected override void DataBinding()
        {
            base.DataBinding();
            // Only ItemList[0] is used, so the list must not be empty; a TypeValue other than 0 or
            // 3 leaves both cameras off and shows no model.
            mItemMap = DataContainer<string, ITEM_MAP>.Instance[mDiscountBag.ItemList[0].DropID];
            if (mItemMap.TypeValue.Equals(0u))
            {
                mShowWeaponModelCam.gameObject.SetActive(true);
                mWeapon = DataContainer<string, WEAPON>.Instance.Items[mItemMap.BagItemResID];
                mWeaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(mItemMap.BagItemResID);
                // The model camera's viewport is tied to UICamera.currentCamera as it is when
                // binding runs.
                mShowWeaponModelCam.GetComponent<UIViewport>().sourceCamera = UICamera.currentCamera;
                ShowWeaponModel();
            }
            else if (mItemMap.TypeValue.Equals(3u))
            {
                mShowRoleModelCam.gameObject.SetActive(true);
                mPlayerProperty = Singleton<PropertyManager>.Instance.GetPlayerProperty(mItemMap.BagItemResID);
                mShowRoleModelCam.GetComponent<UIViewport>().sourceCamera = UICamera.currentCamera;
                ShowRoleModel();
            }
        }

        private void ShowWeaponModel()
        {
            // Pool key is the weapon prefab name plus "_Show"; Reset returns the spawned object to
            // this pool.
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(mWeaponProperty.Prefab + "_Show", 0);

            mUObject = mPool.Spawn(true);
            mUObject.transform.localPosition = mWeaponModeRoot.position;
            mUObject.transform.localRotation = Quaternion.identity;
            mUObject.transform.localScale = Vector3.one * 1.1f;
            
            // A collider is added if the prefab lacks one, and its radius set to 2, for the
            // ArcBall binding below that takes the Weapon layer mask.
            if (mUObject.GetComponent<CapsuleCollider>() == null)
            {
                mUObject.AddComponent<CapsuleCollider>();
            }
            mUObject.GetComponent<CapsuleCollider>().radius = 2f;
            Singleton<ArcBall>.Instance.Bind(mUObject.transform, ArcBall.ERotateType.ERT_Y,
                mShowWeaponModelCam, LayerMask.GetMask("Weapon"), 0.5f, 0.9f, true, 10f);
        }

        private void ShowRoleModel()
        {
            // Show unit in the friendly camp, placed at the role root and scaled 1.4; Reset
            // destroys it.
            mPlayerUnit = Singleton<UnitManager>.Instance.CreateUnit(Unit.EUnitType.EUT_ShowPlayer, ECampType.EFT_Friend, mPlayerProperty.ID, mRoleModeRoot.position, 0f, 1, 1, 0);
            mPlayerUnit.UObject.localScale = Vector3.one * 1.4f;
			mPlayerUnit.UObject.localRotation = Quaternion.identity;
            // The unit switches to the player's current weapon only when CurWeaponID is set.
            if (!string.IsNullOrEmpty(Singleton<GameDataManager>.Instance.CurWeaponID))
            {
                mPlayerUnit.SwitchWeapon(Singleton<GameDataManager>.Instance.CurWeaponID);
            }
            mPlayerUnit.EquipWeapon.SetPrincipleMode("_MODE_ALL");
			if(mPlayerUnit.UObject.GetComponent<CapsuleCollider>() == null)
			{
				mPlayerUnit.UObject.gameObject.AddComponent<CapsuleCollider>();
			}
			mPlayerUnit.UObject.GetComponent<CapsuleCollider>().radius = 2f;
			// Binds with the Weapon and Role layers, since the unit carries a weapon as well as
			// the role model.
			Singleton<ArcBall>.Instance.Bind(mPlayerUnit.UObject, ArcBall.ERotateType.ERT_Y,
                mShowRoleModelCam, LayerMask.GetMask("Weapon", "Role"), 0.5f, 0.9f, true, 10f);
        }


        protected override bool OnOpen()
        {
            // Both callbacks are assigned before base.OnOpen runs.
            OnShowWndPromtBox = () =>
                {
                    EnableRoleOrMode(false);
                };
            OnHideWndPromtBox = () =>
                {
                    EnableRoleOrMode(true);
                };
            return base.OnOpen();
        }

        private void EnableRoleOrMode(bool enable = true)
        {
            // mItemMap is null before binding and after Reset, so there is then no model to
            // toggle.
            if (mItemMap == null)
            {
                return;
            }

            if (mItemMap.TypeValue.Equals(0u))
            {
                if (mUObject != null)
                {
                    mUObject.SetActive(enable);
                }
            }
            else if (mItemMap.TypeValue.Equals(3u))
            {
                if (mPlayerUnit != null)
                {
                    mPlayerUnit.UObject.gameObject.SetActive(enable);
                }
            }
        }
    }
}
