/*
 * Defeat screen after a PVP match: showing it turns off the joystick and hides the combat window,
 * and each of its four handled buttons sends CMD_ENTERMAINCITY to return to the main city. The
 * three icon buttons first set Global.Intensitytype to weapon, role or equipment, while
 * Button_Continue leaves it unchanged.
 */
namespace BeldeVia
{
	public class WndPvpFailing : Window<WndPvpFailing>
	{
		public WndPvpFailing()
		{}
		
		public override string PrefabName
		{
			get
			{
				return "WndPvpFailing";
			}
		}
		
		protected override bool OnShow()
		{
			Singleton<InputManager>.Instance.EnableJoystick = false;
			WndCombat.Instance.Hide();
			// OnShow returns true directly, without calling the base handler.
			return true;
		}
		
		protected override void OnClicked(UnityEngine.GameObject go)
		{
			switch (go.name)
			{
			case "Button_Continue":
			{
				Message cmd = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(cmd);
			}
				break;
			case "Button_Icon1":
			{
				BeldeVia.Data.Global.Intensitytype = BeldeVia.Data.IntensityType.WEAPON;
				Message cmd = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(cmd);
			}
				break;
			case "Button_Icon2":
			{
				BeldeVia.Data.Global.Intensitytype = BeldeVia.Data.IntensityType.ROLE;
				Message cmd = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(cmd);
			}
				break;
			case "Button_Icon3":
			{
				BeldeVia.Data.Global.Intensitytype = BeldeVia.Data.IntensityType.EQUIPMENT;
				Message cmd = new Message("CMD_ENTERMAINCITY");
				Singleton<MsgManager>.Instance.SendMessage(cmd);
			}
				break;
			}
		}
	}
}
