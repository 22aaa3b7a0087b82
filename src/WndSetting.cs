/*
 * Runs the left-hand menu of the settings screen. On open it wraps the menu button in a
 * SetOptionButton and also opens the right-hand WndSettingSet and WndLanguage windows, and it
 * hides or closes those two windows together with itself. Clicks on Button_SetType_N go to
 * SelectSecondaryWnd. That method hides the sub-window of the previous selection, deselects the
 * old button, selects the new one, shows its sub-window and copies the button's localization key
 * into the tip label. Init resets the selection to the first entry and shows WndSettingSet.
 */
using Facebook.Unity;
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndSetting : BeldeVia.Window<WndSetting>
    {
        /// <summary>
        /// A one-slot array; each SetOptionButton bundles a button, a selection sprite, a title
        /// label, an icon sprite and an icon-name prefix.
        /// </summary>
        private SetOptionButton[] mSetOptionButtons = new SetOptionButton[1];
        private SetOptionButton mCurSetOptionButton;
        /// <summary>
        /// -1 means nothing is selected, so the first switch in SelectSecondaryWnd hides nothing on
        /// the first pick.
        /// </summary>
        private int mCurSelSetOptionIndex;
        private UILocalize mLabel_Tips;
        private TweenPosition mTweenPosition;
        public WndSetting()
        {
        }

        /// <summary>
        /// Icon sprite-name prefixes, indexed by the same number as the menu child names.
        /// </summary>
        public static readonly string[] IconPrefixs = new string[] { "ui_common_tb_google_", "ui_common_tb_sd_", "ui_common_tb_xx_", "ui_common_tb_kftd_", "ui_common_tb_bz_" };

        public override string PrefabName
        {
            get
            {
                return "WndSetting";
            }
        }

        private void OnAudioSetting()
        {
        }
        /// <summary>
        /// Facebook share result callback; it currently does nothing with the result.
        /// </summary>
        private void FaceBookShareCallback(IResult result)
        {

        }
        protected override bool OnOpen()
        {
            // The loop runs once, for i = 1, filling slot 0 with the children whose names end in 1
            // and with the second prefix.
            for (int i = 1; i < 2; ++i)
                mSetOptionButtons[0] = new SetOptionButton(this.Button("Button_SetType_" + i), this.Sprite("Sprite_SetType_Selected_" + i), this.Label("Label_SetType_Title_" + i), this.Sprite("Sprite_SetType_Icon_" + i), IconPrefixs[i]);
            mCurSetOptionButton = null;
            mCurSelSetOptionIndex = -1;
            mLabel_Tips = this.Label("Label_Tips").GetComponent<UILocalize>();
            mTweenPosition = this.UWidget("Widget_Left").GetComponent<TweenPosition>();

            // 右侧
            Window<WndSettingSet>.Instance.Open(false);
            // The two right-hand windows are opened here with false, while their visibility is
            // later driven by Show calls in Init and SelectSecondaryWnd.
            Window<WndLanguage>.Instance.Open(false);

            return true;
        }

        protected override bool OnShow()
        {
            // Rewinds and re-enables the slide-in tween so the left panel animates on every show,
            // not just the first.
            mTweenPosition.ResetToBeginning();
            mTweenPosition.enabled = true;
            return base.OnShow();
        }

        protected override bool OnClose()
        {
            // 右侧
            Window<WndSettingSet>.Instance.Close();
            Window<WndLanguage>.Instance.Close();
            return true;
        }

        protected override bool OnHide()
        {
            // 右侧
            Window<WndSettingSet>.Instance.Hide();
            Window<WndLanguage>.Instance.Hide();
            return true;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                // 返回
                case "Button_Return":
                    // Plays the return sound, hides the settings menu and shows the main window.
                    Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);
                    Hide();
                    BeldeVia.WndMain.Instance.Show();
                    break;

                // 左侧菜单框
                case "Button_SetType_0":
                    SelectSecondaryWnd(0);
                    break;
                case "Button_SetType_1":
                    SelectSecondaryWnd(1);
                    break;
                case "Button_SetType_2":
                    SelectSecondaryWnd(2);
                    break;
                case "Button_SetType_3":
                    SelectSecondaryWnd(3);
                    break;
                case "Button_SetType_4":
                    SelectSecondaryWnd(4);
                    break;
            }
        }

        public void Init()
        {
            // Clears every selection mark, selects the first button, copies its localization key
            // to the tip label and records index 0 before showing WndSettingSet.
            for (int i = 0; i < mSetOptionButtons.Length; ++i)
                mSetOptionButtons[i].Select(false);
            mCurSetOptionButton = mSetOptionButtons[0];
            mCurSetOptionButton.Select(true);
            mLabel_Tips.ReSetKey(mCurSetOptionButton.LabelTips.gameObject.GetComponent<UILocalize>().key);
            mCurSelSetOptionIndex = 0;

            Window<WndSettingSet>.Instance.Show();
        }

        private void SelectSecondaryWnd(int index)
        {
            // Works in two stages: it first undoes the previous selection by index, then applies
            // the new one.
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // Indexes 0 and 1 hide their sub-windows; 2 to 4 have no sub-window to hide.
            switch (mCurSelSetOptionIndex)
            {
                case 0:
                    Window<WndSettingGoogle>.Instance.Hide();
                    break;
                //set
                case 1:
                    Window<WndSettingSet>.Instance.Hide();
                    break;

                case 2:
                    break;

                case 3:
                    break;

                case 4:
                    break;
            }

            // Deselects the old button and clears the reference, so an index outside 0 to 4 leaves
            // nothing selected.
            if (mCurSetOptionButton != null)
            {
                mCurSetOptionButton.Select(false);
                mCurSetOptionButton = null;
            }

            switch (index)
            {
                case 0:
                    // Indexes 0 and 1 both reuse the button in slot 0 but show different
                    // sub-windows.
                    mCurSetOptionButton = mSetOptionButtons[0];
                    mCurSelSetOptionIndex = 0;
                    Window<WndSettingGoogle>.Instance.Show();
                    break;
                //set
                case 1:
                    mCurSetOptionButton = mSetOptionButtons[0];
                    mCurSelSetOptionIndex = 1;
                    Window<WndSettingSet>.Instance.Show();
                    break;
                case 2:
                    mCurSetOptionButton = mSetOptionButtons[2];
                    mCurSelSetOptionIndex = 2;
                    break;

                case 3:
                    mCurSetOptionButton = mSetOptionButtons[3];
                    mCurSelSetOptionIndex = 3;
                    break;

                case 4:
                    mCurSetOptionButton = mSetOptionButtons[4];
                    mCurSelSetOptionIndex = 4;
                    break;
            }

            // The tip text follows the selected button, through the UILocalize key on its title
            // label.
            if (mCurSetOptionButton != null)
            {
                mCurSetOptionButton.Select(true);
                mLabel_Tips.ReSetKey(mCurSetOptionButton.LabelTips.gameObject.GetComponent<UILocalize>().key);
            }
        }
    }
}
