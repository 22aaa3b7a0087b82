/*
 * Runs a modal message box that shows a tip text with either an OK/Cancel pair or a single Back
 * button. Callers set the Ok or Cancel delegate and may fill the matching parameter list before
 * the player clicks. A click on OK or Cancel calls that delegate once with the list's items, then
 * clears the list and the delegate. Every click ends by hiding the box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public sealed class WndMsgBox : Window<WndMsgBox>
    {
        /// <summary>
        /// Items here become the delegate's arguments on the next OK click. The list is cleared
        /// only after a call, so if Ok is null the items stay for later use.
        /// </summary>
        private List<object> mOkParamList = new List<object>();
        private List<object> mCancelParamList = new List<object>();
        public List<object> OkParam
        {
            get
            {
                return mOkParamList;
            }
        }
        public List<object> CancelParam
        {
            get
            {
                return mCancelParamList;
            }
        }

        private UILabel mLabelTips;
        private UIButton mButtonCancel;
        private UIButton mButtonOk;
        private UIButton mButtonBack;

        /// <summary>
        /// With onebutton true only Back is visible. Back has no case in OnClicked, so clicking it
        /// just hides the box without calling any delegate. The controls must already be looked up
        /// by OnOpen.
        /// </summary>
        public void SetMsg(string text, bool onebutton = false)
        {
            mLabelTips.text = text;
            if (onebutton == true)
            {
                mButtonOk.gameObject.SetActive(false);
                mButtonCancel.gameObject.SetActive(false);
                mButtonBack.gameObject.SetActive(true);
            }
            else
            {
                mButtonOk.gameObject.SetActive(true);
                mButtonCancel.gameObject.SetActive(true);
                mButtonBack.gameObject.SetActive(false);
            }
        }

        public delegate void OkCancelDelegate(params object[] param);
        public OkCancelDelegate Ok
        {
            get;
            set;
        }
        public OkCancelDelegate Cancel
        {
            get;
            set;
        }
        public override string PrefabName
        {
            get { return "WndMsgBox"; }
        }
        /// <summary>
        /// The controls are found by their child object names; SetMsg relies on these fields being
        /// assigned here first.
        /// </summary>
        protected override bool OnOpen()
        {
            base.OnOpen();
            mLabelTips = Label("Label_Tips");
            mButtonBack = UButton("Button_Back");
            mButtonCancel = UButton("Button_Cancel");
            mButtonOk = UButton("Button_Ok");
            return true;
        }

        protected override bool OnClose()
        {
            mLabelTips = null;
            return base.OnClose();
        }
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Ok":
                    {
                        if (Ok != null)
                        {
                            // ToArray passes a snapshot, so clearing the list right after does not
                            // change the arguments. Nulling Ok makes the callback one-shot.
                            Ok(mOkParamList.ToArray());
                            mOkParamList.Clear();
                            Ok = null;
                        }
                    }
                    break;
                case "Button_Cancel":
                    {
                        if (Cancel != null)
                        {
                            Cancel(mCancelParamList.ToArray());
                            mCancelParamList.Clear();
                            Cancel = null;

                            // A cancelled prompt also closes the weapon reload window when one
                            // exists.
                            if (Window<WndWeaponReload>.Exist)
                            {
                                Window<WndWeaponReload>.Instance.Close();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Reached for every clicked object, including Back and unknown names, so the box hides
            // even when no delegate was set.
            Hide();
        }
    }
}
