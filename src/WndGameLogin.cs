/*
 * Runs the login screen: on opening it immediately starts a Google services connection if the
 * device has a network route, showing a loading state while it waits. A UI_ResetLoginState
 * message, registered on open and dropped on close, returns the screen to its idle state with the
 * login button showing. Starting the game closes this window and goes to either the teaching state
 * or the login window, depending on the stored teach step.
 */
using UnityEngine;

namespace BeldeVia
{
    public class WndGameLogin : Window<WndGameLogin>
    {
        UIButton  mButton_Login;
        UISprite  mSprite_Verify;

        UILabel  mLabel_GameVersion;

        UILabel mLabel_Landing; 

        UIWidget mWidgetLoading;

        public override string PrefabName { get { return "WndGameLogin"; } }

        void RegisterMsg()
        {
            Singleton<MsgManager>.Instance.Register("UI_ResetLoginState", OnMessage);
        }
        
        void UnRegisterMsg()
        {
            Singleton<MsgManager>.Instance.Unregister("UI_ResetLoginState", OnMessage);
        }

        void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "UI_ResetLoginState":
                     SetLoginState(false);
                break;
            }
        }

        protected override bool OnOpen()
        {
            RegisterMsg();
            // Controls are fetched before OnClickLogin, which toggles them through SetLoginState.
            mWidgetLoading = UWidget("Widget_Loading");
            mButton_Login = UButton("Button_Login");
            mLabel_Landing = Label("Label_Landing");
            mSprite_Verify = Sprite("Sprite_Verify");
            mLabel_GameVersion = Label("Label_GameVersion");
            mSprite_Verify.gameObject.SetActive(false);
            // Tries to log in straight away, without waiting for a button click.
            OnClickLogin();
            mLabel_GameVersion.text = Application.version;
            return true;
        }

        /// <summary>
        /// true shows the loading widget and landing label and hides and disables the login button;
        /// false reverses all four.
        /// </summary>
        void SetLoginState(bool isLanding)
        {
            mWidgetLoading.gameObject.SetActive(isLanding);
            mButton_Login.gameObject.SetActive(!isLanding);
            mLabel_Landing.gameObject.SetActive(isLanding);
            mButton_Login.enabled = !isLanding;
        }
    
        protected override void OnClicked(GameObject go)
        {
            switch (go.name)
            {
                case "Button_Login":
                    OnClickLogin();
                    break;
                case "Button_StartGame":
                    OnClickStartGame();
                    break;
                case "Button_Verify":
                    GameManager.Instance.GameOver();
                   
                    break;
            }
        }

        public void StartGame ()
        {
            mButton_Login.gameObject.SetActive (false);
            OnClickStartGame ();
        }

        void OnClickStartGame()
        {
            Close();
            // A teach step of 0 sends the player into the teaching state; any other value opens
            // the login window.
            if (Singleton<GameDataManager>.Instance.TeachStep == 0)
            {
                Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Teach);
            }
            else
            {
                Window<WndLogin>.Instance.Open();
            }
            // Runs on both paths, so SetWndLogin(false) is called even when the teaching state was
            // chosen.
            Window<WndLogin>.Instance.SetWndLogin(false);
        }

        void OnClickLogin()
        {
            // Nothing happens here when offline, because CheckNetStatus has already reset the
            // state and shown the prompt.
            if (CheckNetStatus())
            {
              SetLoginState(true);
              Singleton<GPSManager>.Instance.ConnectToGoogleServices();
            }
        }
        
        protected override bool OnClose()
        {
            UnRegisterMsg();
            return base.OnClose();
        }

        /// <summary>
        /// 网络检测
        /// </summary>
        private bool CheckNetStatus()
        {
            bool netIsOk = false;
            // internetReachability only reports whether a network route exists, not that a server
            // answers.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                netIsOk = true;
            }
            else
            {
                SetLoginState(false);
                // The confirm and cancel callbacks are the same and just hide the prompt box.
                System.Action CallBack = () =>
                {
                   Window<WndPromptBox>.Instance.Hide();
                };
                Window<WndPromptBox>.Instance.OpenAndShow();
                Window<WndPromptBox>.Instance.SettingPanel(string.Empty, Localization.Get("1000019"),
                     CallBack, CallBack, Localization.Get("1250024"));
            }
            return netIsOk;
        }
    }
}
