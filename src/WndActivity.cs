/*
 * Hosts the activity panel. On open it creates six child activity windows hidden and binds four
 * tab buttons to them through ActivitySelectUnit, so choosing a tab shows its window and hides the
 * rest. Each show replays the left-side slide-in tween, selects the notice tab and refreshes two
 * red-dot markers. The red-dot checks are static, so they can run whether or not the panel is
 * open, and they touch the sprites only when it exists. Closing the panel closes every child
 * window it opened.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
					
namespace BeldeVia
{
	public class WndActivity : Window<WndActivity>
	{
		public override string PrefabName 
		{
			get {
				return "WndActivity";
			}
		}
		
		TweenPosition mTweenPosition;
		
		/// <summary>
		/// Keyed by button GameObject name, the same string OnClicked switches on. It holds only
		/// the notice, month-sign, give-power and advices tabs.
		/// </summary>
		Dictionary<string, ActivitySelectUnit> SelectItems;
		
		GameObject mSprite_RedDot_MonthSign;
		GameObject mSprite_RedDot_GivePower;
		
		protected override bool OnOpen()
		{
			UIWidget widget = UWidget("Widget_Left");
			mTweenPosition = UWidget("Widget_Left").GetComponent<TweenPosition>();
			
			// Child windows are opened hidden here so the tab callbacks bound below have live
			// instances to show and hide.
			Window<WndActivityNotice>.Instance.Open(false);
			Window<WndMonthSign>.Instance.Open(false);
			Window<WndActivityGivePower>.Instance.Open(false);
			Window<WndActivityAdvices>.Instance.Open(false);
			Window<WndActivityPayGift>.Instance.Open(false);
			Window<WndActivityLimitTimeBuy>.Instance.Open(false);
			
			SelectItems = new Dictionary<string, ActivitySelectUnit>();
			 SelectItems["Button_Activity_Notice"] = new ActivitySelectUnit(Button("Button_Activity_Notice"), Sprite("Sprite_Bg_Notice"), Label("Label_Notice"), Sprite("Sprite_Icon_Notice"), "ui_common_tb_notice_", Window<WndActivityNotice>.Instance.Show, Window<WndActivityNotice>.Instance.Hide);
			SelectItems["Button_Activity_MonthSign"] = new ActivitySelectUnit(Button("Button_Activity_MonthSign"), Sprite("Sprite_Bg_MonthSign"), Label("Label_MonthSign"), Sprite("Sprite_Icon_MonthSign"), "ui_common_tb_monthsign_", Window<WndMonthSign>.Instance.Show, Window<WndMonthSign>.Instance.Hide);
			SelectItems["Button_Activity_GivePower"] = new ActivitySelectUnit(Button("Button_Activity_GivePower"), Sprite("Sprite_Bg_GivePower"), Label("Label_GivePower"), Sprite("Sprite_Icon_GivePower"), "ui_common_tb_power_", Window<WndActivityGivePower>.Instance.Show, Window<WndActivityGivePower>.Instance.Hide);
			SelectItems["Button_Activity_Advices"] = new ActivitySelectUnit(Button("Button_Activity_Advices"), Sprite("Sprite_Bg_Advices"), Label("Label_Advices"), Sprite("Sprite_Icon_Advices"), "ui_common_tb_bz_", Window<WndActivityAdvices>.Instance.Show, Window<WndActivityAdvices>.Instance.Hide);
			
			mSprite_RedDot_MonthSign = Sprite("Sprite_RedDot_MonthSign").gameObject;
			mSprite_RedDot_GivePower = Sprite("Sprite_RedDot_GivePower").gameObject;

			return true;
		}
		
		protected override bool OnShow()
		{	
			// Rewinding before enabling makes the slide-in play from its start on every show, not
			// only the first.
			mTweenPosition.ResetToBeginning();
			mTweenPosition.enabled = true;
						
			SelectItemByName("Button_Activity_Notice");
			
			Reset_RedDot_MonthSign();
			Reset_RedDot_GivePower();

			return base.OnShow();
		}
		
		public static bool Reset_RedDot_MonthSign()
		{
			bool show = false;
			
			DateTime now = GameTimeManager.Instance.Now;
			DateTime monthsign = DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime());
			
			if(now.Month != DateTime.Parse(Singleton<GameDataManager>.Instance.MonthSigntime()).Month)
			{
				show = true;
			}
			
			// The dot is hidden only when today's month and day match those of the stored sign
			// time. For example, a stored 5 March hides it on 5 March and shows it on 6 March or
			// on 5 April.
			if(now.Month == monthsign.Month && now.Day == monthsign.Day)
			{
				show = false;
			}
			else
			{
				show = true;
			}
			

			if(Window<WndActivity>.Exist)
			{
				Window<WndActivity>.Instance.mSprite_RedDot_MonthSign.SetActive(show);
			}

			return show;
		}
		
		public static bool Reset_RedDot_GivePower()
		{
			// Only a GivePowerInfo result of 1 lights the dot, the same value WndActivityGivePower
			// treats as claimable.
			bool show = PlayerPowerManager.Instance.GivePowerInfo() == 1;
			
			if(Window<WndActivity>.Exist)
			{
				Window<WndActivity>.Instance.mSprite_RedDot_GivePower.SetActive(show);
			}
			
			return show;
		}

		
		protected override void OnClicked(GameObject go)
		{
			string ButtonName=go.name;
			// The click sound plays for every button, including names that fall to the default
			// case.
			Singleton<AudioManager>.Instance.Play("Audio_Button_True", 3);
			
			switch(ButtonName)
			{
			case "Button_Close":   //关闭
				ClickClose();
				break;
			case "Button_Activity_Notice":
				SelectItemByName("Button_Activity_Notice");
				break;
			case "Button_Activity_MonthSign":
				SelectItemByName("Button_Activity_MonthSign");
				break;
			case "Button_Activity_GivePower":
				SelectItemByName("Button_Activity_GivePower");
				break;
			case "Button_Activity_Advices":
				SelectItemByName("Button_Activity_Advices");
				break;
			// PayGift and LimitTimeBuy have no entry in SelectItems, so these cases leave the
			// current selection as it is.
			case "Button_Activity_PayGift":
				SelectItemByName("Button_Activity_PayGift");
				break;
			case "Button_Activity_LimitTimeBuy":
				SelectItemByName("Button_Activity_LimitTimeBuy");
				break;
			default:
				break;
			}
		}
		
		protected override bool OnClose()
		{
			SelectItems.Clear();
			Window<WndActivityNotice>.Instance.Close();
			Window<WndMonthSign>.Instance.Close();
			Window<WndActivityGivePower>.Instance.Close();
			Window<WndActivityAdvices>.Instance.Close();
			Window<WndActivityPayGift>.Instance.Close();
			Window<WndActivityLimitTimeBuy>.Instance.Close();

			return true;
		}
		
		private void ClickClose()
		{
			WndMain.Instance.Show();
			Close();
		}
		
		#region 按钮选中/取消选中
		public void SelectItemByName(string buttonName)
		{
			// Unknown names do nothing. Otherwise every tab is set, the named one to selected and
			// all others to unselected. For example, choosing the month-sign tab hides the notice,
			// give-power and advices windows and shows the month-sign one.
			if(SelectItems.ContainsKey(buttonName) && (null != SelectItems[buttonName]))
			{
				foreach(var key in SelectItems.Keys)
				{
					if(null != SelectItems[key])
						SelectItems[key].SelectProject(key == buttonName);
				}
			}
		}
		#endregion
	}
}
