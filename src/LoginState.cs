/*
 * Runs the login game state as a small stage machine. Init reads a stored flag, sets the stage to
 * Logo and opens the message box and loading windows unshown. Enter registers OnMessage for
 * "LogoFinished", shows the loading window and posts that message at once. When OnMessage handles
 * it, the state changes to teaching or main city. Update acts only in the ForceUnzip and
 * AutoUpdate stages, filling the loading bar in each before moving on.
 */
using BeldeVia;
using System;
using UnityEngine;

namespace BeldeVia
{
    public sealed class LoginState : GameState
    {
        enum ELoginStage
        {
            ELS_Logo,
            ELS_ForceUnzip,
            ELS_AutoUpdate,
            ELS_Login,
        }

		public EGameStateType StateType
		{
			get { return EGameStateType.EGST_Login; }
		}

		/// <summary>
		/// Current stage read by Update; Init resets it to ELS_Logo.
		/// </summary>
		ELoginStage mStage;

        bool mForceUnzip = true;

        /// <summary>
        /// Tick counter shared by both progress stages and reset to 0 whenever a stage ends.
        /// </summary>
        int mToProgress = 0;

        public void Init()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, and Convert.ToBoolean maps 0 to
            // false and any other value to true, so the field's initial true is replaced here.
            mForceUnzip = Convert.ToBoolean(PlayerPrefs.GetInt("forceUnzip"));

            mStage = ELoginStage.ELS_Logo;
			Window<WndMsgBox>.Instance.Open(false);
            Window<WndLoading>.Instance.Open(false);
        }

        public void Destroy()
        {
            Window<WndLoading>.Instance.Close();
            Window<WndLogin>.Instance.Close();
			Window<WndMsgBox>.Instance.Close();
        }

        public void Enter()
        {
            Singleton<MsgManager>.Instance.Register("LogoFinished", OnMessage);

            Window<WndLoading>.Instance.OpenAndShow();

            Message msg = new Message("LogoFinished");
            Singleton<MsgManager>.Instance.PostMessage(msg);
        }        
 
        public void Exit()
        {
            Window<WndLoading>.Instance.Close();
			Window<WndMsgBox>.Instance.Close();

            // Must match the name and handler registered in Enter.
            Singleton<MsgManager>.Instance.Unregister("LogoFinished", OnMessage);
        }

        public void Update(float fTick)
        {
            switch (mStage)
            {
                case ELoginStage.ELS_Logo:
                    break;
                case ELoginStage.ELS_ForceUnzip:
                     // Counts one step per call whatever fTick is: the bar reaches 1.01 on the
                     // 101st call, and the 102nd call resets the counter and moves to the next
                     // stage.
                     if (mToProgress <= 100)
                     {
                         mToProgress++;
                         Window<WndLoading>.Instance.Progress = mToProgress * 0.01f;
                     }
                     else
                     {
                         mToProgress = 0;
                         mStage = ELoginStage.ELS_AutoUpdate;
                     }
                    break;
                case ELoginStage.ELS_AutoUpdate:
                    if (mToProgress <= 100)
                    {
                        mToProgress++;
                        Window<WndLoading>.Instance.Progress = mToProgress * 0.01f;
                    }
                    else
                    {
                        mToProgress = 0;
                        mStage = ELoginStage.ELS_Login;

                        // Leaving AutoUpdate closes the loading bar and opens the login window;
                        // Update then does nothing in ELS_Login.
                        Window<WndLoading>.Instance.Close();

                        Window<WndGameLogin>.Instance.Open(true);
                    }      
                    break;
                case ELoginStage.ELS_Login:
                    break;
            }
        }
        
        public void FixedUpdate(float fTick)
        {

        }

        public void LateUpdate(float fTick)
        {

        }

        public void OnMessage(Message msg)
        {
            switch (msg.Name)
            {
                case "EnterMainCity":
                    Window<WndLogin>.Instance.Close();
                    
                    // Resets GameManager before asking GameStateManager for the main city state.
                    GameManager.Instance.Reset();
					Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    break;
                case "LogoFinished":
                    Singleton<GPSManager>.Instance.ConnectToGoogleServices();
                    // A TeachStep of 0 sends the player into the teaching state; any other value
                    // goes straight to the main city.
                    if (Singleton<GameDataManager>.Instance.TeachStep == 0)
                    {
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_Teach);
                    }
                    else
                    {
                        Singleton<GameStateManager>.Instance.ChangeState(EGameStateType.EGST_MainCity);
                    }
                    break;
            }
        }
    }
}
