/*
 * Shows the result of an equipment compose. Each show fades in a success banner, and when that
 * fade finishes, the equipment set by SetComposeObject is built as an ItemBeEquip on a sprite slot
 * with its localized name written below it. Clicking the backdrop button closes the window, which
 * runs the one-shot tweenfinishaction callback and destroys the built item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace BeldeVia
{
    public class WndEquipComposeSuccess : Window<WndEquipComposeSuccess>
    {
        UISprite mSpriteComposeObject;
        ItemBeEquip ComposeObject;
        EquipmentDataEntity ed;
        UIWidget mWidgetSuccess;
        UILabel Objectname;
        /// <summary>
        /// Invoked once when the window closes, then cleared.
        /// </summary>
        public System.Action tweenfinishaction;
        List<TweemPRA> mTweemPRAList = new List<TweemPRA>();
        public override string PrefabName
        {
            get { return "WndEquipComSuccess"; }
        }
        int index = 1;
        protected override bool OnOpen()
        {
            mSpriteComposeObject = this.Sprite("Sprite_ComposeObject");
            Objectname = this.Label("Label_Name");
            Init();

            mWidgetSuccess = UWidget("Widget_Composesuccess");


            return true;
        }

        public void PlayAnim()
        {
        }

        /// <summary>
        /// The item display waits for the banner's fade-in, so ed must be set before that tween
        /// ends.
        /// </summary>
        protected override void OnTweenFinished(GameObject go, UITweener t)
        {
            if (go.name == "Widget_Composesuccess")
            {

                DisplayComposeObject(ed);

            }
        }

        public void SetComposeObject(EquipmentDataEntity ede)
        {
            ed = ede;
        }

        private void DisplayComposeObject(EquipmentDataEntity ed)
        {
            // A new ItemBeEquip is built on every fade-in; OnClose destroys the one held at that
            // moment.
            ComposeObject = new ItemBeEquip(this, mSpriteComposeObject.gameObject, "ComposeObject");
            ComposeObject.SetWndType(WndType.compose);
            ComposeObject.setBeEquipmentInfo(ed, 1, false, false);
            // The localized equipment name follows a fixed caption prefix.
            Objectname.text ="获得" + Localization.Get(ed.Name);
        }

        protected override void OnClicked(GameObject go)
        {
            if (go.name == "Button_black")
            {
                this.Close();


            }
        }

        protected override bool OnShow()
        {
            Init();
            ShowUpSuccess();     
            return base.OnShow();
        }

        private  void Init()
        {
            index = 1;
        }
        public void ShowUpSuccess()
        {
            mWidgetSuccess.gameObject.SetActive(true);
            // Alpha is zeroed and the tween reset so a reopened window fades in from transparent
            // instead of keeping its last state.
            mWidgetSuccess.alpha = 0f;
            mWidgetSuccess.GetComponent<TweenAlpha>().ResetToBeginning();
            mWidgetSuccess.GetComponent<TweenAlpha>().PlayForward();
        }
        protected override bool OnClose()
        {  
            if (tweenfinishaction!=null)
            {
                tweenfinishaction();
                tweenfinishaction = null;
            }
            mTweemPRAList.Clear();
            if (ComposeObject != null)
            {
                ComposeObject.Destroy();
                ComposeObject = null;
            }    
            // ed is cleared, so SetComposeObject must be called again before the next show.
            ed = null;
            return false;
        }


    }
}
