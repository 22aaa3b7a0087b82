/*
 * Wraps the widgets of one strategic prop row so a caller can fill it from a
 * StrategicPropDataEntity and later refresh parts of it. The constructor only stores the widgets.
 * SetPropItem must run before Entity, PropPrice and PropQuantity return anything meaningful, and
 * it fills the labels, the icon, the quality frame and the free-video state. SetRemindTime and
 * SetPropNum redraw just the countdown and the owned count.
 */
using UnityEngine;

namespace BeldeVia
{
    /// <summary>
    /// 做局限性包装
    /// </summary>
    public class PropItem
    {
        // 道具名
        private UILabel mLabelPropName;
        // 道具描述
        private UILabel mLabelPropDescribe;
        // 道具金币
        private UILabel mLabelPropGold;
        // 道具购买数量
        private UILabel mLabelPropBuyNum;
        // 当前库存道具量
        private UILabel mLabelPropNum;
        // 道具Icon
        private UISprite mSpritePropIcon;
        // 道具品质
        private UISprite mSpriteQuality;
        // 免费视频获得道具
        private UIButton mPlayVideo;

        // 剩余时长
        private UILabel mLabelRemindTime;

        // 道具价格
        private uint mPropPrice;

        // 道具数量
        private uint mPropQuantity;

        // 道具堆数量
        private uint mPropStackNumber;

        // 道具数据
        private StrategicPropDataEntity entity;
        public StrategicPropDataEntity Entity {
            get {
                return entity;
            }
        }
        public uint PropPrice {
            get {
                return mPropPrice;
            }
        }
        public uint PropQuantity {
            get {
                return mPropQuantity;
            }
        }
        public string SpritePropIcon
        {
            get {
                // Reads the sprite name back from the widget, so it reflects whatever BagIcon
                // SetPropItem last wrote.
                return mSpritePropIcon.spriteName;
            }
        }
        public string LabelPropName {
            get {
                return this.mLabelPropName.text;
            }
        }
        public UIButton PlayVideoButton
        {
            get { return mPlayVideo; }
        }

        public PropItem(UILabel propName, UILabel propDescribe, UILabel propGold, UILabel propBuyNum, UILabel propNum, UISprite propIcon, UISprite qualityIcon, UIButton PlayVideo, UILabel remindtime)
        {
            mLabelPropName = propName;
            mLabelPropDescribe = propDescribe;
            mLabelPropGold = propGold;
            mLabelPropBuyNum = propBuyNum;
            mLabelPropNum = propNum;
            mSpritePropIcon = propIcon;
            mSpriteQuality = qualityIcon;
            mPlayVideo = PlayVideo;
            mLabelRemindTime = remindtime;
        }

        /// <summary>
        /// index picks the owned count in PlayerPropNums and, offset by 3, the video slot passed to
        /// GameDataManager; index 0 checks video slot 3.
        /// </summary>
        public void SetPropItem(StrategicPropDataEntity entity, int index)
        {
            this.entity = entity;
            mPropPrice = entity.DiamondPrice;
            mPropQuantity = entity.Num;
            mPropStackNumber = entity.StackNumber;

            mLabelPropName.text = Localization.Get(entity.Name);
            mLabelPropDescribe.text = Localization.Get(entity.Description);
            mLabelPropGold.text = mPropPrice.ToString();
            // Each "$" in the localized template is replaced by the quantity, so a quantity of 5
            // puts 5 wherever "$" appears.
            mLabelPropBuyNum.text = Localization.Get("1220001").Replace("$", mPropQuantity.ToString());
            mLabelPropNum.text = Singleton<GameDataManager>.Instance.PlayerPropNums[index].ToString();
            mSpritePropIcon.spriteName = entity.BagIcon;
            mSpriteQuality.spriteName =WndLuckDraw.GetQualitySpriteName(entity._STRATEGIC_PROP);

            // When the video slot can't be played yet, the button is hidden and the label shows
            // the remaining time. Otherwise the button is shown and the label is blanked.
            if (!Singleton<GameDataManager>.Instance.CanPlayVideo(index + 3))
            {
                mPlayVideo.gameObject.SetActive(false);
                mLabelRemindTime.text = string.Format("{0} {1}", "Free after", Singleton<GameDataManager>.Instance.GetRemaining(index + 3));
            }
            else
            {
                mPlayVideo.gameObject.SetActive(true);
                mLabelRemindTime.text = string.Empty;
            }
        }

        /// <summary>
        /// Unlike SetPropItem, index goes to GetRemaining unchanged, so the argument is the video
        /// slot number itself, not the prop index.
        /// </summary>
        public void SetRemindTime(int index)
        {
            mLabelRemindTime.text = string.Format("{0} {1}", "Free after", Singleton<GameDataManager>.Instance.GetRemaining(index));
        }

        /// <summary>
        /// index here is the prop index into PlayerPropNums, the same index SetPropItem received.
        /// </summary>
        public void SetPropNum(int index)
        {
            mLabelPropNum.text = Singleton<GameDataManager>.Instance.PlayerPropNums[index].ToString();
        }       
    }
}
