using System;
using PB;
using UnityEngine;

namespace BeldeVia
{
    // Google Play Games wrapper. The sign-in is a local stand-in: the player id is made once and kept in PlayerPrefs.
    public class GPSManager
    {
        private string mPlayerId;

        public event Action OnLocalServerLoginSuccess;

        public void ConnectToGoogleServices()
        {
            if (mPlayerId != null) return;
            mPlayerId = PlayerPrefs.GetString("GooglePlayerId", string.Empty);
            if (mPlayerId == string.Empty)
            {
                mPlayerId = "local-" + Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString("GooglePlayerId", mPlayerId);
                PlayerPrefs.Save();
            }
            Debug.Log("GPSManager: signed in as " + mPlayerId);
        }

        // Signs in, connects to the game server and logs in; then AccountDataManager.RequestId and OnLocalServerLoginSuccess.
        public void ConnectToGoogleServicesAndLoginLocalServer()
        {
            ConnectToGoogleServices();
            GameLoginManager login = Singleton<GameLoginManager>.Instance;
            login.LoginDirServer(mPlayerId, string.Empty, ret =>
            {
                if (ret != e_return_code.ret_success)
                {
                    LoginFailed();
                    return;
                }
                login.LoginGameServer(r =>
                {
                    if (r == e_return_code.ret_success) Singleton<AccountDataManager>.Instance.RequestId(LoginSucceeded);
                    else LoginFailed();
                });
            });
        }

        public void SendScoreToLeaderboard(int score)
        {
            Debug.Log("GPSManager: leaderboard score " + score);
        }

        private void LoginSucceeded()
        {
            Action action = OnLocalServerLoginSuccess;
            OnLocalServerLoginSuccess = null;
            if (action != null) action();
        }

        // Without a connection RequestId shows the "no network" prompt and resets the login window.
        private void LoginFailed()
        {
            OnLocalServerLoginSuccess = null;
            CPackageTransceiver.GameServer.Close();
            Singleton<AccountDataManager>.Instance.RequestId();
        }
    }
}
