/*
 * Store entry for ordinary currency goods. On top of the base bindings it shows the VIP score
 * label. For players above VIP ID 1 buying a currency pack, it also shows a badge with the VIP
 * bonus for gold or diamond. The entry whose record ID is 8 also carries a rewarded-video button.
 * When the video is watched to the end, it grants 5000 gold through the same WndGetGoods popup as
 * purchases, stores the play time and swaps the button for a "Free after" countdown. Skipped or
 * failed views grant nothing, and other entries hide the video button.
 */
using Ads;
using UnityEngine;
using BeldeVia.Deploy;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace BeldeVia
{
    public class ItemDiamondGoldStore_NormalGoods : BaseItemDiamondGoldStore
    {
        private string mFormatGoodsDisocuntCardOverdue = "1340010";
        private string mFormatPurchaseRewardVipScore = "1340006";
        private UILabel mLabelGoodsRewardVipScore;
        private UILabel mLabelGoodsDiscount;
        private UILabel mLabelGoodsVipLevel;
        private UILabel mLabelGoodsVipReward;
        private UISprite mSpriteSaleBlock;
        private UILabel mLabelRemindTime;
        private UIButton mButtonPlayVideo;

        public ItemDiamondGoldStore_NormalGoods(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename = null) : base(data, owner, parent, rename)
        {
        }

        public override string PrefabName
        {
            get { return "ItemDiamondGoldStore_NormalGoods"; }
        }

        protected override void OnClicked(GameObject go)
        {
            base.OnClicked(go);
            string key = go.name;
            switch (key)
            {
                case "Button_PlayVideo":
                    PlayVideo();
                    break;
            }
        }

        protected override void RegisterControl()
        {
            base.RegisterControl();
            mLabelGoodsRewardVipScore = Label("Label_GoodsRewardVipScore");
            mLabelGoodsDiscount = Label("Label_GoodsDiscount");
            mSpriteSaleBlock = Sprite("Sprite_SaleBlock");
            mLabelGoodsVipLevel = Label("Label_Viplevel");
            mLabelGoodsVipReward = Label("Label_VipReward");
            mButtonPlayVideo = UButton("Button_PlayVideo");
            mLabelRemindTime = Label("Label_RemindTime");

        }
        #region PlayVideoButton

        private void PlayVideo()
        {
            // The placement is chosen by setting the static zoneId before the manager is asked.
            // Availability is checked through UnityAdsManager.CanShow.
            UnityAdsManager.zoneId = "rewardedVideo";
            UnityAdsManager unityAdsMgr = AdsManager.Instance as UnityAdsManager;
            if (unityAdsMgr.CanShow)
            {
                AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
            }
            else
            {
                // When no ad can be shown, a prompt box shows a localized message, and both of its
                // buttons only hide it. If the prompt window does not exist yet, it is opened
                // before being configured.
                if (Window<WndPromptBox>.Exist)
                {
                    Window<WndPromptBox>.Instance.SettingPanel("", Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide();}, () => { Window<WndPromptBox>.Instance.Hide();}, "确定");
                    Window<WndPromptBox>.Instance.Show();
                }
                else
                {
                    BeldeVia.Window<BeldeVia.WndPromptBox>.Instance.Open(true);
                    BeldeVia.Window<BeldeVia.WndPromptBox>.Instance.SettingPanel("", Localization.Get("1020015"), () => { Window<WndPromptBox>.Instance.Hide(); }, () => { Window<WndPromptBox>.Instance.Hide(); }, "确定");
                }
            }
        }

        private void UnityAdsCallback(ShowResult ret)
        {
            // Failed and Skipped end with no reward. Only Finished continues to PlayVideoSuccess.
            switch (ret)
            {
                //跳过（ Developers should not reward the player if the video is skipped. 跳过时开发者不应该奖励玩家）
                case ShowResult.Failed: //失败
                    break;
                case ShowResult.Skipped: //跳过
                    break;
                case ShowResult.Finished: //完成
                    PlayVideoSuccess();
                    break;
            }
        }

        //广告成功后
        private void PlayVideoSuccess()
        {
            // Grants the reward, then stores the play time under slot 1, the same argument
            // CanPlayVideo and GetRemaining take. Then it hides the button and shows the
            // countdown.
            GetAward();
            Singleton<GameDataManager>.Instance.SetLastPlayVideoTime(1);
            HidePlayVideoButton();
            SetRemindTime();
        }

        private void GetAward()
        {
            // The popup is given item "1" with 5000, the same id the gold purchase path shows.
            // AddGold below adds the 5000 gold itself.
            List<string> idlist = new List<string>();
            idlist.Add("1");
            List<int> numlist = new List<int>();
            numlist.Add(5000);
            WndGetGoods wz = Window<WndGetGoods>.Instance;
            wz.Push(idlist, numlist, false);
            Singleton<GameDataManager>.Instance.AddGold(5000);
        }
        #endregion

        protected override void DynamicDataBinding()
        {
            // Only record ID 8 keeps the video button. InitRemindTime decides whether it can be
            // used right now.
            if (this.data.ID != 8u)
            {
                HidePlayVideoButton();
            }
            else
            {
                InitRemindTime();
            }
            // Despite its name, this holds the entry's total currency, FixedNum + ExtraNum. 0
            // means no badge.
            uint vipDataResult = this.data.FixedNum + this.data.ExtraNum;
            // Needs mVipData, so this runs only after the VIP snapshot has been taken.
            if ((this.mVipData.ID > 1) && (vipDataResult > 0))
            {
                if (this.data.IsDiscountCard.Equals((uint)0))
                {
                    this.mSpriteSaleBlock.gameObject.SetActive(true);
                    this.mLabelGoodsVipLevel.text = this.mVipData.Name;
                    VipConfig_Privilege vip = null;
                    switch (((EStroePurchaseType)this.data.PurchaseSuccessRetType))
                    {
                        case EStroePurchaseType.Gold:
                            vip = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyGold);
                            if (vip != null)
                            {
                                // Flat rewards show "+500"; percentage rewards show "+10%".
                                this.mLabelGoodsVipReward.text = string.Format("+{0}{1}", vip.AddAmount, vip.AddType.Equals(EVipRewardType.Num) ? string.Empty : "%");
                            }
                            break;

                        case EStroePurchaseType.Diamond:
                            vip = Singleton<GameDataManager>.Instance.GetVipPrivilegeResultByType(EVipPrivilegeType.AddBuyDiamond);
                            if (vip != null)
                            {
                                this.mLabelGoodsVipReward.text = string.Format("+{0}{1}", vip.AddAmount, vip.AddType.Equals(EVipRewardType.Num) ? string.Empty : "%");
                            }
                            break;
                    }
                    // The badge is hidden when no privilege was found or the return type is
                    // neither gold nor diamond.
                    if (vip == null)
                    {
                        this.mSpriteSaleBlock.gameObject.SetActive(false);
                    }
                }
                else
                {
                    this.mSpriteSaleBlock.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mSpriteSaleBlock.gameObject.SetActive(false);
            }
        }

        protected override void DataBinding()
        {
            base.DataBinding();
            this.mLabelGoodsRewardVipScore.text = data.VipScore.Equals(0u) ? string.Empty : string.Format(Localization.Get(this.mFormatPurchaseRewardVipScore).Replace("$", "{0}"), this.data.VipScore);
        }

        protected override void OnPurchaseGoodsClick()
        {
            // Normal goods always go straight to the payment flow, with no bag check.
            ClickPurchaseGoods();
        }

        public void HidePlayVideoButton()
        {
            mButtonPlayVideo.gameObject.SetActive(false);
        }

        public void SetRemindTime()
        {
            // The label reads "Free after" followed by the value GetRemaining returns for slot 1.
            mLabelRemindTime.text = string.Format("{0} {1}", "Free after", Singleton<GameDataManager>.Instance.GetRemaining(1));
        }

        public void InitRemindTime()
        {
            // While slot 1 cannot play a video, the button is hidden and the wait is shown.
            // Otherwise the label is cleared.
            if (!Singleton<GameDataManager>.Instance.CanPlayVideo(1))
            {
                mButtonPlayVideo.gameObject.SetActive(false);
                mLabelRemindTime.text = string.Format("{0} {1}", "Free after", Singleton<GameDataManager>.Instance.GetRemaining(1));
            }
            else
            {
                mLabelRemindTime.text = string.Empty;
            }
        }
    }
}
