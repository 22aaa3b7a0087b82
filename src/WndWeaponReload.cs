/*
 * Shows weapon reload progress and completes the reload. SetTotalTime sets the duration, and
 * Update, called each frame, fills the progress bar and drains the combat window's reload cooldown
 * image. At 96 percent it sends the AddBullets attack command and closes. Opening hides the local
 * player's aim effect; closing disables the combat reload button and shows the effect again if the
 * aim joystick is still touched.
 */
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndWeaponReload : Window<WndWeaponReload>
    {
        #region View Area
        UIProgressBar mReloadBar;
        #endregion view area

        float mCurTime = 0f;
        float mTotalTime = 0f;
        bool mIsAim;
        public WndWeaponReload() { }

        public override string PrefabName
        {
            get
            {
                return "WndWeaponReload";
            }
        }

        protected override bool OnOpen()
        {
            mReloadBar = Progressbar("ProgressBar_Reloading");
            mIsAim = false;

            //turn off aim effect
            if (Singleton<UnitManager>.Instance.LocalPlayer != null &&
                Singleton<UnitManager>.Instance.LocalPlayer.SkillStraightEffect.activeSelf)
            {
                Singleton<UnitManager>.Instance.LocalPlayer.SkillStraightEffect.SetActive(false);
            }
            return true;
        }

        protected override bool OnClose()
        {
            if (WndCombat.Exist)
            {
                // Runs only while the combat window exists.
                WndCombat.Instance.Button_Reload.isEnabled = false;

            }
            if (mIsAim || Singleton<InputManager>.Instance.AimJoystick.JoystickTouch != Vector2.zero)
            {
                //check is do aim now
                Singleton<UnitManager>.Instance.LocalPlayer.SkillStraightEffect.SetActive(true);
            }
            return true;
        }

        public void SetTotalTime(float time)
        {
            // Scales the value by 0.001, so 1500 becomes 1.5; Update compares accumulated fTick
            // against this. SetTotalTime must be called before Update.
            mTotalTime = time * 0.001f;
            mCurTime = 0;
        }

        public void Update(float fTick)
        {
            mCurTime += fTick;
            mReloadBar.value = mCurTime / mTotalTime;
            // The cooldown image empties as the bar fills: at a bar value of 0.25 its fill is
            // 0.75.
            WndCombat.Instance.ReloadCD.fillAmount = 1 - mReloadBar.value;
            // The reload completes slightly before the bar is full: with a total of 1.5, it fires
            // once mCurTime reaches 1.44.
            if (mReloadBar.value >= 0.96f)
            {
                //weapon reload
                WndCombat.Instance.ReloadCD.fillAmount = 0;

                Message reload = new Message("CMD_ATTACK");
                reload.AddArg("MessageContent", "AddBullets");
                Singleton<MsgManager>.Instance.SendMessage(reload);
                Close();
            }
        }
    }
}
