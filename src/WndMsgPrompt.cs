/*
 * A reusable message box with a text line and up to two buttons. Init sets the layout style, text
 * and optional OK and Cancel callbacks. Clicking OK or Cancel runs its callback, if one is set,
 * and then hides the box, while Close only hides it. OnOpen looks up the widgets and clears both
 * callbacks, so Init has to run after the window is opened.
 */
using BeldeVia.Data;
using System;
using UnityEngine;

namespace BeldeVia
{
	public class WndMsgPrompt : Window<WndMsgPrompt>
	{
		/// <summary>
		/// Selects the button layout used by Init.
		/// </summary>
		public enum EWndMsgStyle
		{
			EMS_Common,	// 普通样式:	取消、确认
			EMS_ExCancel,	// 独占确认样式
		}

		public override string	PrefabName	{ get { return "WndMsgPrompt";	} }

		/// <summary>
		/// Set by Init, cleared by OnOpen. A null callback means the button only hides the box.
		/// </summary>
		private System.Action	ClickOkButtonAction;
		private System.Action	ClickCancelButtonAction;

		private UILabel	mLabel_Text;
		private UIButton	mButton_Ok;
		private UIButton mButton_Cancel;

		protected override bool OnOpen()
		{
			mLabel_Text = Label("Label_Text");
			mButton_Ok = UButton("Button_Ok");
			mButton_Cancel = UButton("Button_Cancel");

			// 初始化clickButtonAction
			ClickOkButtonAction = null;
			ClickCancelButtonAction = null;
			
			return true;
		}
		
		
		protected override void OnClicked(GameObject go)
		{
			switch(go.name)
			{
			// Close hides the box without running either callback.
			case "Button_Close":
				Hide();
				break;
				
			case "Button_Ok":
				if(null != ClickOkButtonAction)
					ClickOkButtonAction();
				
				Hide();
				break;
				
			case "Button_Cancel":
				if(null != ClickCancelButtonAction)
					ClickCancelButtonAction();
				
				Hide();
				break;
			}
			
		}
		
		/// <summary>
		/// Uses buttons found in OnOpen. EMS_Common shows Cancel on the left and OK on the right.
		/// EMS_ExCancel hides Cancel and centres OK. Both callbacks are replaced on every call, so
		/// ones left out become null.
		/// </summary>
		public void Init(EWndMsgStyle style, string promptText, System.Action onClickOkButtonAction = null, System.Action onClickCancelButtonAction = null)
		{
			switch(style)
			{
			case EWndMsgStyle.EMS_Common:
                mButton_Cancel.gameObject.SetActive(true);
			    mButton_Cancel.transform.localPosition= new Vector3(-120f,-96,0f);
                mButton_Ok.gameObject.SetActive (true);
			    mButton_Ok.transform.localPosition = new Vector3(132f, -96, 0f);
				break;
				
			case EWndMsgStyle.EMS_ExCancel:
				mButton_Cancel.gameObject.SetActive(false);
                mButton_Ok.gameObject.SetActive(true);
				mButton_Ok.transform.localPosition = new Vector3(0f, -96,0f);
				break;
			}
			
			mLabel_Text.text = promptText;
			
			// 设置clickButtonAction
			ClickOkButtonAction = onClickOkButtonAction;
			ClickCancelButtonAction = onClickCancelButtonAction;
		}
	}	
}
