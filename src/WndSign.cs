/*
 * Runs a seven-day sign-in reward window. OnOpen builds one SignButton per day from the player's
 * SignGift entries and the item table, and it sets each button's state from GameDataManager's
 * SignIndex and SignDate; ResetButtonState repeats the same rule later. A click on the claimable
 * day calls GetSignInAward, which advances the index, stores today's date, saves, grants the item
 * and updates the main window. Long presses on an item icon show its details, and Presstime makes
 * the next click do nothing. While a day is claimable, SignButton stores the highlight effect and
 * hides the close button through the window's static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace BeldeVia
{
    public class WndSign: Window<WndSign>
    {
        /// <summary>
        /// One entry per day. The length of 7 must agree with the % 7 wrap in GetSignInAward and
        /// with the SignGift entries indexed in OnOpen.
        /// </summary>
        private SignButton[] mSignButtons = new SignButton[7];

        /// <summary>
        /// Duration of the current long press. Once it reaches 1 second, the next click is
        /// swallowed and resets it to 0.
        /// </summary>
        private float Presstime = 0.0f;

        private UIButton mButton_Close;

        private GameObject mViewCamera;

        /// <summary>
        /// Effect played on the claimable day by SignButton.SetButtonState; GetSignInAward hides it
        /// and OnClose destroys it.
        /// </summary>
        private UEffect mSelectEffect;


        public override string PrefabName
        {
            get
            {
                return "WndSign";
            }
        }

        public GameObject ViewCamera
        {
            get
            {
                return this.mViewCamera;
            }
        }

        public UEffect SelectEffect
        {
            get
            {
                return this.mSelectEffect;
            }

            set
            {
                this.mSelectEffect = value;
            }
        }

        public UIButton Button_Close
        {
            get
            {
                return this.mButton_Close;
            }

            set
            {
                this.mButton_Close = value;
            }
        }

        protected override bool OnOpen()
        {
            this.mButton_Close = UButton("Button_Close");

            mViewCamera = Helper.Find(this.mWndObject.transform, "ViewCamera", false).gameObject;
            var viewport = mViewCamera.GetComponent<UIViewport>();
            viewport.sourceCamera = Singleton<UIManager>.Instance.UICamera;

            for (int i = 0; i < mSignButtons.Length; ++i)
            {
                var type = Singleton<GameDataManager>.Instance.Player.SignGift[i].TargetType.ToString();
                var value = Singleton<GameDataManager>.Instance.Player.SignGift[i].Value;
                var itemmap = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[type];
                mSignButtons[i] = new SignButton(this, i, itemmap, value);

                bool sign = false;
                bool today = false;
                // Days before SignIndex are signed. The SignIndex day is claimable only when at
                // least one whole day separates now from the stored SignDate, and later days stay
                // locked. SignDate holds only a date, which parses to midnight, so after a claim
                // made late one evening the next day becomes claimable just after midnight, since
                // 24.5 hours gives Days = 1.
                if (i < Singleton<GameDataManager>.Instance.SignIndex)
                {
                    sign = true;
                    today = false;
                }
                else
                {
                    if (i == Singleton<GameDataManager>.Instance.SignIndex)
                    {
                        if ((GameTimeManager.Instance.Now - DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate)).Days >= 1)
                        {
                            sign = false;
                            today = true;
                        }
                    }
                }
                mSignButtons[i].SetButtonState(sign, today);
            }

            // Disables the model arc ball while the window is open; OnClose turns it back on.
            UIHelper.ActionModelArcBall(false);

            return true;
        }

        protected override bool OnShow()
        {
            // If the newbie-back window is visible, this window hides itself at once so the two
            // are not shown together.
            if (WndNewbieBack.Exist && WndNewbieBack.Instance.WndObject && WndNewbieBack.Instance.WndObject.activeInHierarchy)
            {
                Hide();
            }
            return base.OnShow();
        }

        protected override bool OnClose()
        {
            if (mSelectEffect != null)
            {
                Singleton<UEffectManager>.Instance.DestroyEffect(mSelectEffect);
            }

            UIHelper.ActionModelArcBall(true);

            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            // The first click after a long press of 1 second or more is ignored and only resets
            // Presstime. For example, a 1.2-second hold shows the item detail, and the click that
            // follows is swallowed instead of claiming.
            if (this.Presstime >= 1.0f)
            {
                this.Presstime = 0.0f;
                return;
            }

            if (go.name == "Button_Close")
            {
                Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", AudioType.Audio_EFFECT_UI);
                // Before closing, course 101 runs only when no level is waiting
                // (WaitPassLevelIDIndex <= 0) and the main window is visible.
                if (Singleton<GameDataManager>.Instance.WaitPassLevelIDIndex <= 0 && WndMain.Exist && WndMain.Instance.IsVisible == true)
                {
                    NewbieCourseManager.Instance.ExecuteCourseByID(101);
                }
                Close();
            }
            else
            {
                // Takes the single character after '#', so "Button_Sign#3" gives day 3; this
                // covers indexes 0 to 6 only.
                int index = go.name.IndexOf('#');
                int clickIdx = Convert.ToInt32(go.name.Substring(index + 1, 1));//从0开始
                // Only the button whose CanSign is true, meaning today's unsigned day, grants an
                // award; other clicks do nothing.
                if (mSignButtons[clickIdx].CanSign)
                {
                    GetSignInAward();
                }
            }
        }

        protected override void OnLongPress(GameObject go, float presstime)
        {
            // While Presstime stays at or above 1, later long-press updates are ignored, so the
            // detail window opens once per hold.
            if (this.Presstime >= 1.0f)
            {
                return;
            }

            this.Presstime = presstime;

            if (go.name.StartsWith("Sprite_Icon#"))
            {
                if (presstime >= 1.0f)
                {
                    // Unlike OnClicked, this parses the whole suffix after '#'.
                    var clickIdx = int.Parse(go.name.Substring(go.name.IndexOf("#") + 1));
                    var itemid = Singleton<GameDataManager>.Instance.Player.SignGift[clickIdx].TargetType.ToString();
                    ShowItemDetail(itemid, go.transform.position);
                }
                else
                {
                    HideItemDetail();
                }
            }
        }

        private void ShowItemDetail(string itemid, Vector3 pos)
        {
            var itemMap = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[itemid];
            WndEquipDetail.Instance.Show();
            WndEquipDetail.Instance.InitPanel(itemMap, pos, new Vector2(80f, 80f), 0, false);
        }

        private void HideItemDetail()
        {
            WndEquipDetail.Instance.Hide();
        }

        /// <summary>
        /// The current index is captured before SignIndex advances, because the reward, the
        /// WeekSignStates slot and the button refreshed below all belong to the day just claimed.
        /// Because of the wrap, claiming day 6 sets SignIndex back to 0.
        /// </summary>
        private void GetSignInAward()
        {
            var curIndex = Singleton<GameDataManager>.Instance.SignIndex;
            Singleton<GameDataManager>.Instance.SignIndex = (curIndex + 1) % 7;
            //保存当前签到数据
            Singleton<GameDataManager>.Instance.SignDate = GameTimeManager.Instance.Now.ToShortDateString();
            Singleton<GameDataManager>.Instance.WeekSignStates[curIndex] = 1;
            Singleton<GameDataManager>.Instance.SaveSignIn();

            // Chooses the main window's sign-in indicator arguments and the global
            // SignInTimeAction flag by whether the last WeekSignStates slot is set.
            if (Singleton<GameDataManager>.Instance.WeekSignStates[Singleton<GameDataManager>.Instance.WeekSignStates.Length - 1] == 1)
            {
                WndMain.Instance.SetSignInAward(false, true);
                BeldeVia.Data.Global.SignInTimeAction = false;
            }
            else
            {
                WndMain.Instance.SetSignInAward(false, false);
                BeldeVia.Data.Global.SignInTimeAction = true;
            }

            //领取签到
            var type = Singleton<GameDataManager>.Instance.Player.SignGift[curIndex].TargetType;
            var itemid = type.ToString();
            var value = Singleton<GameDataManager>.Instance.Player.SignGift[curIndex].Value;
            var itemmap = DataContainer<string, Deploy.ITEM_MAP>.Instance.Items[itemid];
            // Grants the configured amount; the uint value is cast to int only for the reward
            // display.
            Singleton<GameDataManager>.Instance.AddItemMap(itemid, value);
            Singleton<AudioManager>.Instance.Play("Audio_Button_Pay", AudioType.Audio_EFFECT_UI);

            //刷新货币
            WndMain.Instance.SetPlayerGold();
            WndMain.Instance.SetPlayerDiamond();

            WndGetGoods.Instance.Push(new List<string>() { itemmap.ID }, new List<int>() { (int)value }, false);
            //刷新按钮状态
            mSignButtons[curIndex].SetButtonState(true, true);
            mSelectEffect.gameObject.SetActive(false);
            mButton_Close.gameObject.SetActive(true);
        }

        /// <summary>
        /// 刷新按钮状态
        /// </summary>
        public void ResetButtonState()
        {
            // Applies the same state rule as OnOpen to the current SignIndex and SignDate. A day
            // that is still claimable plays a new effect and hides the close button again.
            for (int i = 0; i < mSignButtons.Length; ++i)
            {
                bool sign = false;
                bool today = false;
                if (i < Singleton<GameDataManager>.Instance.SignIndex)
                {
                    sign = true;
                    today = false;
                }
                else
                {
                    if (i == Singleton<GameDataManager>.Instance.SignIndex)
                    {
                        if ((GameTimeManager.Instance.Now - DateTime.Parse(Singleton<GameDataManager>.Instance.SignDate)).Days >= 1)
                        {
                            sign = false;
                            today = true;
                        }
                    }
                }
                mSignButtons[i].SetButtonState(sign, today);
            }
        }

    }

    /// <summary>
    /// Holds one day's widgets, looked up by the "#index" suffix, plus the signed and today flags
    /// that decide CanSign.
    /// </summary>
    public class SignButton
    {
        private UIButton mButtonSign;
        private UILabel mLabelAward;
        private UISprite mSpriteSigned;

        private UISprite mSpriteQuality;
        private UISprite mSpriteIcon;
        private UILabel mLabelName;

        private bool issign = false;
        private bool istaday = false;

        public SignButton(WindowBase window, int index, BeldeVia.Deploy.ITEM_MAP itemMap, uint num)
        {
            mButtonSign = window.UButton("Button_Sign#" + index);
            mLabelAward = window.Label("Label_Award#" + index);
            mSpriteSigned = window.Sprite("Sprite_Signed#" + index);

            mSpriteQuality = window.Sprite("Sprite_Quality#" + index);
            mSpriteIcon = window.Sprite("Sprite_Icon#" + index);
            mLabelName = window.Label("Label_Name#" + index);

            mSpriteQuality.spriteName = WndLuckDraw.GetQualitySpriteName(itemMap);
            mSpriteIcon.spriteName = itemMap.IconValue;
            // Shows the amount with an X prefix, so 50 becomes "X50"; the name is the localized
            // item name.
            mLabelAward.text = "X" + num;
            mLabelName.text = Localization.Get(itemMap.Name);
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="isSigned">是否已经签到</param>
        /// <param name="isToday">是否为今天的</param>
        public void SetButtonState(bool isSigned, bool isToday)
        {
            issign = isSigned;
            istaday = isToday;

            // Signed days show the mark and lose their collider. An unsigned day marked as today
            // is enabled, gets the highlight effect stored on the window, and hides the window's
            // close button. Any other day is disabled.
            if (isSigned)
            {
                mSpriteSigned.gameObject.SetActive(true);
                mButtonSign.GetComponent<BoxCollider>().enabled = false;

            }
            else
            {
                mSpriteSigned.gameObject.SetActive(false);
                if (isToday)
                {
                    mButtonSign.isEnabled = true;
                    // Reaches the window through its static instance, so this must run while that
                    // window exists, as it does when called from OnOpen and ResetButtonState.
                    Window<WndSign>.Instance.SelectEffect = Singleton<UEffectManager>.Instance.PlayEffect("fx_ui_guangxiao_2", mButtonSign.gameObject, true, true, null);
                    Window<WndSign>.Instance.Button_Close.gameObject.SetActive(false);
                }
                else
                {
                    mButtonSign.isEnabled = false;
                }
            }
        }

        public bool CanSign
        {
            get
            {
                if (istaday && !issign)
                    return true;
                return false;
            }
        }
    }
}
