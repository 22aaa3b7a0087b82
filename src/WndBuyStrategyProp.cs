/*
 * Pop-up for buying one combat prop during play. Opening it sets Time.timeScale to 0, turns off
 * the joystick and hides the combat prop effect; closing it turns the joystick and the effect back
 * on. SetWndInfo fills the panel for a prop index and decides whether the video button can be
 * used. Three routes grant props: a diamond purchase of the prop, a discount bundle of all three
 * props, and a finished rewarded video that starts a one-day cooldown. Each success closes the
 * window and pushes the reward to WndGetGoods, with combat input off until the OnGamePlay callback
 * runs.
 */
using Ads;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;

namespace BeldeVia
{
    public class WndBuyStrategyProp: Window<WndBuyStrategyProp>
    {
        public override string PrefabName
        {
            get { return "WndBuyStrategyProp"; }
        }

        protected override bool OnOpen()
        {
            //控件取得
            mSpriteCommonIcon = Sprite("Sprite_CommonIcon");
            mSpriteQualityIcon = Sprite("Sprite_QualityIcon");
            mLabelCommonCost = Label("Label_CommonCost");
            mLabelDescribe = Label("Label_Describe");
            mLabelName = Label("Label_Name");
            mLabelNum = Label("Label_Num");
            mLabelCommonTitle = Label("Label_CommonBuy");
            mLabelSourceCost = Label("Label_SourceCost");
            mLabelCurrentCost = Label("Label_CurrentCost");
            mButtonPlayVideo = UButton("Button_PlayVideo");
            mLabelVideoRemainTime = Label("Label_VideoRemainTime");

            //暂停时间
            Time.timeScale = 0;
            // The joystick and the combat prop effect stay off while the pop-up is open. OnClose
            // turns them back on and shows the effect whenever WndCombat exists, even if the
            // effect was inactive before.
            Singleton<InputManager>.Instance.EnableJoystick = false;
            if (WndCombat.Exist && WndCombat.Instance.PropEffect.Active)
            {
                WndCombat.Instance.PropEffect.gameObject.SetActive(false);
            }
            return true;
        }

        protected override bool OnClose()
        {
            Singleton<InputManager>.Instance.EnableJoystick = true;
            if (WndCombat.Exist)
            {
                WndCombat.Instance.PropEffect.gameObject.SetActive(true);
            }
            return true;
        }

        /// <summary>
        /// This needs the controls fetched in OnOpen, so call it after the window is open.
        /// propIndex selects an entry of GameDataManager.PlayerPropIDs; indexes 0, 1 and 2 are the
        /// ones that CommonBuySucceed maps to combat labels.
        /// </summary>
        public void SetWndInfo(int propIndex)
        {
            this.mPropIndex = propIndex;
            StrategicPropDataEntity entity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[mPropIndex]);
            //道具图片
            this.mSpriteCommonIcon.spriteName = entity.BagIcon;
            //道具Quality
            this.mSpriteQualityIcon.spriteName = WndLuckDraw.GetQualitySpriteName(entity._STRATEGIC_PROP);
            //当前价格
            this.mPrice = entity.DiamondPrice;
            this.mLabelCommonCost.text = this.mPrice.ToString();
            //道具说明
            this.mLabelDescribe.text = Localization.Get(entity.Description);
            //道具名称
            this.mLabelName.text = Localization.Get(entity.Name);
            //数量
            this.mNum = entity.Num;
            this.mLabelNum.text = "X" + mNum;

            //buy提示
            this.mLabelCommonTitle.text = string.Format("{0}{1}", Localization.Get(entity.Name), Localization.Get("1040001"));
            //商店当前价格
            this.mLabelCurrentCost.text = Singleton<GameDataManager>.Instance.Player.ItemPrice.ToString();

