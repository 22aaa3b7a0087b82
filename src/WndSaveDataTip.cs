/*
 * Shows a titled prompt with one confirm button and a do-not-remind checkbox. Callers fill the
 * text through SetContent and may assign OnModule1YesButtonClick before showing it. Confirming
 * with the box ticked writes 0 under OpenSaveDataTip, runs the callback once and hides the window.
 * The close button only plays its own sound and hides.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class WndSaveDataTip : Window<WndSaveDataTip>
    {
        public delegate void OnModule1YesButtonClickEvent();
        /// <summary>
        /// One-shot callback: ClickModule1Yes clears it after invoking it, and ResetPanel clears it
        /// too. Closing through Button_Close leaves it assigned for the next confirm.
        /// </summary>
        public OnModule1YesButtonClickEvent OnModule1YesButtonClick;

        private GameObject mButtonModule1Yes;

        private UILabel mLabelHeadTitle;
        private UILabel mLabelContent;
        private UILabel mLabelModule1Yes;
        private UISprite mSpriteCheckmark;

        private UIButton mButtonCheckBox;
        private UIToggle mCheckState;

        public override string PrefabName
        {
            get { return "WndSaveDataTip"; }
        }

        protected override bool OnOpen()
        {
            RegisterControl();

            return base.OnOpen();
        }

        private void RegisterControl()
        {
            mLabelHeadTitle = Label("Label_Title");
            mLabelContent = Label("Label_Content");
            mLabelModule1Yes = Label("Label_Module1Yes");

            mButtonCheckBox = UButton("Button_Checkbox");
            mSpriteCheckmark = Sprite("Sprite_Checkmark");

            // The tick state is read from the UIToggle on the same object as Button_Checkbox.
            mCheckState = mButtonCheckBox.GetComponent<UIToggle>();

            mButtonModule1Yes = Helper.Find(mWndObject.transform, "Button_Module1_Yes").gameObject;
        }

        /// <summary>
        /// Runs on every show and overwrites SavedataTipTime with DateTime.Now.ToShortDateString(),
        /// whose format follows the current culture.
        /// </summary>
        protected override bool OnShow()
        {
            //记录存档提示时间
            PlayerPrefs.SetString("SavedataTipTime", DateTime.Now.ToShortDateString());
            return true;
        }

        public void SetContent(string promptBoxTitle, string promptBoxContent)
        {
            mLabelHeadTitle.text = promptBoxTitle;
            mLabelContent.text = promptBoxContent;
        }

        private void ResetPanel()
        {
            mButtonModule1Yes.SetActive(false);

            mLabelContent.text = string.Empty;
            mLabelHeadTitle.text = string.Empty;

            OnModule1YesButtonClick = null;
        }

        protected override bool OnClose()
        {
            return base.OnClose();
        }

        protected override void OnClicked(GameObject go)
        {
            string name = go.name;
            switch (name)
            {
                case "Button_Close":
                    ClickClose();
                    break;
                case "Button_Module1_Yes":
                    ClickModule1Yes();
                    break;
                default:
                    break;
            }
        }

        private void ClickModule1Yes()
        {
            //播放音效
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            //点击确定,不再提醒
            if (mCheckState.value)
            {
                PlayerPrefs.SetInt("OpenSaveDataTip", 0);
            }

            // The null check lets the window be shown without a callback. Clearing it after the
            // call keeps a later confirm from running it again.
            if (OnModule1YesButtonClick != null)
            {
                OnModule1YesButtonClick();
                OnModule1YesButtonClick = null;
            }

            Hide();
        }

        private void ClickClose()
        {
            //播放音效
            Singleton<AudioManager>.Instance.Play("Audio_Button_Rreturn", 3);

            Hide();
        }
    }
}
