/*
 * Store entry for a lucky-draw bag that cycles through the bag's showcase rewards. Each reward
 * stays fully visible for mGoodsShowTime seconds. Then its icon, unique badge and name fade out,
 * and once alpha is nearly zero the next reward is swapped in. The showcase list works as a
 * rotating queue: the shown entry is taken from the front and put back at the end when it is
 * replaced. A purchase click opens the bag window, and Button_RewardList opens the full item list
 * with its unique entries.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;

namespace BeldeVia
{
    using System;
    using UnityEngine;

    public class ItemDiamondGoldStore_LuckdrawBag : BaseItemDiamondGoldStore
    {
        /// <summary>
        /// Bag config found by the record's DiscountBagId. It supplies the showcase list, the
        /// unique list and the full item list.
        /// </summary>
        private DiscountBag discountBag;
        /// <summary>
        /// Seconds left before the current reward starts fading. ShowNewRewardGoods resets it to
        /// mGoodsShowTime.
        /// </summary>
        private float timer;
        /// <summary>
        /// Current alpha of the reward display, reset to 1 for each new reward and lerped toward 0
        /// during the fade.
        /// </summary>
        private float mAlphaval = 1f;
        /// <summary>
        /// Lerp speed factor, multiplied by the frame time.
        /// </summary>
        private float mHideIconSpd = 2f;
        private float mGoodsShowTime = 5f;

        private UITexture mTextureGoodsUnique;
        private UISprite mSpriteRewardGoodsIcon_Normal;
        private UISprite mSPriteRewardGoodsIcon_Weapon;
        private UILabel mLabelRewardGoodsName;
        private UISprite mSpritePoint;
        private UISprite mSpriteBackground;

        private DropMsg mCurShow;
        /// <summary>
        /// Rotated in place by ShowNewRewardGoods; it does not include the entry currently on
        /// display.
        /// </summary>
        private List<DropMsg> mShowRewardGoodsList;
        private List<string> mRewardUniqueList;
        private bool mIsNewLock;

        public ItemDiamondGoldStore_LuckdrawBag(GoldDiamondStore data, WindowBase owner, GameObject parent, string rename = null) : base(data, owner, parent, rename)
        {
            // The bag is looked up in the constructor body, after the base constructor has
            // finished.
            discountBag = DataContainer<uint, DiscountBag>.Instance[data.DiscountBagId]; 
            mShowRewardGoodsList = discountBag.LuckdrawBagShowList;
            mRewardUniqueList = discountBag.LuckdrawBagUniqueList;
        }

        protected override void RegisterControl()
        {
            base.RegisterControl();
            this.mTextureGoodsUnique = base.GetUITexture("Texture_GoodsUnique");
            this.mLabelRewardGoodsName = base.Label("Label_RewardGoodsName");
            this.mSpriteRewardGoodsIcon_Normal = base.Sprite("Sprite_RewardGoodsIcon_Normal");
            this.mSPriteRewardGoodsIcon_Weapon = base.Sprite("Sprite_RewardGoodsIcon_Weapon");
            mSpritePoint = mSpritePoint = Sprite("Sprite_Point");
            mSpriteBackground = Sprite("Sprite_Background");
        }

        protected override void DynamicDataBinding()
        {
            // The dot follows the unlock table, and the showcase starts at once with a fresh
            // reward.
            this.mIsNewLock = Singleton<GameDataManager>.Instance.DiscountBagIsNewUnLock[this.data.DiscountBagId].Equals(1);
            this.mSpritePoint.gameObject.SetActive(this.mIsNewLock);
            ShowNewRewardGoods();
        }

        protected override void DataBinding()
        {
            base.DataBinding();
            // The background sprite comes from the record, on top of the base bindings.
            mSpriteBackground.spriteName = data.LuckDrawDiscountBg;
        }

        protected override void OnPurchaseGoodsClick()
        {
            if (this.mIsNewLock)
            {
                this.mIsNewLock = false;
                this.mSpritePoint.gameObject.SetActive(false);
            }
            BaseWndDiscountBag<WndDiscountBag_NormalItems>.ShowDiscountBagById(data.DiscountBagId);
        }

        protected override void OnClicked(GameObject go)
        {
            // The base handler runs first for every click; this override adds Button_RewardList.
            base.OnClicked(go);
            string key = go.name;
            if (key != null)
            {
                if (!(key == "Button_RewardList"))
                {
                    return;
                }
                ClickRewardList();
            }
        }

        private void ClickRewardList()
        {
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", AudioManager.AUDIO_TYPE.AUDIOUI);
            // The reward list window receives the whole item list and the unique ids, so it can
            // mark the unique entries.
            Window<WndLuckdrawRewardList>.Instance.Open(discountBag.ItemList,discountBag.LuckdrawBagUniqueList);
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);
            // The timer counts down while a reward is fully shown. Once it reaches 0 the fade runs
            // every frame until the next reward replaces it.
            if (this.timer <= 0f)
            {
                PlayHideIconAnim(fTick);
            }
            else
            {
                this.timer -= fTick;
            }
        }

        private void PlayHideIconAnim(float fTick)
        {
            // Each frame moves alpha a fraction fTick * 2 of the way to 0. At 60 fps that is about
            // 3.3 percent per frame, which crosses 0.05 after about 88 frames, roughly 1.5
            // seconds.
            this.mAlphaval = UnityEngine.Mathf.Lerp(this.mAlphaval, 0f, fTick * this.mHideIconSpd);
            this.SetRewardGoodsInfoAlphaVal();
            // Lerp never reaches exactly 0, so the 0.05 cut-off ends the fade.
            if (this.mAlphaval < 0.05f)
            {
                ShowNewRewardGoods();
            }
        }

        private void SetRewardGoodsInfoAlphaVal()
        {
            this.mSpriteRewardGoodsIcon_Normal.alpha = this.mAlphaval;
            this.mSPriteRewardGoodsIcon_Weapon.alpha = this.mAlphaval;
            this.mTextureGoodsUnique.alpha = this.mAlphaval;
            this.mLabelRewardGoodsName.alpha = this.mAlphaval;
        }

        private void ShowNewRewardGoods()
        {
            // With a null or empty showcase list, only the timer is reset below.
            if (this.mShowRewardGoodsList != null &&  mShowRewardGoodsList.Count > 0)
            {
                // The previous reward goes to the back before the front is taken. With A, B, C:
                // the first call shows A and leaves B, C; the next leaves C, A and shows B.
                if (this.mCurShow != null)
                {
                    this.mShowRewardGoodsList.Add(this.mCurShow);
                }
                this.mCurShow = this.mShowRewardGoodsList[0];
                this.mShowRewardGoodsList.RemoveAt(0);
                ITEM_MAP rewardItemInfo = DataContainer<string, ITEM_MAP>.Instance[this.mCurShow.DropID];
                // Items with TypeValue 0 use the weapon sprite and take their icon from the WEAPON
                // table through BagItemResID. All others use the normal sprite with IconValue.
                // Exactly one of the two sprites is active.
                this.mSpriteRewardGoodsIcon_Normal.gameObject.SetActive(!rewardItemInfo.TypeValue.Equals((uint)0));
                this.mSPriteRewardGoodsIcon_Weapon.gameObject.SetActive(rewardItemInfo.TypeValue.Equals((uint)0));
                // The unique texture is shown only when the drop ID is in the bag's unique list.
                this.mTextureGoodsUnique.gameObject.SetActive(this.mRewardUniqueList.Contains(this.mCurShow.DropID));
                this.mLabelRewardGoodsName.text = Localization.Get(rewardItemInfo.Name);
                if (rewardItemInfo.TypeValue.Equals((uint)0))
                {
                    WEAPON rewardGoodsConfig = DataContainer<string, WEAPON>.Instance[rewardItemInfo.BagItemResID];
                    this.mSPriteRewardGoodsIcon_Weapon.spriteName = rewardGoodsConfig.BagIcon;
                    this.mSPriteRewardGoodsIcon_Weapon.MakePixelPerfect();
                }
                else
                {
                    this.mSpriteRewardGoodsIcon_Normal.spriteName = rewardItemInfo.IconValue;
                    this.mSpriteRewardGoodsIcon_Normal.MakePixelPerfect();
                }
                // The new reward starts fully opaque, and the timer below restarts its display
                // time.
                this.mAlphaval = 1f;
                this.SetRewardGoodsInfoAlphaVal();
            }
            this.timer = this.mGoodsShowTime;
        }

        public override string PrefabName
        {
            get
            {
                return "ItemDiamondGoldStore_LuckdrawBag";
            }
        }
    }
}
