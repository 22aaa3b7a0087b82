/*
 * User and password are kept from LoginDirServer for the login request that LoginGameServer sends,
 * so the two must run in that order. A login reply reaches FinishGameLogin through the listener
 * registered in the constructor, and FinishGameLogin is also handed to the request's timeout
 * object; because it clears the stored callback before calling it, only the first of these reaches
 * the caller.
 */
using System;
using PB;

namespace BeldeVia
{
    // Logs in to the game server: LoginDirServer opens the connection, LoginGameServer identifies the player on it.
    public class GameLoginManager
    {
        // Setting: the game server as host:port, from the environment variable BELDEVIA_SERVER.
        public static string ServerAddress = Environment.GetEnvironmentVariable("BELDEVIA_SERVER") ?? "127.0.0.1:47800";

        private string mUser;
        private string mPassword;
        private Action<e_return_code> mGameLoginCallback;

        public bool VerDiff { get; set; }

        public GameLoginManager()
        {
            CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_PLAYER_LOGIN, typeof(HC_PLAYER_LOGIN), OnGameLogin);
        }

        public void LoginDirServer(string user, string password, Action<e_return_code> callback)
        {
            mUser = user;
            mPassword = password;
            // Splits at the last colon: "h:47800" gives host "h" and port 47800; with no colon
            // Substring throws, and with a non-numeric port int.Parse throws.
            int colon = ServerAddress.LastIndexOf(':');
            CPackageTransceiver.GameServer.Connect(ServerAddress.Substring(0, colon), int.Parse(ServerAddress.Substring(colon + 1)), ok =>
            {
                if (callback != null) callback(ok ? e_return_code.ret_success : e_return_code.ret_offline_join_game_failed);
            });
        }

        public void LoginGameServer(Action<e_return_code> callback)
        {
            // A second call before the first finishes replaces the pending callback, so the
            // earlier one never runs.
            mGameLoginCallback = callback;
            CH_PLAYER_LOGIN msg = new CH_PLAYER_LOGIN();
            msg.user_id = mUser;
            msg.password = mPassword;
            CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_PLAYER_LOGIN,
                AccountDataManager.requestWaitTime, FinishGameLogin, true, 0.5f);
            CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_PLAYER_LOGIN, msgTimeout, msg);
        }

        private void OnGameLogin(object obj)
        {
            FinishGameLogin((e_return_code)((HC_PLAYER_LOGIN)obj).result);
        }

        private void FinishGameLogin(e_return_code ret)
        {
            Action<e_return_code> callback = mGameLoginCallback;
            mGameLoginCallback = null;
            if (callback != null) callback(ret);
        }
    }
}
