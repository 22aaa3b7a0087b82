/*
 * Shows a newly obtained role. Show looks up the item record and follows its BagItemResID to the
 * ROLE data and the player property. It then sends messages asking other systems to swap the
 * displayed role and to turn off their role ArcBall, passing the preview camera along. The name
 * and the quality sprite are bound from the ROLE data. ResetPanel switches the display back to the
 * player's current role when it differs, then turns the role ArcBall back on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BeldeVia;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGetGoods_Role : BaseWndGetGoods<WndGetGoods_Role>
    {
        public override string PrefabName
        {
            get { return "WndGetGoods_Role"; }
        }

        private readonly string mFormatQuality = "ui_common_quality_{0}";

        private UISprite mSpriteQuality;
        private UILabel mLabelGoodsName;
        private ITEM_MAP mItemMap;
        private ROLE mRole;
        private PlayerProperty mPlayerProperty;
        private Camera mShowModeCam;
        private Camera mMainCam;

        protected override bool OnOpen()
        {
            return base.OnOpen();
        }

        public override void RegisterControl()
        {
            mSpriteQuality = Sprite("Sprite_Quality");
            mLabelGoodsName = Label("Label_GoodsName");
            mShowModeCam = Helper.Find(mWndObject.transform, "ShowModelCamera").GetComponent<Camera>();
            GameObject mCam = GameObject.FindWithTag("MainCamera");
            mMainCam = mCam.GetComponent<Camera>();
        }

        [Obsolete("")]
        public override void Show(List<string> itemmapids, List<int> itemnums){}

        public override void Show(string itemmapid, int num = 0)
        {
            mItemMap = DataContainer<string, ITEM_MAP>.Instance.Items[itemmapid];
            if (mItemMap == null)
            {
                return;
            }
            // An item with no BagItemResID has no role to show, so the window stays hidden.
            if (string.IsNullOrEmpty(mItemMap.BagItemResID))
            {
                return;
            }
            mRole = DataContainer<string, ROLE>.Instance.Items[mItemMap.BagItemResID];
            if (mRole == null)
            {
                return;
            }
            mPlayerProperty = Singleton<PropertyManager>.Instance.GetPlayerProperty(mItemMap.BagItemResID);
            ShowModel();
            DataBinding();
            Show();
        }

        private void ShowModel()
        {
            // The role change is sent before the ArcBall is disabled. Both go through MsgManager,
            // so the model itself is handled by whoever receives these messages.
            SendChangeRoleMsg(mPlayerProperty.ID);
            SendEnableRoleArcBallMsg(false);
        }
        private void SendEnableRoleArcBallMsg(bool enable)
        {
            var msg = new Message("UI_EnableRoleArcBall");
            msg.AddArg("Enable", enable);
            if (!enable)
            {
                // The preview camera is attached only when disabling. The enable message sent from
                // ResetPanel carries just the flag.
                msg.AddArg("Cam", mShowModeCam);
            }
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }
        private void SendChangeRoleMsg(string roleresid)
        {
            var msg = new Message("UI_ChangeRole");
            msg.AddArg("ID", roleresid);
            // The player's current weapon ResID is sent together with the role ID.
            msg.AddArg("WeaponID", Singleton<GameDataManager>.Instance.CurWeapon.ResID);
            Singleton<MsgManager>.Instance.SendMessage(msg);
        }

        private void DataBinding()
        {
            mLabelGoodsName.text = Localization.Get(mRole.Name);
            // A QualityValue of 3 gives the sprite name ui_common_quality_3.
            mSpriteQuality.spriteName = string.Format(mFormatQuality, mRole.QualityValue);
        }

        public override void ResetPanel()
        {
            // Nothing has been shown since the last reset, so there is no role to restore.
            if (mItemMap == null)
            {
                return;
            }
            mLabelGoodsName.text = string.Empty;
            //恢复上一个英雄
            if (!Singleton<GameDataManager>.Instance.CurRole.ResID.Equals(mPlayerProperty.ID))
            {
                SendChangeRoleMsg(Singleton<GameDataManager>.Instance.CurRole.ResID);
            }
            SendEnableRoleArcBallMsg(true);
            //数据恢复
            mItemMap = null;
            mRole = null;
            mPlayerProperty = null;
        }

        public override void OnButtonOkClick()
        {
            Hide();
        }
    }
}
