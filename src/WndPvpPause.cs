/*
 * Pause overlay for a PvP fight. Showing it copies the fight's timer text, disables the joystick,
 * sets Time.timeScale to 0 and hides the combat window; hiding it reverses each of those steps.
 * Continue hides the window, while Return restores the time scale and sends CMD_ENTERMAINCITY
 * through MsgManager.
 */
using UnityEngine;
using BeldeVia;
using PB;
namespace BeldeVia
{
    public class WndPvpPause : Window<WndPvpPause>
    {
        private UILabel mLabelMinutes;
        private UILabel mLabelSeconds;

        public WndPvpPause() : base() { }

        public override string PrefabName
        {
            get { return "WndPvpPause"; }
        }

        protected override bool OnShow()
        {
            // SetTime uses labels cached in OnOpen, so OnOpen must run before this.
            SetTime();

            Singleton<InputManager>.Instance.EnableJoystick = false;
            Time.timeScale = 0f;

            WndCombat.Instance.Hide();
            return true;
        }

        protected override bool OnHide()
        {
            Singleton<InputManager>.Instance.EnableJoystick = true;
            Time.timeScale = 1f;

            WndCombat.Instance.Show();
            return true;
        }

        protected override bool OnOpen()
        {
            mLabelMinutes = base.Label("Label_LevelTimeM");
            mLabelSeconds = base.Label("Label_LevelTimeS");

            return true;
        }
        
        public void SetTime()
        {
            // Copies the text once, so the shown time stays fixed while the game is paused.
            mLabelMinutes.text = WndCombat.Instance.LabelMinutes.text;
            mLabelSeconds.text = WndCombat.Instance.LabelSeconds.text;
        }

        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Continue":
                    {
                        // Hide triggers OnHide, which undoes the pause.
                        Hide();
                    }
                    break;
                case "Button_Return":
                    {
                        // This path does not hide the window, so the time scale is reset here
                        // before leaving for the main city.
                        Time.timeScale = 1f;

                        Message msg = new Message("CMD_ENTERMAINCITY");
                        Singleton<MsgManager>.Instance.SendMessage(msg);
                    }
                    break;
            }
        }
    }
}
