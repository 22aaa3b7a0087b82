/*
 * Shows the give-power reward and lets the player claim it when PlayerPowerManager reports it
 * available. The amount is read once on open, while the button state is recomputed on every show
 * and after a claim.
 */
using UnityEngine;
					
namespace BeldeVia
{
	public class WndActivityGivePower : Window<WndActivityGivePower>
	{
		#region 构造函数
		public WndActivityGivePower()
		{
		}
		#endregion
		
		public override string PrefabName 
		{
			get {
				return "WndActivityGivePower";
			}
		}
		
		int iGivePowerNum;
		
		UILabel mLabel_GivePowerNum;
		UIButton mButton_Get;
		UILocalize mLabel_Get;
		
		protected override bool OnOpen()
		{
			mLabel_GivePowerNum = Label("Label_GivePowerNum");
			mButton_Get = UButton("Button_Get");
			mLabel_Get = Label("Label_Get").GetComponent<UILocalize>();
			
			// A negative configured amount is shown and granted as 0.
			iGivePowerNum = Singleton<GameDataManager>.Instance.GivePowerNum>0?Singleton<GameDataManager>.Instance.GivePowerNum:0;

			return base.OnOpen();
		}
		
		protected override bool OnShow()
		{
			mLabel_GivePowerNum.text = iGivePowerNum.ToString();
			
			SetButton_Get(PlayerPowerManager.Instance.GivePowerInfo());
			
			return base.OnShow();
		}
		
		protected override void OnClicked(GameObject go)
		{
			string buttonName = go.name;
			
			switch(buttonName)
			{
			case "Button_Get":
				if(PlayerPowerManager.Instance.GivePowerInfo() == 1)
				{
					// The claim time is stored before OnShow re-reads GivePowerInfo to reset the
					// button.
					Singleton<GameDataManager>.Instance.GivePowerLastTime = GameTimeManager.Instance.GameTime;
					PlayerPowerManager.Instance.PlayerPower += iGivePowerNum;
					//领取完毕刷新
					OnShow();
					WndMain.Reset_RedDot_Activity();
					
					Window<WndGetGoods>.Instance.Push("3", iGivePowerNum);
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// A value of 1 enables the button with its claim label. A value of 2, and any other value,
		/// disables it, each with its own label key.
		/// </summary>
		void SetButton_Get(int info)
		{
			if(info == 1)
			{
				mLabel_Get.ReSetKey("1150008");
				mButton_Get.normalSprite = "ui_common_button_normal_1";
				mButton_Get.enabled = true;
			}
			else
			{
				mButton_Get.normalSprite = "ui_common_button_disabled";
				mButton_Get.enabled = false;
				
				if(info == 2)
				{
					mLabel_Get.ReSetKey("1150009");
				}
				else
				{
					mLabel_Get.ReSetKey("1480010");
				}
			}
		}
	}
}