            //播放视频
            this.mLabelVideoRemainTime.text = Singleton<GameDataManager>.Instance.GetRemainTime(DateTime.Now, Singleton<GameDataManager>.Instance.GetCanPlayVideoStrategyPropTime(mPropIndex));
            // An empty remaining-time string means the video is ready. Otherwise the button is
            // blocked in three ways: the component is disabled, its look is set to Disabled, and
            // its BoxCollider is turned off so clicks no longer reach it.
            if (this.mLabelVideoRemainTime.text != string.Empty)
            {
                this.mButtonPlayVideo.enabled = false;
                this.mButtonPlayVideo.SetState(UIButtonColor.State.Disabled, true);
                this.mButtonPlayVideo.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                this.mButtonPlayVideo.enabled = true;
                this.mButtonPlayVideo.SetState(UIButtonColor.State.Normal, true);
                this.mButtonPlayVideo.GetComponent<BoxCollider>().enabled = true;
            }
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                //普通购买
                case "Button_CommonBuy":
                    CommonBuy();
                    break;
                //特惠购买
                case "Button_SuperBuy":
                    SuperBuy();
                    break;
                //视频免费购买
                case "Button_PlayVideo":
                    PlayVideoBuy();
                    break;
                //窗口关闭按钮
                case "Button_Close":
                    // Puts Time.timeScale back to 1 before closing, undoing the pause set in
                    // OnOpen.
                    Time.timeScale = 1;
                    this.Close();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns while the cooldown label is not empty, as a second guard besides the disabled
        /// button. When there is no network, or when the ads manager reports it cannot show an ad,
        /// a prompt with message key "1020015" appears, and both of its buttons simply hide it.
        /// </summary>
        private void PlayVideoBuy()
        {
            //播放之后的时间走完之前不可播放
            if (this.mLabelVideoRemainTime.text != string.Empty)
            {
                return;
            }

            //无网络的情况
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // An existing prompt box is configured and then shown. A missing one is first
                // created with Open(true) and configured afterwards.
                if (Window<WndPromptBox>.Exist)
                {
                    Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), ()=>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, "确定");
                    Window<WndPromptBox>.Instance.Show();
                }
                else
                {
                    Window<WndPromptBox>.Instance.Open(true);
					Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, () =>
                    {
                        Window<WndPromptBox>.Instance.Hide();
                    }, "确定");
				}

                return;
            }

            // The zone id is set on the static field before the ad is requested, and
            // AdsManager.Instance is cast with as so that CanShow can be read.
            UnityAdsManager.zoneId = "rewardedVideo";
            UnityAdsManager unityAdsManager = AdsManager.Instance as UnityAdsManager;
            if (unityAdsManager.CanShow)
            {
                AdsManager.Instance.ShowAdPlacement(UnityAdsCallback);
            }
            else if (Window<WndPromptBox>.Exist)
            {
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                }, () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                }, "确定");
                Window<WndPromptBox>.Instance.Show();
            }
            else
            {
                Window<WndPromptBox>.Instance.Open(true);
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1020015"), () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                }, () =>
                {
                    Window<WndPromptBox>.Instance.Hide();
                }, "确定");
            }
        }

        /// <summary>
        /// Only ShowResult.Finished grants the prop. A failed or skipped ad changes nothing and
        /// leaves the video available.
        /// </summary>
        private void UnityAdsCallback(ShowResult ret)
        {
            switch (ret)
            {
                case ShowResult.Failed:
                    break;
                case ShowResult.Skipped:
                    break;

                case ShowResult.Finished:
                    PlayVideoSucceed();
                    break;
                default:
                    break;
            }
        }

        //成功播放视频
        private void PlayVideoSucceed()
        {
            //24小时不可再次播放
            PlayerPrefs.SetString("CanPlayVideoStrategyPropTime_" + mPropIndex, DateTime.Now.AddDays(1).ToString());
            // The cooldown is stored in PlayerPrefs under one key per prop index, for example
            // "CanPlayVideoStrategyPropTime_1" for index 1, holding the time one day from now as
            // text. The label is then recomputed, and the video route goes on into
            // CommonBuySucceed without spending diamonds.
            this.mLabelVideoRemainTime.text = Singleton<GameDataManager>.Instance.GetRemainTime(DateTime.Now, Singleton<GameDataManager>.Instance.GetCanPlayVideoStrategyPropTime(mPropIndex));
            CommonBuySucceed();
        }

        //普通购买成功
        private void CommonBuySucceed()
        {
            // This success step is shared by the diamond route and the video route. It adds mNum
            // of the prop and then refreshes the matching combat label: index 0 "AddHp", 1
            // "AddBullet", 2 "PropBomb". Any other index updates no label.
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", (int)AudioChannel.UI);
            Singleton<GameDataManager>.Instance.AddProp(mPropIndex, mNum);
            switch (mPropIndex)
            {
                case 0:
                    WndCombat.Instance.SetStrategyPropLabel("AddHp");
                    break;
                case 1:
                    WndCombat.Instance.SetStrategyPropLabel("AddBullet");
                    break;
                case 2:
                    WndCombat.Instance.SetStrategyPropLabel("PropBomb");
                    break;
                default:
                    break;
            }

            // The window closes before the reward is displayed. Combat input is disabled, and
            // WndGetGoods is given an OnGamePlay callback that turns it back on. Then the reward
            // is pushed with this prop index's item-map id and count.
            this.Close();
            StrategicPropDataEntity entity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[mPropIndex]);
            string itemMapId = GameDataManager.PlayerProItemMapIds[mPropIndex];
            WndCombat.Instance.EnableInputControlAndPropEfx(false);
            Window<WndGetGoods>.Instance.OnGamePlay = () => { WndCombat.Instance.EnableInputControlAndPropEfx(true); };
            Window<WndGetGoods>.Instance.Push(new List<string> { itemMapId }, new List<int> { (int)mNum }, true);

            // The purchase record uses the entity's name, count and diamond price.
            DataStatisticOperator.OnPurchase(entity.Name, (int)entity.Num, (int)entity.DiamondPrice);
        }

        //普通购买
        private void CommonBuy()
        {
            RequestCommonBuySucceed();
        }

        //请求普通购买成功
        private void RequestCommonBuySucceed()
        {
            StrategicPropDataEntity entity = new StrategicPropDataEntity(GameDataManager.PlayerPropIDs[mPropIndex]);

            // CostDiamond receives the entity's current price, CommonBuySucceed as its success
            // callback, and CommonBuy as a further callback, so that callback re-enters this same
            // purchase path.
            Singleton<GameDataManager>.Instance.CostDiamond(entity.DiamondPrice, CommonBuySucceed, CommonBuy);
        }

        //特惠购买成功
        private void SuperBuySucceed()
        {
            // Records the bundle purchase at Player.ItemPrice, the same value SetWndInfo shows in
            // Label_CurrentCost. It then grants 10, 10 and 4 of props 0, 1 and 2 and refreshes all
            // combat labels.
            DataStatisticOperator.OnPurchase("特惠礼包", 1, (int)Singleton<GameDataManager>.Instance.Player.ItemPrice);

            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", (int)AudioChannel.UI);
            Singleton<GameDataManager>.Instance.AddProp(0, 10);
            Singleton<GameDataManager>.Instance.AddProp(1, 10);
            Singleton<GameDataManager>.Instance.AddProp(2, 4);
            WndCombat.Instance.SetStrategyPropLabel("All");

            this.Close();
            WndCombat.Instance.EnableInputControlAndPropEfx(false);
            Window<WndGetGoods>.Instance.OnGamePlay = () => { WndCombat.Instance.EnableInputControlAndPropEfx(true); };
            // Item ids and counts are parallel lists: "73" with 10, "74" with 10, "75" with 4, in
            // the same order as the AddProp calls above.
            Window<WndGetGoods>.Instance.Push(new List<string> { "73", "74", "75" }, new List<int> { 10, 10, 4 }, true);
        }

        //特惠购买
        private void SuperBuy()
        {
            RequestSuperBuySucceed();
        }

        //请求特惠购买成功
        private void RequestSuperBuySucceed()
        {
            // Charges Player.ItemPrice, calling SuperBuySucceed on success and passing SuperBuy as
            // the further callback, the same pattern as the diamond route.
            Singleton<GameDataManager>.Instance.CostDiamond(Singleton<GameDataManager>.Instance.Player.ItemPrice, SuperBuySucceed, SuperBuy);
        }

        #region Member
        private UISprite mSpriteCommonIcon;
        private UISprite mSpriteQualityIcon;
        private UILabel mLabelCommonCost;
        private UILabel mLabelDescribe;
        private UILabel mLabelName;
        private UILabel mLabelNum;
        private UILabel mLabelCommonTitle;

        private UILabel mLabelVideoRemainTime;
        private UILabel mLabelSourceCost;
        private UILabel mLabelCurrentCost;
        private UIButton mButtonPlayVideo;
        private int mPropIndex;

        /// <summary>
        /// These keep the price and pack count from the last SetWndInfo. mNum is cast to int when
        /// the reward is pushed for display.
        /// </summary>
        private uint mPrice;
        private uint mNum;
        #endregion
    }
}
