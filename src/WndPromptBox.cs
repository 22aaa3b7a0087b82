/*
 * Reusable confirm dialog filled through one of two SettingPanel overloads. Each call opens the
 * prefab hidden if needed, writes the title, content and button texts, stores up to three
 * callbacks and then shows the box. A click on Ok, Cancel or Close plays a sound and runs the
 * matching callback, or just hides the box when that callback is null.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    // Generic confirm dialog: Button_Ok (right), Button_Cancel (left, two-button form only), Button_Close
    public class WndPromptBox : Window<WndPromptBox>
    {
        private UILabel mLabelTitle;
        private UILabel mLabelContent;
        private UIButton mButtonCancel;
        private UILabel mLabelOk;
        private UILabel mLabelCancel;
        private Action mOnOk;
        private Action mOnCancel;
        private Action mOnClose;

        public override string PrefabName { get { return "WndPromptBox"; } }

        // the box stays hidden until SettingPanel gives it something to say
        public override void Open(bool show = true)
        {
            base.Open(false);
        }

        protected override bool OnOpen()
        {
            mLabelTitle = Label("Label_Title");
            mLabelContent = Label("Label_Content");
            mButtonCancel = UButton("Button_Cancel");
            UButton("Button_Ok");
            UButton("Button_Close");
            mLabelOk = Label("Label_Ok");
            mLabelCancel = Label("Label_Cancel");
            return base.OnOpen();
        }

        public void SettingPanel(string title, string content, Action onOk, Action onClose, string okText)
        {
            // A null cancel text selects the one-button form, for example an information box with
            // only an Ok label.
            SetPanel(title, content, onOk, null, onClose, okText, null);
        }

        public void SettingPanel(string title, string content, Action right, Action left, Action close, string rightText, string leftText)
        {
            SetPanel(title, content, right, left, close, rightText, leftText);
        }

        private void SetPanel(string title, string content, Action ok, Action cancel, Action close, string okText, string cancelText)
        {
            if (mWndObject == null)
            {
                // Open always builds the box hidden, so the labels below exist before they are
                // written, and Show at the end reveals it.
                Open(false);
            }
            mLabelTitle.text = title;
            mLabelContent.text = content;
            mLabelOk.text = okText;
            // The two-button form depends only on cancelText being non-null, not on whether a
            // cancel callback was given. With no callback, Cancel just hides the box.
            bool two = cancelText != null;
            mButtonCancel.gameObject.SetActive(two);
            mLabelCancel.text = two ? cancelText : string.Empty;
            // All three callbacks are overwritten on every call, so a handler from an earlier
            // prompt never fires.
            mOnOk = ok;
            mOnCancel = cancel;
            mOnClose = close;
            Show();
        }

        protected override void OnClicked(GameObject go)
        {
            Action act;
            switch (go.name)
            {
                case "Button_Ok":
                    act = mOnOk;
                    break;
                case "Button_Cancel":
                    act = mOnCancel;
                    break;
                case "Button_Close":
                    act = mOnClose;
                    break;
                // Clicks on any other object return here without playing a sound.
                default:
                    return;
            }
            Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
            // callbacks hide the box themselves (and may reuse it for a new prompt)
            if (act != null)
            {
                act();
            }
            else
            {
                Hide();
            }
        }
    }
}
