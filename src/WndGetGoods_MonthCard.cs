/*
 * Shows the reward from a discount month card. Show(GoldDiamondStore) maps the card's reward type
 * to the gold or diamond item and forwards to Show(itemmapid, num). That overload spawns a pooled
 * gold or diamond model for ArcBall rotation and fills the name, count and remaining-days labels.
 * The card record is kept in mMonthcardInfo because both the count and the expiry lookup read it
 * later. ResetPanel unbinds ArcBall, returns the model to its pool, hides the diamond effect and
 * clears the stored card and the labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BeldeVia;
using BeldeVia.Deploy;

namespace BeldeVia
{
    public class WndGetGoods_MonthCard : BaseWndGetGoods<WndGetGoods_MonthCard>
    {
        public override string PrefabName { get { return "WndGetGoods_MonthCard"; } }

        private readonly string mFormatGetDes = "获得{0}";
        private readonly string mFormatGetCount = "+{0}";
        private readonly string mFormatRemainTime = "(月卡剩余时间:{0}天)";
        private string mGoodsDes = string.Empty;
        private string mModelName = string.Empty;

        private UILabel mLabelGoodsNum;
        private UISprite mSpriteGoodsIcon;
        private UILabel mLabelGoodsName;
        private UILabel mLabelRemainTime;
        private Transform mModeRoot;
        private ObjectPool mPool;
        private ITEM_MAP mItemMap;
        private Transform mEffectDiamond;
        private GameObject mUObject;
        private int mGoodsNum;
        private GoldDiamondStore mMonthcardInfo;
        private Camera mShowModelCam;

        public override void RegisterControl()
        {
            mLabelGoodsName = Label("Label_GoodsName");
            mModeRoot = Helper.Find(mWndObject.transform, "ModelRoot");
            mLabelGoodsNum = Label("Label_GoodsNum");
            mSpriteGoodsIcon = Sprite("Sprite_GoodsIcon");
            mLabelRemainTime = Label("Label_RemainTime");
            mShowModelCam = Helper.Find(mWndObject.transform, "ShowModelCamera").GetComponent<Camera>();
            mEffectDiamond = Helper.Find(mModeRoot, "effect_huoquguang", true);
        }

        [Obsolete]
        public override void Show(List<string> itemmapids, List<int> itemnums) { }

        public void Show(GoldDiamondStore monthcardinfo)
        {
            mMonthcardInfo = monthcardinfo;
            // Reward type 0 maps to item "1", which is handled as gold below. Any other value maps
            // to item "2", which is handled as diamond.
            string itemmapid = mMonthcardInfo.DiscountCardRewardType.Equals(0u) ? "1" : "2";
            int rewardcount = (int)mMonthcardInfo.DiscountCardRewardCount;
            Show(itemmapid, rewardcount);
        }

        public override void Show(string itemmapid, int num = 0)
        {
            mItemMap = DataContainer<string, ITEM_MAP>.Instance.Items[itemmapid];
            if (mItemMap == null)
            {
                return;
            }
            // The count is read from the stored card rather than from num, so mMonthcardInfo must
            // already have been set by Show(GoldDiamondStore).
            mGoodsNum = (int)mMonthcardInfo.DiscountCardRewardCount;
            mGoodsDes = Localization.Get("1000041") + Localization.Get(mItemMap.Name);
            switch (mItemMap.ID)
            {
                case "1":
                    ShowGold();
                    break;
                case "2":
                    ShowDiamond();
                    break;
            }
            Show();
        }

        private void ShowDiamond()
        {
            mModelName = "DropDiamond_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_zs";
            mSpriteGoodsIcon.gameObject.SetActive(true);
            // The glow effect is turned on only for diamonds, and ResetPanel turns it off again.
            mEffectDiamond.gameObject.SetActive(true);
            ShowModel();
            DataBinding();
        }

        private void ShowGold()
        {
            mModelName = "DropGold_Show";
            mSpriteGoodsIcon.spriteName = "ui_common_jb";
            mSpriteGoodsIcon.gameObject.SetActive(true);
            ShowModel();
            DataBinding();
        }

        private void ShowModel()
        {
            mPool = Singleton<ObjectPoolManager>.Instance.GetPool(mModelName);
            mUObject = mPool.Spawn();
            mUObject.transform.localPosition = mModeRoot.position + Vector3.zero;
            // The model takes mModeRoot's world rotation instead of a fixed set of angles.
            mUObject.transform.localRotation = mModeRoot.rotation;
            mUObject.transform.localScale = Vector3.one;
            if (mUObject.GetComponent<CapsuleCollider>() == null)
            {
                mUObject.AddComponent<CapsuleCollider>();
            }
            mUObject.GetComponent<CapsuleCollider>().radius = 2f;
            Singleton<ArcBall>.Instance.Bind(mUObject.transform, ArcBall.ERotateType.ERT_Y,
                mShowModelCam, LayerMask.GetMask("Money"), 0.5f, 0.9f, true, 10f);
        }

        private void DataBinding()
        {
            mLabelGoodsName.text = mGoodsDes;

            mLabelGoodsNum.text = string.Format(mFormatGetCount, mGoodsNum);

            // The expiry date is looked up by the card's ID each time the labels are bound.
            DateTime remaintime = Singleton<GameDataManager>.Instance.GetDiscountCardOverdueDate(mMonthcardInfo.ID);

            // The int cast truncates toward zero. With 29.8 days left the label shows 29, and
            // anything under one day, including an expiry already passed by 0.5 days, shows 0.
            int remaindays = (int)(remaintime - GameTimeManager.Instance.Now).TotalDays;

            mLabelRemainTime.text = string.Format(mFormatRemainTime, remaindays);
        }

        public override void ResetPanel()
        {
            Singleton<ArcBall>.Instance.Unbind();
            mItemMap = null;
            mMonthcardInfo = null;
            mLabelGoodsName.text = string.Empty;
            mLabelGoodsNum.text = string.Empty;
            mLabelGoodsName.text = string.Empty;
            // The unspawn is skipped when no model has been spawned.
            if (mPool != null)
            {
                mPool.Unspawn(mUObject);
                mUObject = null;
            }
            mGoodsDes = string.Empty;
            mModelName = string.Empty;
            mGoodsNum = 0;
            mEffectDiamond.gameObject.SetActive(false);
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
