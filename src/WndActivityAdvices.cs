/*
 * Handles the two buttons of the advices tab: one opens the game's store page, and the other
 * starts a feedback mail through Helper.
 */
using UnityEngine;
					
namespace BeldeVia
{
	public class WndActivityAdvices : Window<WndActivityAdvices>
	{
		public override string PrefabName 
		{
			get {
				return "WndActivityAdvices";
			}
		}
		
		string APPID = "YOUR_APP_ID";

		protected override void OnClicked(GameObject go)
		{
			if(go.name == "Button_Appraise")
			{
				Application.OpenURL("market://details?id=com.example.shooter");
			}
			
			if(go.name == "Button_Proposal")
			{
				Helper.SendMailForAndroid("GUNS X ZOMBIES 2 Feedback", "", "feedback@mail.example", true);
			}
		}
	}
}
