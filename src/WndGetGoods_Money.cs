/*
 * Shows a popup for a currency or consumable reward. Show(itemmapid, num) looks up the item
 * record, and for a set of known item IDs it spawns a pooled 3D model that the player can spin
 * with the shared ArcBall controller, then fills the name and count labels. Each per-item helper
 * picks the model pool name and the icon sprite, and some also pick a fixed rotation, before
 * ShowModel and DataBinding run. ResetPanel unbinds the ArcBall, returns the spawned model to its
 * pool and clears the labels and per-show state, so the next Show starts from defaults.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeVia;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGetGoods_Money : BaseWndGetGoods<WndGetGoods_Money>
    {
        public override string PrefabName { get { return "WndGetGoods_Money"; } }

        private readonly string mFormatGetDes = "获得{0}";
        private readonly string mFormatGetCount = "+{0}";

        private string mGoodsDes = string.Empty;
        private string mModelName = string.Empty;
        /// <summary>
        /// Euler angles given to the model for gold, diamond, medical kit, cartridge bag and air
        /// strike. The other items keep mModeRotation, which starts at zero and is set back to zero
        /// by ResetPanel.
        /// </summary>
        private readonly Vector3 mDefaulltModeRotation = new Vector3(-4.629639f, -100.8186f, 28.82106f);
        private Vector3 mModeRotation = Vector3.zero;

        private UILabel mLabelGoodsNum;
        private UISprite mSpriteGoodsIcon;
        private UILabel mLabelGoodsName;
        private Transform mModeRoot;
        private ObjectPool mPool;
        private ITEM_MAP mItemMap;
        private Transform mEffectDiamond;
        private GameObject mUObject;
        private int mGoodsNum;
        private Camera mShowModelCam;

        public override void RegisterControl()
        {
            mLabelGoodsName = Label("Label_GoodsName");
            mModeRoot = Helper.Find(mWndObject.transform, "ModelRoot");
            mLabelGoodsNum = Label("Label_GoodsNum");
            mSpriteGoodsIcon = Sprite("Sprite_GoodsIcon");
            // Found once here. ShowModel passes this camera to ArcBall.Bind along with the Money
            // layer mask.
            mShowModelCam = Helper.Find(mWndObject.transform, "ShowModelCamera").GetComponent<Camera>();
            mEffectDiamond = Helper.Find(mModeRoot, "effect_huoquguang", true);
        }

        [Obsolete]
        public override void Show(List<string> itemmapids, List<int> itemnums) { }

        public override void Show(string itemmapid, int num = 0)
        {
            // If the record is null, the call ends here and the window is not shown.
            mItemMap = DataContainer<string, ITEM_MAP>.Instance.Items[itemmapid];
            if (mItemMap == null)
            {
                return;
            }
            mGoodsNum = num;
            // The name label's text is the localized text for key 1000041 followed by the item's
            // localized name.
            mGoodsDes = Localization.Get("1000041") + Localization.Get(mItemMap.Name);
            // Only the IDs listed below get a model and filled labels. Any other ID runs none of
            // the helpers, yet Show() below still opens the window.
            switch (mItemMap.ID)
            {
                case "1":
                    ShowGold();
                    break;
                case "2":
                    ShowDiamond();
                    break;
                case "3":
                    ShowPower();
                    break;
                case "4":
                    ShowExp();
                    break;
                case "73":
                    ShowMedicalKit();
                    break;
                case "74":
                    ShowCartridgeBag();
                    break;
                case "75":
                    ShowSummonAirStrike();
                    break;
                case "326":
                    ShowSweepTicket();
                    break;
                case "327":
                    ShowAchievementCoin();
                    break;
                case "328":
                    ShowGloryCoin();
                    break;
                case "332":
                    ShowSpecialCoin();
                    break;
            }
            Show();
        }

        private void ShowSpecialCoin()
        {
            mModelName = "Christmas_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_specialcoin";
            DataBinding();
            ShowModel();
        }

        private void ShowPower()
        {
            mModelName = "SD_Show";
            mSpriteGoodsIcon.spriteName = "ui_playerpower";
            DataBinding();
            ShowModel();
        }

        private void ShowGloryCoin()
        {
            mModelName = "DP_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_glorycoin";
            ShowModel();
            DataBinding();
        }

        private void ShowExp()
        {
            mModelName = "Exp_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_exp";
            ShowModel();
            DataBinding();
        }

        private void ShowAchievementCoin()
        {
            mModelName = "AchievementCoin_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_achievementcoin";
            ShowModel();
            DataBinding();
        }

        private void ShowSweepTicket()
        {
            mModelName = "DropSweepTicket_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_sweepticket";
            ShowModel();
            DataBinding();
        }

        private void ShowDiamond()
        {
            mModelName = "DropDiamond_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_diamond";
            // The rotation is set before ShowModel because ShowModel reads mModeRotation when it
            // places the spawned object.
            mModeRotation = mDefaulltModeRotation;
            ShowModel();
            DataBinding();
        }

        private void ShowGold()
        {
            mModelName = "DropGold_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_gold";
            mModeRotation = mDefaulltModeRotation;
            ShowModel();
            DataBinding();
        }

        private void ShowMedicalKit()
        {
            mModelName = "MedicalKit_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_medicalkit";
            mModeRotation = mDefaulltModeRotation;
            ShowModel();
            DataBinding();
        }

        private void ShowCartridgeBag()
        {
            mModelName = "CartridgeBag_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_cartridgebag";
            mModeRotation = mDefaulltModeRotation;
            ShowModel();
            DataBinding();
        }

        private void ShowSummonAirStrike()
        {
            mModelName = "SummonAirStrike_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_icon_s_summonairstrike";
            mModeRotation = mDefaulltModeRotation;
            ShowModel();
            DataBinding();
        }
        
        private void ShowModel()
        {
            // The pool is found by the model name the helper chose, so mModelName has to be set
            // first. The pool is kept in mPool so ResetPanel can return the object to it.
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(mModelName);
            mUObject = mPool.Spawn();
            // The model is placed at the root's world position (adding Vector3.zero changes
            // nothing) and given unit scale.
            mUObject.transform.localPosition = mModeRoot.position + Vector3.zero;
            mUObject.transform.localRotation = Quaternion.Euler(mModeRotation);
            mUObject.transform.localScale = Vector3.one;
            // A reused pooled object may still carry the collider added on an earlier show, so a
            // collider is added only when one is missing. Its radius is set to 2 every time.
            if (mUObject.GetComponent<CapsuleCollider>() == null)
            {
                mUObject.AddComponent<CapsuleCollider>();
            }
            mUObject.GetComponent<CapsuleCollider>().radius = 2f;
            // Binds the model to the ArcBall singleton for Y-axis rotation through the preview
            // camera and the Money layer. ResetPanel calls Unbind before the object goes back to
            // the pool.
            Singleton<ArcBall>.Instance.Bind(mUObject.transform, ArcBall.ERotateType.ERT_Y,
                mShowModelCam, LayerMask.GetMask("Money"), 0.5f, 0.9f, true, 10f);
        }

        private void DataBinding()
        {
            // Resizes the icon to match the sprite the helper just set, which is why every helper
            // assigns spriteName before it calls DataBinding.
            mSpriteGoodsIcon.MakePixelPerfect();
            mLabelGoodsName.text = mGoodsDes;

            // A num of 500 gives "+500", and a num of 0 gives "+0".
            mLabelGoodsNum.text = string.Format(mFormatGetCount, mGoodsNum);
        }

        public override void ResetPanel()
        {
            // Unbinding comes first, so ArcBall lets go of the model before it returns to the
            // pool.
            Singleton<ArcBall>.Instance.Unbind();
            mItemMap = null;
            mLabelGoodsName.text = string.Empty;
            mLabelGoodsNum.text = string.Empty;
            mLabelGoodsName.text = string.Empty;
            // This check covers the case where no model has been spawned yet. mPool itself is left
            // set.
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
                mUObject = null;
            }
            mGoodsDes = string.Empty;
            mModelName = string.Empty;
            mGoodsNum = 0;
            // The effect under the model root is switched off on every reset.
            mEffectDiamond.gameObject.SetActive(false);
            // Set back to zero so that items with no rotation of their own do not inherit the
            // default angles from an earlier show.
            mModeRotation = Vector3.zero;
        }

        public override void OnButtonOkClick()
        {
            Hide();
        }

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }
    }
}
