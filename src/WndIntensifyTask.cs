/*
 * Handles three Go buttons that leave the task window for the window where an upgrade can be done.
 * Each button plays the confirm sound, enables the arc ball and hides WndTask. #0 opens the weapon
 * window and broadcasts UI_HideRole. #1 opens the role window. #2 shows an existing equipment
 * window or opens a new one.
 */
using UnityEngine;

namespace BeldeVia
{
	public class WndIntensifyTask : Window<WndIntensifyTask>
	{
		public WndIntensifyTask()
		{
		}

		public override string PrefabName
		{
			get
			{
				return "WndIntensifyTask";
			}
		}

		protected override bool OnOpen()
		{
			return true;
		}

		protected override void OnClicked(GameObject go)
		{
			// Buttons are told apart by the suffix after "#" in the object name; any other name
			// does nothing.
			string name = go.name;
			if (name != null)
			{
                if (name == "Button_Go#0")
                {
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.UI);
                    UIHelper.ActionModelArcBall(true);
                    Window<WndTask>.Instance.Hide();
                    WndWeapon.Instance.OpenAndShow();
                    Message msg1 = new Message("UI_HideRole");
                    Singleton<MsgManager>.Instance.SendMessage(msg1);
                    return;
                }
                if (name == "Button_Go#1")
                {
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.UI);
                    UIHelper.ActionModelArcBall(true);
                    Window<WndTask>.Instance.Hide();
                    Window<WndRole>.Instance.Open(true);
                    return;
                }
                if (name == "Button_Go#2")
                {
                    Singleton<AudioManager>.Instance.Play("Audio_Button_True", EAudioType.UI);
                    UIHelper.ActionModelArcBall(true);
                    Window<WndTask>.Instance.Hide();
                    if(WndEquipment.Exist == true)
                    {
                        WndEquipment.Instance.Show();
                    }
                    else
                    {
                        WndEquipment.Instance.Open(true);
                    }                    
                    return;
                }
			}
		}
	}
}
