/*
 * Bag detail window for LuckdrawBag bags: it shows a reward-count tip and cycles through the bag's
 * showcase rewards one at a time. DataBinding takes the showcase and unique lists from the bag and
 * shows the first reward. Update then counts down a five-second timer and fades the icon, name and
 * unique mark. When the fade nearly finishes, ShowNewRewardGoods swaps in the next reward and
 * restarts the timer.
 */
using System.Collections.Generic;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
    public class WndDiscountBag_LuckdrawBag : BaseWndDiscountBag<WndDiscountBag_LuckdrawBag>
    {
        public override string PrefabName
        {
            get
            {
                return "WndDiscountBag_LuckdrawBag";
            }
        }

        private UISprite mSpriteRewardGoodsIcon_Weapon;
        private UISprite mSpriteRewardGoodsIcon_Normal;
        private UITexture mTextureGoodsUnique;
        private UILabel mLabelRewardGoodsName;
        private UILabel mLabelLuckdrawBagTips;

        protected override void RegisterControl()
        {
            base.RegisterControl();
            mSpriteRewardGoodsIcon_Normal = Sprite("Sprite_RewardGoodsIcon_Normal");
            mSpriteRewardGoodsIcon_Weapon = Sprite("Sprite_RewardGoodsIcon_Weapon");
            mTextureGoodsUnique = GetUITexture("Texture_GoodsUnique");
            mLabelRewardGoodsName = Label("Label_RewardGoodsName");
            mLabelLuckdrawBagTips = Label("Label_LuckdrawBagTips");
        }

        /// <summary>
        /// Localization key for the tip text, formatted with the bag's LuckdrawBagRewardCount.
        /// </summary>
        private string mFormatLabelLuckdrawBagTips = "1340053";

        protected override void Reset()
        {
            base.Reset();
        }

        BeldeVia.Deploy.DropMsg mCurShow = null;
        private float timer;
        /// <summary>
        /// Fade rate: each faded frame, alpha moves fTick * 2 of the way toward 0.
        /// </summary>
        private float mHideIconSpd = 2f;
        /// <summary>
        /// Seconds a reward stays fully shown before fading starts.
        /// </summary>
        private float mGoodsShowTime = 5f;

        private float mAlphaval = 1f;

        /// <summary>
        /// Queue of rewards waiting to show; the shown one is taken off the front and put back at
        /// the tail on the next swap.
        /// </summary>
        private List<DropMsg> mShowRewardGoodsList;

        private List<string> mRewardUniqueList;

        protected override void DataBinding()
        {
            base.DataBinding();
            mShowRewardGoodsList = mDiscountBag.LuckdrawBagShowList;
            mRewardUniqueList = mDiscountBag.LuckdrawBagUniqueList;

            mLabelLuckdrawBagTips.text = string.Format(Localization.Get(mFormatLabelLuckdrawBagTips), mDiscountBag.LuckdrawBagRewardCount);
            ShowNewRewardGoods();
        }

        public override void Update(float fTick)
        {
            base.Update(fTick);

            if (Exist && IsVisible)
            {
                // While timer is positive it only counts down; at zero or below the fade runs
                // every frame until ShowNewRewardGoods resets the timer.
                if (timer <= 0f)
                {
                    PlayHideIconAnim(fTick);
                }
                else
                {
                    timer -= fTick;
                }
            }
        }

        private void PlayHideIconAnim(float fTick)
        {
            mAlphaval = Mathf.Lerp(mAlphaval, 0f, fTick * mHideIconSpd);
            SetRewardGoodsInfoAlphaVal();
            // Below 0.05 the next reward is swapped in and alpha jumps back to 1.
            if (mAlphaval < 0.05f)
            {
                ShowNewRewardGoods();
            }
        }

        private void SetRewardGoodsInfoAlphaVal()
        {
            mSpriteRewardGoodsIcon_Normal.alpha = mAlphaval;
            mSpriteRewardGoodsIcon_Weapon.alpha = mAlphaval;
            mTextureGoodsUnique.alpha = mAlphaval;
            mLabelRewardGoodsName.alpha = mAlphaval;
        }

        /// <summary>
        /// Rotates the queue: with [A, B, C] and nothing shown, A is shown and the queue becomes
        /// [B, C]; next time A goes to the tail, giving [B, C, A], B is shown and [C, A] remains. A
        /// single reward is shown again each cycle. The timer is reset even with nothing to show.
        /// </summary>
        private void ShowNewRewardGoods()
        {
            if (mShowRewardGoodsList != null && (mShowRewardGoodsList.Count > 0 || mCurShow != null))
            {
                if (mCurShow != null) //假如当前显示ID不为空，则将其放置于尾部继续显示
                {
                    mShowRewardGoodsList.Add(mCurShow);
                }
                mCurShow = mShowRewardGoodsList[0];
                mShowRewardGoodsList.RemoveAt(0);

                var curItemMap = DataContainer<string, ITEM_MAP>.Instance[mCurShow.DropID];
                // Type 0 items use the weapon sprite with the WEAPON record's BagIcon; all other
                // types use the ITEM_MAP icon.
                mSpriteRewardGoodsIcon_Normal.gameObject.SetActive(!curItemMap.TypeValue.Equals(0u));
                mSpriteRewardGoodsIcon_Weapon.gameObject.SetActive(curItemMap.TypeValue.Equals(0u));

                // The unique mark shows only for drop ids in the unique list.
                mTextureGoodsUnique.gameObject.SetActive(mRewardUniqueList.Contains(mCurShow.DropID));

                mLabelRewardGoodsName.text = Localization.Get(curItemMap.Name);
                if (curItemMap.TypeValue.Equals(0u))
                {
                    WEAPON curWeapon = DataContainer<string, WEAPON>.Instance[curItemMap.BagItemResID];
                    mSpriteRewardGoodsIcon_Weapon.spriteName = curWeapon.BagIcon;
                    mSpriteRewardGoodsIcon_Weapon.MakePixelPerfect();
                }
                else
                {
                    mSpriteRewardGoodsIcon_Normal.spriteName = curItemMap.IconValue;
                    mSpriteRewardGoodsIcon_Normal.MakePixelPerfect();
                }

                mAlphaval = 1f;
                SetRewardGoodsInfoAlphaVal();
            }
            timer = mGoodsShowTime;
        }
    }
}
