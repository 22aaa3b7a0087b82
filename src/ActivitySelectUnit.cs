/*
 * Drives the look of one activity tab: SelectProject swaps its background, width, label colour and
 * icon between a normal and a selected state and runs the matching show or hide callback, so a tab
 * and its content window switch together.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
	public class ActivitySelectUnit
	{
		ETaskType mType;
		
		BoxCollider mButton;
		UISprite mSprite_Bg;
		UILabel mLabel;
		UISprite mSprite_Icon;
		
		Action actionShow;
		Action actionHide;
		
		string IconPrefix;
		
		public ActivitySelectUnit(BoxCollider button, UISprite spriteBg, UILabel label, UISprite spriteIcon, string prefix, Action actionShow, Action actionHide)
		{
			this.mButton = button;
			this.mSprite_Bg = spriteBg;
			this.mLabel = label;
			this.mSprite_Icon = spriteIcon;
			
			this.IconPrefix = prefix;
			
			this.actionShow = actionShow;
			this.actionHide = actionHide;
		}

		#region 选中/取消选中逻辑
		/// <summary>
		/// True locks the tab by disabling its collider and calls actionShow; false re-enables it
		/// and calls actionHide. With prefix "ui_common_tb_notice_", the icon becomes
		/// "ui_common_tb_notice_2" when selected and "ui_common_tb_notice_1" otherwise.
		/// </summary>
		public void SelectProject(bool select)
		{
			if(false == select)
			{
				mButton.enabled = true;
				
				mSprite_Bg.spriteName = "ui_bp_tabbtn_bg";
				mSprite_Bg.width = 180;
				mLabel.color = new UnityEngine.Color(1f, 1f, 1f);
				
				mSprite_Icon.spriteName = IconPrefix + 1;
				
				if(null != actionHide)
					actionHide();
			}
			else
			{
				mButton.enabled = false;
				
				mSprite_Bg.spriteName = "ui_bp_tabbtn_selected";
				mSprite_Bg.width = 200;
				mLabel.color = new UnityEngine.Color(0.24f, 0.22f, 0.23f);
				
				mSprite_Icon.spriteName = IconPrefix + 2;
				
				if(null != actionShow)
					actionShow();
			}		
		}
		#endregion
	}
}
