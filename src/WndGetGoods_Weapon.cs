/*
 * Shows a newly obtained weapon. Show follows the item record's BagItemResID to the WEAPON data
 * and its WeaponProperty. It then spawns the weapon's preview model from an object pool, binds it
 * to ArcBall on the Weapon layer, and fills the name and the quality sprite. ResetPanel unbinds
 * ArcBall, returns the model to its pool, and clears the pool reference and the looked-up data.
 */
using UnityEngine;
using System.Collections.Generic;
using BeldeVia;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGetGoods_Weapon : BaseWndGetGoods<WndGetGoods_Weapon>
    {
        public override string PrefabName
        {
            get { return "WndGetGoods_Weapon"; }
        }

        private readonly string mFormatQuality = "ui_common_quality_{0}";

        private UISprite mSpriteQuality;
        private UILabel mLabelGoodsName;
        private Transform mModeRoot;
        private ObjectPool mPool;
        private GameObject mUObject;
        private ITEM_MAP mItemMap;
        private WEAPON mWeapon;
        private WeaponProperty mWeaponProperty;
        private Camera mShowModelCam;

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }

        public override void RegisterControl()
        {
            mSpriteQuality = Sprite("Sprite_Quality");
            mLabelGoodsName = Label("Label_GoodsName");
            mModeRoot = Helper.Find(mWndObject.transform, "ModelRoot");
            mShowModelCam = Helper.Find(mWndObject.transform, "ShowModelCamera").GetComponent<Camera>();
        }

        public override void Show(List<string> itemmapids, List<int> itemnums){}

        public override void Show(string itemmapid, int num)
        {
            mItemMap = DataContainer<string, ITEM_MAP>.Instance.Items[itemmapid];
            if (mItemMap == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(mItemMap.BagItemResID))
            {
                return;
            }
            // A null or empty result at any of these lookups ends the call without showing the
            // window.
            mWeapon = DataContainer<string, WEAPON>.Instance.Items[mItemMap.BagItemResID];
            if (mWeapon == null)
            {
                return;
            }
            mWeaponProperty = Singleton<PropertyManager>.Instance.GetWeaponProperty(mItemMap.BagItemResID);
            ShowModel();
            DataBinding();
            Show();
        }

        private void ShowModel()
        {
            // The pool name is the property's Prefab with "_Show" appended, so a Prefab of Rifle
            // uses the pool Rifle_Show.
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(mWeaponProperty.Prefab + "_Show");
            mUObject = mPool.Spawn();
            mUObject.transform.localPosition = mModeRoot.position;
            // Identity rotation, so every weapon starts facing the same way before ArcBall rotates
            // it.
            mUObject.transform.localRotation = Quaternion.identity;
            mUObject.transform.localScale = Vector3.one;
            if (mUObject.GetComponent<CapsuleCollider>() == null)
            {
                mUObject.AddComponent<CapsuleCollider>();
            }
            // The collider is added only if missing, and its radius is set to 2 on every show.
            mUObject.GetComponent<CapsuleCollider>().radius = 2f;
            Singleton<ArcBall>.Instance.Bind(mUObject.transform, ArcBall.ERotateType.ERT_Y,
                mShowModelCam, LayerMask.GetMask("Weapon"), 0.5f, 0.9f, true, 10f);
        }

        private void DataBinding()
        {
            mLabelGoodsName.text = Localization.Get(mWeapon.Name);
            // A QualityValue of 2 gives ui_common_quality_2.
            mSpriteQuality.spriteName = string.Format(mFormatQuality, mWeapon.QualityValue);
        }

        public override void ResetPanel()
        {
            Singleton<ArcBall>.Instance.Unbind();
            mItemMap = null;
            mWeapon = null;
            mWeaponProperty = null;
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
                mUObject = null;
            }
            // Clearing mPool means a second ResetPanel call skips the unspawn above.
            mPool = null;
            mLabelGoodsName.text = string.Empty;
        }

        public override void OnButtonOkClick()
        {
            Hide();
        }
    }
}
