/*
 * A menu linking to the weapon, role and equipment screens. It also walks a three-step guide
 * overlay when the player has given up a level for the first time. The equipment button is greyed
 * until the teaching step reaches 16. In guide mode, the weapon button opens the weapon screen but
 * keeps this window open and moves to guide step 2. LaunchGuide steps 2 and 3 advance the overlay,
 * and step 3 ends the guide and stores it as done.
 */
using BeldeVia.Data;
using BeldeVia.Deploy;
using UnityEngine;

namespace BeldeVia
{
	public class WndPromote : Window<WndPromote>
	{
		public override string	PrefabName	{ get { return "WndPromote";	} }

		private UIButton	mButton_Weapon;
		private UIButton	mButton_Role;
		private UIButton	mButton_Equipment;
		private UIWidget mWidget_Panel;
		private UIWidget mWidget_Guide1;
		private UIWidget mWidget_Guide2;
		private UIWidget mWidget_Guide3;

		/// <summary>
		/// Set only when FirstGiveUp is true at open. It keeps Button_Weapon from closing the
		/// window and lets LaunchGuide act.
		/// </summary>
		private bool	mLaunchGuide;

		protected override bool OnOpen()
		{
			mButton_Weapon = UButton("Button_Weapon");
			mButton_Role = UButton("Button_Role");
			mButton_Equipment = UButton("Button_Equipment");
			mWidget_Panel = UWidget("Widget_Panel");
			mWidget_Guide1 = UWidget("Widget_Guide#0");
			mWidget_Guide2 = UWidget("Widget_Guide#1");
			mWidget_Guide3 = UWidget("Widget_Guide#2");

			// 教导不到装备步骤时，装备按钮禁灰
			if(Singleton<GameDataManager>.Instance.TeachStep < 16)
			{
				mButton_Equipment.isEnabled = false;
			}

			// The give-up flag is cleared every time this window opens.
			BeldeVia.Data.Global.GiveUp = false;
			// 第一次放弃
			if(Singleton<GameDataManager>.Instance.FirstGiveUp)
			{
				mLaunchGuide = true;
			}
			
			// In guide mode only the first guide widget stays visible. Otherwise all three guide
			// widgets are hidden.
			if(mLaunchGuide)
			{
				mWidget_Guide2.gameObject.SetActive(false);
				mWidget_Guide3.gameObject.SetActive(false);
			}
			else
			{
				mWidget_Guide1.gameObject.SetActive(false);
				mWidget_Guide2.gameObject.SetActive(false);
				mWidget_Guide3.gameObject.SetActive(false);
			}

			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			switch(go.name)
			{
			case "Button_Close":
				Close();
				break;
			case "Button_Weapon":
				Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)EAudioPlayType.SE_UI);

				WndMain.Instance.OpenSecondLvWnd("Button_Weapon");
				// In guide mode the window stays open and switches to the second overlay instead
				// of closing.
				if(mLaunchGuide)
				{
					LaunchGuide(1);
				}
				else
				{
					Close();
				}
                break;

			case "Button_Role":
				Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)EAudioPlayType.SE_UI);

				WndMain.Instance.OpenSecondLvWnd("Button_Role");
				Close();
				break;
			case "Button_Equipment":
				Singleton<AudioManager>.Instance.Play("Audio_Button_True", (int)EAudioPlayType.SE_UI);


                WndEquipment.Instance.Show();
				Close();
                break;
			}
		}

		/// <summary>
		/// Does nothing outside guide mode, or for any index other than 1, 2 or 3. Step 1 hides the
		/// main panel and shows the second overlay, and step 2 swaps it for the third.
		/// </summary>
		public void LaunchGuide(int index)
		{
			if(!mLaunchGuide)
			{
				return;
			}

			switch(index)
			{
			case 1:
				mWidget_Panel.gameObject.SetActive(false);
				mWidget_Guide1.gameObject.SetActive(false);
				mWidget_Guide2.gameObject.SetActive(true);
				break;

			case 2:
				mWidget_Guide2.gameObject.SetActive(false);
				mWidget_Guide3.gameObject.SetActive(true);
				break;

			case 3:
				// The flag is cleared in memory and saved as 0 under "FirstGiveUp", so the guide
				// does not start again.
				Singleton<GameDataManager>.Instance.FirstGiveUp = false;
				PlayerPrefs.SetInt("FirstGiveUp", 0);
				Close();
				break;
			}
		}
	}
}
