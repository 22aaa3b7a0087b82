/*
 * Wraps the game server's request and reply protocol for one player's account. Most public Request
 * methods check CPackageTransceiver.GameServer.IsConnected, store the caller's callbacks in
 * private fields, stamp the message with the account id and user id, and send it with a MsgTimeout
 * keyed to the expected reply command. Init registers reply handlers that read the result code,
 * run the stored success or failure callback and usually clear it; Release removes them again.
 * Each request has its own timeout handler, which shows a prompt only for
 * ret_offline_wait_overtime and usually drops the stored callbacks. RequestId must succeed first,
 * because its reply sets the ids that most later requests copy into their messages.
 */
namespace BeldeVia
{
using System;
using System.Collections.Generic;
using UnityEngine;
using PB;

/// <summary>
/// A singleton that holds the account identity and one callback slot per kind of server request.
/// All of its state is in instance fields, so every caller shares the same pending callbacks: a
/// second call of the same Request method before the reply arrives replaces the first caller's
/// callbacks.
/// </summary>
public sealed class AccountDataManager : Singleton<AccountDataManager>
{
    /// <summary>
    /// Set only by GetIdCallback, from msg.db_id. It stays 0 until RequestId succeeds, and most
    /// requests copy it into msg.id.
    /// </summary>
    private uint _account_id;
    /// <summary>
    /// Set together with _account_id, from the reply's byte array. Requests that send it convert it
    /// back to bytes with Helper before sending, except the mail requests, which send the string
    /// itself.
    /// </summary>
    private string _user_id;
    /// <summary>
    /// Holds the last HC_GET_PLAYER_DATA reply. GetPlayerDataCallback stores it even when result is
    /// non-zero, and the PlayerData setter can also replace it.
    /// </summary>
    private HC_GET_PLAYER_DATA _playerData;

    /// <summary>
    /// The callback fields below are slots for a single reply: a Request method fills them, and the
    /// matching reply or timeout handler runs them and, for most of them, sets them back to null.
    /// </summary>
    private Action _requestIdAction;
    /// <summary>
    /// Holds the success callback of RequestGetPlayerData. GetPlayerDataCallback runs it on result
    /// 0, and RequestGetPlayerDataTimeOutCallback clears it.
    /// </summary>
    private Action<HC_GET_PLAYER_DATA> _GetPlayerDataTimeOutCallback;
    /// <summary>
    /// These three slots are shared by RequestSetPlayerData and RequestPlayerAuthen. Result 0 runs
    /// Succesed, -10008 runs Unusual, and any other result runs Faild.
    /// </summary>
    private Action _SetPlayerDataSuccesed;
    private Action _SetPlayerDataUnusual;
    private Action _SetPlayerDataFaild;
    /// <summary>
    /// The purchase pair. The success delegate gets the reply on result 0. The fail delegate runs
    /// on a non-zero result or on an offline timeout.
    /// </summary>
    private Action<HC_PURCHASE> _updatePurchaseAction;
    private Action _updatePurchaseFailAction;
    private Action<HC_UPDATE_PVP_DATA> _updatePvpDataAction;
    private Action<HC_GET_PVP_DATA> _getPvpDataAction;
    private Action<HC_GET_PVP_RANK> _getPvpRankListAction;
    private Action<HC_GET_COMBAT> _getPvpCombatListAction;
    private Action<HC_PVP_END> _pvpEndListAction;
    /// <summary>
    /// Set by RequestPvpEnd. It runs on the timeout and on failure replies other than -10007, and
    /// it is nulled after it runs.
    /// </summary>
    private Action _errorPvpEndAction;
    private Action<HC_PVP_SETTLEMENT> _pvpWeeklySettlementAction;
    private Action<HC_DATA_RET> _updateDataAction;
    /// <summary>
    /// Text chosen by the caller of RequestUpdateData. The timeout handler shows it and then resets
    /// it to empty. The matching _updateDataFaildText is shown by GetDataCallback when result is
    /// non-zero.
    /// </summary>
    private string _updateDataTimeoutText = string.Empty;
    private string _updateDataFaildText = string.Empty;
    private Action<HC_UPDATE_BASE_ATTR> _updateBaseDataAction;
    /// <summary>
    /// The timeout prompt text for RequestUpdateBaseData. A failure reply does not use it;
    /// GetBaseDataCallback shows a fixed text instead.
    /// </summary>
    private string _updateBaseDataTimeoutText = string.Empty;
    /// <summary>
    /// GetPayGiftDateCallBack runs the success slot on result 0 and the fail slot otherwise. It
    /// then clears all three pay-gift slots, so a duplicate reply finds nothing to run.
    /// </summary>
    private Action<HC_PAY_GIFT> _GetPayGiftDataSuccesed;
    private Action _GetPayGiftDataUnusual;
    private Action _GetPayGiftDataFaild;
    private Action<HC_TIME_LIMIT_PURCHASE> _GetLimitTimeBuyDataSuccesed;
    private Action _GetLimitTimeBuyDataUnusual;
    private Action _GetLimitTimeBuyDataFaild;
    /// <summary>
    /// Neither the mail reply handlers nor MailRequstTimeout clear these two slots. They stay set
    /// until the next RequestUpdateMailData or RequestReadMail replaces them.
    /// </summary>
    private Action<HC_GET_MAIL> updateMailDataAction;
    private Action<HC_READ_MAIL> recieveReadedMailResult;
    /// <summary>
    /// The PVPRes pairs that follow all use the same scheme: the reply handler calls the success
    /// delegate on result 0 and the fail delegate otherwise, then sets both to null.
    /// </summary>
    private Action<HC_JOIN_RES> _GetPVPResRankDataSuccesed;
    private Action _GetPVPResRankDataFaild;
    private Action<HC_START_RESCOMBAT> _GetPVPResMatchSuccesed;
    private Action _GetPVPResMatchFaild;
    private Action<HC_REVENGE> _GetPVPResRevengeSuccesed;
    private Action _GetPVPResRevengeFaild;
    private Action<HC_GET_RESCOMBAT_RECORD> _GetPVPResRecordSuccesed;
    private Action _GetPVPResRecordFaild;
    private Action<HC_GET_RES_RANK> _GetPVPResLeaderBoardSuccesed;
    private Action _GetPVPResLeaderBoardFaild;
    private Action<HC_UPDATE_RES_DEFEND> _UpdatePVPResDefenceSuccesed;
    private Action _UpdatePVPResDefenceFaild;
    private Action<HC_END_RESCOMBAT> _UpdatePVPResFightInfoSuccesed;
    private Action _UpdatePVPResFightInfoFaild;

    /// <summary>
    /// Registers one reply handler per HC command, and pairs each command with the message type
    /// that its handler casts obj back to with "as". Call it before any Request method, or no
    /// handler is listening when the reply arrives.
    /// </summary>
    public void Init()
    {
        // The helper singleton is initialised before the listeners are registered. Release also
        // handles it first.
        Singleton<AccountDataManagerHelper>.Instance.Init();
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_PLAYER_DB, typeof(HC_GET_PLAYER_DB), GetIdCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_PLAYER_DATA, typeof(HC_GET_PLAYER_DATA), GetPlayerDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_SET_PLAYER_DATA, typeof(HC_SET_PLAYER_DATA), SetPlayerDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_PURCHASE, typeof(HC_PURCHASE), GetPurchaseCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_UPDATE_PVP_DATA, typeof(HC_UPDATE_PVP_DATA), UpdatePvpDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_PVP_DATA, typeof(HC_GET_PVP_DATA), GetPvpPlayerListCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_PVP_RANK, typeof(HC_GET_PVP_RANK), GetPvpRankListCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_COMBAT, typeof(HC_GET_COMBAT), GetPvpCombatListCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_PVP_END, typeof(HC_PVP_END), PvpEndCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_PVP_SETTLEMENT, typeof(HC_PVP_SETTLEMENT), PvpWeeklySettlementCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_PAY_GIFT, typeof(HC_PAY_GIFT), GetPayGiftDateCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_TIME_LIMIT_PURCHASE, typeof(HC_TIME_LIMIT_PURCHASE), GetLimitTimeBuyDateCallBack);
        // Four HC commands (achievement, growth, account and data attributes) share
        // GetDataCallback. They therefore also share the single _updateDataAction slot and its
        // texts.
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_DATA_ACHIEVE, typeof(HC_DATA_RET), GetDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_DATA_GROWTH, typeof(HC_DATA_RET), GetDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_DATA_ACCOUNT, typeof(HC_DATA_RET), GetDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_UPDATE_BASE_ATTR, typeof(HC_UPDATE_BASE_ATTR), GetBaseDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_UPDATE_DATA_ATTR, typeof(HC_DATA_RET), GetDataCallback);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_AUTHEN, typeof(HC_AUTHEN), CheckPlayerAuthen);
        // Mailbox
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_MAIL, typeof(HC_GET_MAIL), UpdateMailData);

        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_READ_MAIL, typeof(HC_READ_MAIL), RecieveReadedMailResult);
        // PVP
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_JOIN_RES, typeof(HC_JOIN_RES), RequestPVPResRankDataCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_UPDATE_RES_DEFEND, typeof(HC_UPDATE_RES_DEFEND), UpdatePVPResDefenceCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_START_RESCOMBAT, typeof(HC_START_RESCOMBAT), RequestPVPResMatchCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_END_RESCOMBAT, typeof(HC_END_RESCOMBAT), UpdatePVPResFightInfoCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_RESCOMBAT_RECORD, typeof(HC_GET_RESCOMBAT_RECORD), RequestPVPResRecordCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_REVENGE, typeof(HC_REVENGE), RequestPVPResRevengeCallBack);
        CPackageTransceiver.GameServer.RegisterListener(MSG_CMD.CMD_HC_GET_RES_RANK, typeof(HC_GET_RES_RANK), RequestPVPResLeaderBoardCallBack);
    }

    /// <summary>
    /// Undoes Init. Each RegisterListener in Init has a RemoveListener here with the same command
    /// and handler, so a listener added to Init needs its removal added here as well.
    /// </summary>
    public void Release()
    {
        Singleton<AccountDataManagerHelper>.Instance.Release();
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_PLAYER_DB, GetIdCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_PLAYER_DATA, GetPlayerDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_SET_PLAYER_DATA, SetPlayerDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_PURCHASE, GetPurchaseCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_UPDATE_PVP_DATA, UpdatePvpDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_PVP_DATA, GetPvpPlayerListCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_PVP_RANK, GetPvpRankListCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_COMBAT, GetPvpCombatListCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_PVP_END, PvpEndCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_PVP_SETTLEMENT, PvpWeeklySettlementCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_PAY_GIFT, GetPayGiftDateCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_TIME_LIMIT_PURCHASE, GetLimitTimeBuyDateCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_DATA_ACHIEVE, GetDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_DATA_GROWTH, GetDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_DATA_ACCOUNT, GetDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_UPDATE_BASE_ATTR, GetBaseDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_UPDATE_DATA_ATTR, GetDataCallback);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_AUTHEN, CheckPlayerAuthen);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_MAIL, UpdateMailData);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_READ_MAIL, RecieveReadedMailResult);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_JOIN_RES, RequestPVPResRankDataCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_UPDATE_RES_DEFEND, UpdatePVPResDefenceCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_START_RESCOMBAT, RequestPVPResMatchCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_END_RESCOMBAT, UpdatePVPResFightInfoCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_RESCOMBAT_RECORD, RequestPVPResRecordCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_REVENGE, RequestPVPResRevengeCallBack);
        CPackageTransceiver.GameServer.RemoveListener(MSG_CMD.CMD_HC_GET_RES_RANK, RequestPVPResLeaderBoardCallBack);
    }

    /// <summary>
    /// Every prompt button built here uses this action. It only hides the prompt window.
    /// </summary>
    private void PromptBoxAction()
    {
        Window<WndPromptBox>.Instance.Hide();
    }

    /// <summary>
    /// Shows the shared prompt window. The window is opened only if it does not exist yet, then
    /// reconfigured and shown. Repeated calls reuse the same window, and the latest title and text
    /// replace the earlier ones.
    /// </summary>
    private void OpenPromptBox(string title, string text)
    {
        if (!Window<WndPromptBox>.Exist) Window<WndPromptBox>.Instance.Open(true);
        // Both action slots receive PromptBoxAction, so either response just hides the box. The
        // button label is a fixed literal, not a localized key.
        Window<WndPromptBox>.Instance.SettingPanel(title, text, PromptBoxAction, PromptBoxAction, "确定");
        Window<WndPromptBox>.Instance.Show();
    }

    /// <summary>
    /// The prompt for a lost connection. eventA starts GPSManager's connect-and-login flow and then
    /// hides the box; eventB only hides it.
    /// </summary>
    private void OpenPromptBoxAndReconnection(string title, string text)
    {
        Action eventA = () =>
        {
            Singleton<GPSManager>.Instance.ConnectToGoogleServicesAndLoginLocalServer();
            PromptBoxAction();
        };

        Action eventB = () =>
        {
            PromptBoxAction();
        };

        if (!Window<WndPromptBox>.Exist) Window<WndPromptBox>.Instance.Open(true);
        // eventB fills two of the three action slots. Both button labels come from Localization,
        // in the same call shape that RequestLoginLocalServer uses.
        Window<WndPromptBox>.Instance.SettingPanel(title, text, eventA, eventB, eventB, Localization.Get("1000077"), Localization.Get("1250025"));
        Window<WndPromptBox>.Instance.Show();
    }

    #region 数据访问

    // "平台账号在游戏服务器上的唯一标识（全平台唯一）";
    public uint Account_id
    {
        get { return _account_id; }
    }

    // "玩家的平台账号(如果平台为官方账号，则只存官方id，如果有多个帐号平台，则 平台：平台账号ID)";
    public string User_id
    {
        get { return _user_id; }
    }

    /// <summary>
    /// Returns the reply last cached by GetPlayerDataCallback. The public setter lets callers
    /// replace it or clear it.
    /// </summary>
    public HC_GET_PLAYER_DATA PlayerData
    {
        get { return _playerData; }
        set { _playerData = value; }
    }

    #endregion
    
    #region 请求Id

    /// <summary>
    /// The wait given to every MsgTimeout in this class. Because it is static readonly, all
    /// requests share one value.
    /// </summary>
    public static readonly float requestWaitTime = 5f;

    /// <summary>
    /// The timeout for RequestId. Only ret_offline_wait_overtime turns the screensaver off, posts
    /// UI_ResetLoginState and opens the prompt; any other code just drops the pending callback.
    /// </summary>
    private void RequestIdTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            Message message = new Message("UI_ResetLoginState");
            Singleton<MsgManager>.Instance.PostMessage(message);
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140031"));
        }
        // Cleared for every return code. A reply that arrives after the timeout still sets the ids
        // in GetIdCallback, but it finds no action to run.
        _requestIdAction = null;
    }

    /// <summary>
    /// Asks the server for the account's ids. The request has no message body. GetIdCallback stores
    /// the ids and then runs the action.
    /// </summary>
    public void RequestId(Action action = null)
    {
        // When disconnected, it posts UI_ResetLoginState and opens the plain prompt. It offers no
        // reconnect button, unlike most request methods here.
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            Message message = new Message("UI_ResetLoginState");
            Singleton<MsgManager>.Instance.PostMessage(message);
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }

        // A null action does not clear the slot, so a callback stored by an earlier call that is
        // still pending survives.
        if (action != null)
        {
            _requestIdAction = action;
        }

        // The timeout watches the reply command CMD_HC_GET_PLAYER_DB, while Request sends the CH
        // command. Every request below pairs an HC timeout with a CH send in the same way.
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_PLAYER_DB,
            requestWaitTime, RequestIdTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_PLAYER_DB, msgTimeout);
        Debug.Log("请求 MSG_CMD.CMD_CH_GET_PLAYER_DB");
    }
    #endregion

    #region 请求玩家数据   

    /// <summary>
    /// The timeout for RequestGetPlayerData. Unlike RequestId's timeout, it posts no login-state
    /// message.
    /// </summary>
    private void RequestGetPlayerDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140032"));
        }
        _GetPlayerDataTimeOutCallback = null;
    }

    /// <summary>
    /// Requests the full player data. It depends on RequestId having succeeded, because Account_id
    /// and User_id go into the message.
    /// </summary>
    public void RequestGetPlayerData(Action<HC_GET_PLAYER_DATA> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }

        // Assigned without a null check, so passing null clears any earlier caller's callback.
        _GetPlayerDataTimeOutCallback = action;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_PLAYER_DATA,
            requestWaitTime, RequestGetPlayerDataTimeOutCallback, true, 0.5f);
        CH_GET_PLAYER_DATA msg = new CH_GET_PLAYER_DATA();
        // The properties read the same fields that the other methods use directly as _account_id
        // and _user_id.
        msg.id = Account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(User_id);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_PLAYER_DATA, msgTimeout, msg);
    }

    #endregion

    #region 请求更新玩家数据

    /// <summary>
    /// Shared by RequestSetPlayerData and RequestPlayerAuthen, which use the same three slots. A
    /// timeout on either request therefore clears the callbacks of both.
    /// </summary>
    private void RequestSetPlayerDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _SetPlayerDataSuccesed = null;
        _SetPlayerDataUnusual = null;
        _SetPlayerDataFaild = null;
    }

    /// <summary>
    /// Sends a CH_SET_PLAYER_DATA built by the caller. Its id and user_id are overwritten first, so
    /// values the caller put there are replaced. action_1, action_2 and action_3 map to result 0,
    /// to -10008 and to every other result.
    /// </summary>
    public void RequestSetPlayerData(CH_SET_PLAYER_DATA msg, Action action_1, Action action_2, Action action_3)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        msg.id = Account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(User_id);
        _SetPlayerDataSuccesed = action_1;
        _SetPlayerDataUnusual = action_2;
        _SetPlayerDataFaild = action_3;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_SET_PLAYER_DATA,
            requestWaitTime, RequestSetPlayerDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_SET_PLAYER_DATA, msgTimeout, msg);
    }

    /// <summary>
    /// The same flow as RequestSetPlayerData, for CH_AUTHEN. It writes the same slots, so a set
    /// request and an authen request in flight together overwrite each other's callbacks. When
    /// disconnected it shows the plain prompt, with no reconnect option.
    /// </summary>
    public void RequestPlayerAuthen(CH_AUTHEN msg, Action action_1, Action action_2, Action action_3)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        msg.id = Account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(User_id);
        _SetPlayerDataSuccesed = action_1;
        _SetPlayerDataUnusual = action_2;
        _SetPlayerDataFaild = action_3;
        // The timeout is armed on CMD_HC_AUTHEN but handled by the set-player-data timeout, which
        // clears the shared slots.
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_AUTHEN, requestWaitTime,
            RequestSetPlayerDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_AUTHEN, msgTimeout, msg);
    }

    #endregion

    #region 充值

    /// <summary>
    /// On ret_offline_wait_overtime the prompt appears and the fail callback runs. Other return
    /// codes clear both callbacks without running fail.
    /// </summary>
    private void RequestPurchaseTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140034"));
            if (_updatePurchaseFailAction != null)
                _updatePurchaseFailAction();
        }
        _updatePurchaseFailAction = null;
        _updatePurchaseAction = null;
    }

    /// <summary>
    /// Sends a purchase record for the account. fail_action runs on a failure reply or an offline
    /// timeout, but not when the server is already disconnected at call time; that path only opens
    /// the prompt.
    /// </summary>
    public void RequestUpdatePurchase(data_purchase purchase, Action<HC_PURCHASE> succeed_action, Action fail_action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }

        _updatePurchaseAction = succeed_action;
        _updatePurchaseFailAction = fail_action;

        CH_PURCHASE msg = new CH_PURCHASE();
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        msg.data = purchase;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_PURCHASE,
            requestWaitTime, RequestPurchaseTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_PURCHASE, msgTimeout, msg);
    }

    #endregion

    /// <summary>
    /// Lets a caller test the connection before it builds a request. When it returns false, it has
    /// also opened the reconnect prompt.
    /// </summary>
    public bool CheckGameServerConnected()
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return false;
        }
        return true;
    }

    //检查连接是否有效
    public void RequestLoginLocalServer(Action callback)
    {
        // With no network at all, the prompt's first action hides the box and calls this method
        // again with the same callback. The check repeats until the device has network or the user
        // picks one of the hide-only actions.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Action eventA = () =>
            {
                Window<WndPromptBox>.Instance.Hide();
                RequestLoginLocalServer(callback);
            };

            Action eventB = () =>
            {
                Window<WndPromptBox>.Instance.Hide();
            };

            // Here OpenAndShow comes before SettingPanel, the reverse of the order in
            // OpenPromptBox.
            Window<WndPromptBox>.Instance.OpenAndShow();
            Window<WndPromptBox>.Instance.SettingPanel(Localization.Get("1140023"), Localization.Get("1140024"), 
                eventA, eventB, eventB, Localization.Get("1000077"), Localization.Get("1250025"));
        }
        else
        {
            // The network is reachable but the game server is not connected. The method starts the
            // connect-and-login flow and leaves the callback until GPSManager raises
            // OnLocalServerLoginSuccess.
            if (!CPackageTransceiver.GameServer.IsConnected)
            {
                Singleton<GPSManager>.Instance.ConnectToGoogleServicesAndLoginLocalServer();
                if (callback != null)
                {
                    // A new handler is added on each call that reaches this branch. The callback
                    // runs when login succeeds, not when this method returns.
                    Singleton<GPSManager>.Instance.OnLocalServerLoginSuccess += () =>
                    {
                        callback();
                    };
                }
            }
            else
            {
                // Already connected, so the callback runs synchronously before the method returns.
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }

    #region 请求更新PVP基础数据

    /// <summary>
    /// UpdatePvpDataCallback never clears _updatePvpDataAction, so only this timeout or the next
    /// RequestUpdatePvpData replaces it.
    /// </summary>
    private void RequestUpdatePvpDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140035"));
        }
        _updatePvpDataAction = null;
    }

    /// <summary>
    /// Uploads the player's item_pvp data. action receives the reply only on result 0; -10007 and
    /// other failures open different prompts instead.
    /// </summary>
    public void RequestUpdatePvpData(item_pvp data, Action<HC_UPDATE_PVP_DATA> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }

        _updatePvpDataAction = action;
        CH_UPDATE_PVP_DATA msg = new CH_UPDATE_PVP_DATA();
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        msg.data = data;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_UPDATE_PVP_DATA,
            requestWaitTime, RequestUpdatePvpDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_UPDATE_PVP_DATA, msgTimeout, msg);
    }

    #endregion

    #region 请求获取玩家列表

    private void RequestPvpPlayerListTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140036"));
        }
        _getPvpDataAction = null;
    }

    /// <summary>
    /// Fetches PVP player data for the account. GetPvpPlayerListCallback passes the reply to action
    /// on result 0 and keeps the slot afterwards.
    /// </summary>
    public void RequestPvpPlayerList(Action<HC_GET_PVP_DATA> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        CH_GET_PVP_DATA msg = new CH_GET_PVP_DATA();
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        _getPvpDataAction = action;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_PVP_DATA,
            requestWaitTime, RequestPvpPlayerListTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_PVP_DATA, msgTimeout, msg);
    }

    #endregion

    #region 排行榜

    private void RequestPvpRankListTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140037"));
        }
        _getPvpRankListAction = null;
    }

    /// <summary>
    /// is_top goes to the server unchanged. The reply reaches action only on result 0.
    /// </summary>
    public void RequestPvpRankList(bool is_top, Action<HC_GET_PVP_RANK> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        CH_GET_PVP_RANK msg = new CH_GET_PVP_RANK();
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        msg.is_top = is_top;
        _getPvpRankListAction = action;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_PVP_RANK,
            requestWaitTime, RequestPvpRankListTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_PVP_RANK, msgTimeout, msg);
    }

    #endregion

    #region 晶钻战集

    private void RequestPvpCombatListTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140038"));
        }
        _getPvpCombatListAction = null;
    }

    public void RequestPvpCombatList(Action<HC_GET_COMBAT> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // Only user_id is set on CH_GET_COMBAT; no account id is stamped here.
        CH_GET_COMBAT msg = new CH_GET_COMBAT();
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        _getPvpCombatListAction = action;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_COMBAT,
            requestWaitTime, RequestPvpCombatListTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_COMBAT, msgTimeout, msg);
    }

    #endregion

    #region 结束挑战

    /// <summary>
    /// Runs errorAction whenever it is set, whatever the return code. A caller of RequestPvpEnd is
    /// therefore told even when the wait ended for a reason other than going offline.
    /// </summary>
    private void RequestPvpEndTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140039"));
        }
        _pvpEndListAction = null;
        if (_errorPvpEndAction != null)
        {
            _errorPvpEndAction();
            _errorPvpEndAction = null;
        }
    }

    /// <summary>
    /// Reports a finished combat. errorAction runs at once when disconnected, on a failure reply
    /// other than -10007, or on timeout; action runs only on result 0.
    /// </summary>
    public void RequestPvpEnd(item_combat itemCombat, Action<HC_PVP_END> action, Action errorAction)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            if (errorAction != null)
            {
                errorAction();
            }
            return;
        }
        // Only the combat record is sent; this message gets no account id or user id.
        CH_PVP_END msg = new CH_PVP_END();
        msg.combat = itemCombat;
        _pvpEndListAction = action;
        _errorPvpEndAction = errorAction;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_PVP_END,
            requestWaitTime, RequestPvpEndTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_PVP_END, msgTimeout, msg);
    }

    #endregion

    #region 请求结算

    /// <summary>
    /// Despite the Callback suffix, this is the timeout handler for RequestPvpWeeklySettlement.
    /// </summary>
    private void RequestPvpWeeklySettlementCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140040"));
        }
        _pvpWeeklySettlementAction = null;
    }

    /// <summary>
    /// Requests the weekly PVP settlement for the account. In PvpWeeklySettlementCallback a reply
    /// of -20001 is dropped silently.
    /// </summary>
    public void RequestPvpWeeklySettlement(Action<HC_PVP_SETTLEMENT> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        CH_PVP_SETTLEMENT msg = new CH_PVP_SETTLEMENT();
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        _pvpWeeklySettlementAction = action;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_PVP_SETTLEMENT,
            requestWaitTime, RequestPvpWeeklySettlementCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_PVP_SETTLEMENT, msgTimeout, msg);
    }

    #endregion

    #region 关闭目录服连接
    public void RequestCloseDirServer()
    {
    }
    #endregion

    #region 更新服务器玩家数据

    /// <summary>
    /// Shows the caller's timeout text and resets it. _updateDataFaildText is left in place for
    /// GetDataCallback.
    /// </summary>
    private void RequestDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), _updateDataTimeoutText);
        }
        _updateDataAction = null;
        _updateDataTimeoutText = string.Empty;
    }

    /// <summary>
    /// Sends msg as ch_cmd and arms the timeout on hc_cmd. Each case in RequestUpdateData passes a
    /// CH command together with its own HC reply command.
    /// </summary>
    void _RequestUpdateData(MSG_CMD hc_cmd, MSG_CMD ch_cmd, object msg)
    {
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(hc_cmd, requestWaitTime,
            RequestDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(ch_cmd, msgTimeout, msg);
    }

    /// <summary>
    /// A generic upload for four kinds of data, selected by cmd. obj must be the CH message type
    /// for that cmd, because each case casts it with "as" and then writes to it. All four replies
    /// come back as HC_DATA_RET to GetDataCallback.
    /// </summary>
    public void RequestUpdateData(MSG_CMD cmd, object obj, Action<HC_DATA_RET> action, string timeoutText, string faildText)
    {
        // While disconnected, achievement and growth uploads return without a prompt; the account
        // and data-attribute kinds show the offline prompt. Neither case tries to reconnect.
        if (!CPackageTransceiver.GameServer.IsConnected) 
        {
            if (cmd != MSG_CMD.CMD_CH_DATA_ACHIEVE && cmd != MSG_CMD.CMD_CH_DATA_GROWTH)
            {
                OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            }
            return;
        }

        // The callback and the texts are stored before the switch. A cmd outside the four cases
        // therefore stores them but sends nothing and arms no timeout.
        _updateDataAction = action;
        _updateDataTimeoutText = timeoutText;
        _updateDataFaildText = faildText;

        // For example, cmd CMD_CH_DATA_GROWTH with a CH_DATA_GROWTH obj has its id and user_id
        // stamped, is sent as CMD_CH_DATA_GROWTH, and its timeout waits on CMD_HC_DATA_GROWTH.
        switch (cmd)
        {
            case MSG_CMD.CMD_CH_DATA_ACHIEVE:
                CH_DATA_ACHIEVE msg_0 = obj as CH_DATA_ACHIEVE;
                msg_0.id = _account_id;
                msg_0.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
                _RequestUpdateData(MSG_CMD.CMD_HC_DATA_ACHIEVE, MSG_CMD.CMD_CH_DATA_ACHIEVE, msg_0);
                break;
            case MSG_CMD.CMD_CH_DATA_GROWTH:
                CH_DATA_GROWTH msg_1 = obj as CH_DATA_GROWTH;
                msg_1.id = _account_id;
                msg_1.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
                _RequestUpdateData(MSG_CMD.CMD_HC_DATA_GROWTH, MSG_CMD.CMD_CH_DATA_GROWTH, msg_1);
                break;
            case MSG_CMD.CMD_CH_DATA_ACCOUNT:
                CH_DATA_ACCOUNT msg_2 = obj as CH_DATA_ACCOUNT;
                msg_2.id = _account_id;
                msg_2.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
                _RequestUpdateData(MSG_CMD.CMD_HC_DATA_ACCOUNT, MSG_CMD.CMD_CH_DATA_ACCOUNT, msg_2);
                break;
            case MSG_CMD.CMD_CH_UPDATE_DATA_ATTR:
                CH_UPDATE_DATA_ATTR msg_3 = obj as CH_UPDATE_DATA_ATTR;
                msg_3.id = _account_id;
                msg_3.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
                _RequestUpdateData(MSG_CMD.CMD_HC_UPDATE_DATA_ATTR, MSG_CMD.CMD_CH_UPDATE_DATA_ATTR, msg_3);
                break;
        }
    }

    #endregion

    #region 更新所有玩家数据

    /// <summary>
    /// The timeout for RequestUpdateBaseData. It shows the caller's text, then clears the callback
    /// and the text.
    /// </summary>
    private void RequestBaseDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), _updateBaseDataTimeoutText);
        }
        _updateBaseDataAction = null;
        _updateBaseDataTimeoutText = string.Empty;
    }

    /// <summary>
    /// Uploads the base attributes. The caller's message has its id and user_id overwritten before
    /// sending, and timeout_text is used only for an offline timeout.
    /// </summary>
    public void RequestUpdateBaseData(CH_UPDATE_BASE_ATTR msg, Action<HC_UPDATE_BASE_ATTR> action, string timeout_text)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        _updateBaseDataAction = action;
        msg.id = _account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(_user_id);
        _updateBaseDataTimeoutText = timeout_text;

        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_UPDATE_BASE_ATTR,
            requestWaitTime, RequestBaseDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_UPDATE_BASE_ATTR, msgTimeout, msg);
    }

    #endregion

    #region 请求买一送一

    /// <summary>
    /// The pay-gift timeout uses the same localized text key as several other timeouts here, and it
    /// clears all three slots.
    /// </summary>
    private void RequestGetPayGiftDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPayGiftDataSuccesed = null;
        _GetPayGiftDataUnusual = null;
        _GetPayGiftDataFaild = null;
    }

    private void GetPayGiftDateCallBack(object obj)
    {
        HC_PAY_GIFT msg = obj as HC_PAY_GIFT;
        if (msg.result == 0)
        {
            if (_GetPayGiftDataSuccesed != null)
                _GetPayGiftDataSuccesed(msg);
        }
        else
        {
            if (_GetPayGiftDataFaild != null)
                _GetPayGiftDataFaild();
        }
        _GetPayGiftDataSuccesed = null;
        _GetPayGiftDataUnusual = null;
        _GetPayGiftDataFaild = null;
    }

    /// <summary>
    /// action_1 receives the reply on result 0, and action_3 runs on any other result. When
    /// disconnected, this method offers the reconnect prompt.
    /// </summary>
    public void RequestPayGiftData(Action<HC_PAY_GIFT> action_1,Action action_2, Action action_3)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        CH_PAY_GIFT msg = new CH_PAY_GIFT();
        msg.id = Account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(User_id);
        _GetPayGiftDataSuccesed = action_1;
        _GetPayGiftDataUnusual = action_2;
        _GetPayGiftDataFaild = action_3;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_PAY_GIFT,
            requestWaitTime, RequestGetPayGiftDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_PAY_GIFT, msgTimeout, msg);
    }

    #endregion

    #region 限时购买
    /// <summary>
    /// The limited-time purchase timeout. It clears all three slots whatever the return code.
    /// </summary>
    private void RequestGetLimitTimeBuyDataTimeOutCallback(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetLimitTimeBuyDataSuccesed = null;
        _GetLimitTimeBuyDataUnusual = null;
        _GetLimitTimeBuyDataFaild = null;
    }

    /// <summary>
    /// Same dispatch as the pay-gift handler: result 0 passes the reply to the success slot,
    /// anything else runs the fail slot, and then all three slots are reset.
    /// </summary>
    private void GetLimitTimeBuyDateCallBack(object obj)
    {
        HC_TIME_LIMIT_PURCHASE msg = obj as HC_TIME_LIMIT_PURCHASE;
        if (msg.result == 0)
        {
            if (_GetLimitTimeBuyDataSuccesed != null)
                _GetLimitTimeBuyDataSuccesed(msg);
        }
        else
        {
            if (_GetLimitTimeBuyDataFaild != null)
                _GetLimitTimeBuyDataFaild();
        }
        _GetLimitTimeBuyDataSuccesed = null;
        _GetLimitTimeBuyDataUnusual = null;
        _GetLimitTimeBuyDataFaild = null;
    }

    /// <summary>
    /// Same shape as RequestPayGiftData, but when disconnected it shows the plain prompt without a
    /// reconnect option.
    /// </summary>
    public void RequestLimitTimeBuyData(Action<HC_TIME_LIMIT_PURCHASE> action_1, Action action_2, Action action_3)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        CH_TIME_LIMIT_PURCHASE msg = new CH_TIME_LIMIT_PURCHASE();
        msg.id = Account_id;
        msg.user_id = Helper.ConvertStringToByteArrayForProtocolBuffer(User_id);
        _GetLimitTimeBuyDataSuccesed = action_1;
        _GetLimitTimeBuyDataUnusual = action_2;
        _GetLimitTimeBuyDataFaild = action_3;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_TIME_LIMIT_PURCHASE,
            requestWaitTime, RequestGetLimitTimeBuyDataTimeOutCallback, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_TIME_LIMIT_PURCHASE, msgTimeout, msg);
    }
    #endregion

    #region 信箱
    /// <summary>
    /// Requests mail, with mailNum copied into msg.num. user_id gets the User_id string directly,
    /// without the byte conversion that the other requests use.
    /// </summary>
    public void RequestUpdateMailData(int mailNum, Action<HC_GET_MAIL> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        updateMailDataAction = action;
        CH_GET_MAIL msg = new CH_GET_MAIL();
        msg.num = mailNum;
        msg.id = _account_id;
        msg.user_id = User_id;
        // RequestReadMail shares MailRequstTimeout.
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_MAIL, requestWaitTime, MailRequstTimeout, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_MAIL, msgTimeout, msg);
    }

    /// <summary>
    /// Marks mails as read, using the ids in cg_mail_ids. The reply goes to
    /// RecieveReadedMailResult, which calls action only on result 0.
    /// </summary>
    public void RequestReadMail(List<uint> cg_mail_ids, Action<HC_READ_MAIL> action)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        recieveReadedMailResult = action;
        CH_READ_MAIL msg = new CH_READ_MAIL();
        msg.id = _account_id;
        msg.user_id = User_id;
        msg.mail_id.AddRange(cg_mail_ids);
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_READ_MAIL, requestWaitTime, MailRequstTimeout, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_READ_MAIL, msgTimeout, msg);
    }

    /// <summary>
    /// Unlike the other timeouts, it clears neither mail callback; it only opens the prompt on an
    /// offline timeout.
    /// </summary>
    private void MailRequstTimeout(e_return_code code)
    {
        if (code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
    }

    /// <summary>
    /// Both result 0 and -20001 pass the reply to updateMailDataAction. Any other result only opens
    /// the prompt, and the callback stays stored.
    /// </summary>
    private void UpdateMailData(object obj)
    {
        HC_GET_MAIL msg = obj as HC_GET_MAIL;
        if (msg.result == 0 || msg.result == -20001)
        {
            if (updateMailDataAction != null)
                updateMailDataAction(msg);
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140042"));
        }
    }

    /// <summary>
    /// Only result 0 reaches the callback, and the callback stays stored afterwards.
    /// </summary>
    private void RecieveReadedMailResult(object obj)
    {
        HC_READ_MAIL msg = obj as HC_READ_MAIL;
        if (msg.result == 0)
        {
            if (recieveReadedMailResult != null)
                recieveReadedMailResult(msg);
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140042"));
        }
    }

    #endregion

    #region PVP
    //竞技玩家的排位，分数
    public void RequestPVPResRankData(Action<HC_JOIN_RES> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // The rank-data pair is consumed by RequestPVPResRankDataCallBack or cleared by
        // RequestPVPResRankDataTimeOut.
        _GetPVPResRankDataSuccesed = action_1;
        _GetPVPResRankDataFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_JOIN_RES,
            requestWaitTime, RequestPVPResRankDataTimeOut, true, 0.5f);
        // Sent with no message body, like the match request and the record request.
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_JOIN_RES, msgTimeout);
    }

    /// <summary>
    /// Result 0 passes the reply to the success slot, and any other value runs the fail slot. Both
    /// are then nulled, so each request gets at most one answer.
    /// </summary>
    private void RequestPVPResRankDataCallBack(object obj)
    {
        HC_JOIN_RES msg = obj as HC_JOIN_RES;
        if (msg.result == 0)
        {
            if (_GetPVPResRankDataSuccesed != null)
                _GetPVPResRankDataSuccesed(msg);
        }
        else
        {
            if (_GetPVPResRankDataFaild != null)
                _GetPVPResRankDataFaild();
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }


    /// <summary>
    /// Clears both rank-data slots whatever the return code. The prompt appears only for
    /// ret_offline_wait_overtime.
    /// </summary>
    private void RequestPVPResRankDataTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    //匹配
    public void RequestPVPResMatch(Action<HC_START_RESCOMBAT> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // Stores the match pair, which RequestPVPResMatchCallBack runs and clears when the reply
        // arrives.
        _GetPVPResMatchSuccesed = action_1;
        _GetPVPResMatchFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_START_RESCOMBAT,
            requestWaitTime, RequestPVPResMatchTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_START_RESCOMBAT, msgTimeout);
    }

    /// <summary>
    /// Dispatches the match reply on its result code, then nulls both match slots.
    /// </summary>
    private void RequestPVPResMatchCallBack(object obj)
    {
        HC_START_RESCOMBAT msg = obj as HC_START_RESCOMBAT;
        if (msg.result == 0)
        {
            if (_GetPVPResMatchSuccesed != null)
                _GetPVPResMatchSuccesed(msg);
        }
        else
        {
            if (_GetPVPResMatchFaild != null)
                _GetPVPResMatchFaild();
        }
        _GetPVPResMatchSuccesed = null;
        _GetPVPResMatchFaild = null;
    }

    private void RequestPVPResMatchTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    //复仇
    public void RequestPVPResRevenge(CH_REVENGE msg, Action<HC_REVENGE> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // The caller builds CH_REVENGE, and it is sent as given, with no id or user_id stamped on
        // it.
        _GetPVPResRevengeSuccesed = action_1;
        _GetPVPResRevengeFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_REVENGE,
            requestWaitTime, RequestPVPResRevengeTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_REVENGE, msgTimeout, msg);
    }

    //复仇回调
    private void RequestPVPResRevengeCallBack(object obj)
    {
        // Result 0 passes the reply to the revenge success slot, and any other result runs the
        // fail slot. Both slots are then cleared.
        HC_REVENGE msg = obj as HC_REVENGE;
        if (msg.result == 0)
        {
            if (_GetPVPResRevengeSuccesed != null)
                _GetPVPResRevengeSuccesed(msg);
        }
        else
        {
            if (_GetPVPResRevengeFaild != null)
                _GetPVPResRevengeFaild();
        }
        _GetPVPResRevengeSuccesed = null;
        _GetPVPResRevengeFaild = null;
    }

    private void RequestPVPResRevengeTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    //战报
    public void RequestPVPResRecord(Action<HC_GET_RESCOMBAT_RECORD> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // Stores the record pair. The request itself carries no body.
        _GetPVPResRecordSuccesed = action_1;
        _GetPVPResRecordFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_RESCOMBAT_RECORD,
            requestWaitTime, RequestPVPResRecordTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_RESCOMBAT_RECORD, msgTimeout);
    }

    /// <summary>
    /// Dispatches the combat-record reply on its result code, then nulls both record slots.
    /// </summary>
    private void RequestPVPResRecordCallBack(object obj)
    {
        HC_GET_RESCOMBAT_RECORD msg = obj as HC_GET_RESCOMBAT_RECORD;
        if (msg.result == 0)
        {
            if (_GetPVPResRecordSuccesed != null)
                _GetPVPResRecordSuccesed(msg);
        }
        else
        {
            if (_GetPVPResRecordFaild != null)
                _GetPVPResRecordFaild();
        }
        _GetPVPResRecordSuccesed = null;
        _GetPVPResRecordFaild = null;
    }

    private void RequestPVPResRecordTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    //排行榜
    public void RequestPVPResLeaderBoard(CH_GET_RES_RANK msg, Action<HC_GET_RES_RANK> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // The leaderboard message comes from the caller and is sent unchanged.
        _GetPVPResLeaderBoardSuccesed = action_1;
        _GetPVPResLeaderBoardFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_GET_RES_RANK,
            requestWaitTime, RequestPVPResLeaderBoardTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_GET_RES_RANK, msgTimeout, msg);
    }

    /// <summary>
    /// Result 0 passes the reply to the leaderboard success slot, and any other result runs the
    /// fail slot. Both are then cleared.
    /// </summary>
    private void RequestPVPResLeaderBoardCallBack(object obj)
    {
        HC_GET_RES_RANK msg = obj as HC_GET_RES_RANK;
        if (msg.result == 0)
        {
            if (_GetPVPResLeaderBoardSuccesed != null)
                _GetPVPResLeaderBoardSuccesed(msg);
        }
        else
        {
            if (_GetPVPResLeaderBoardFaild != null)
                _GetPVPResLeaderBoardFaild();
        }
        _GetPVPResLeaderBoardSuccesed = null;
        _GetPVPResLeaderBoardFaild = null;
    }

    private void RequestPVPResLeaderBoardTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    //修改防守
    public void UpdatePVPResDefence(CH_UPDATE_RES_DEFEND msg, Action<HC_UPDATE_RES_DEFEND> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // The defence message comes from the caller and is sent without stamping any ids.
        _UpdatePVPResDefenceSuccesed = action_1;
        _UpdatePVPResDefenceFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_UPDATE_RES_DEFEND,
            requestWaitTime, UpdatePVPResDefenceTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_UPDATE_RES_DEFEND, msgTimeout, msg);
    }

    /// <summary>
    /// Dispatches the defence reply on its result code, then nulls both defence slots.
    /// </summary>
    private void UpdatePVPResDefenceCallBack(object obj)
    {
        HC_UPDATE_RES_DEFEND msg = obj as HC_UPDATE_RES_DEFEND;
        if (msg.result == 0)
        {
            if (_UpdatePVPResDefenceSuccesed != null)
                _UpdatePVPResDefenceSuccesed(msg);
        }
        else
        {
            if (_UpdatePVPResDefenceFaild != null)
                _UpdatePVPResDefenceFaild();
        }
        _UpdatePVPResDefenceSuccesed = null;
        _UpdatePVPResDefenceFaild = null;
    }

    /// <summary>
    /// Clears both defence slots whatever the return code.
    /// </summary>
    private void UpdatePVPResDefenceTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _UpdatePVPResDefenceSuccesed = null;
        _UpdatePVPResDefenceFaild = null;
    }
    //战后的信息
    public void UpdatePVPResFightInfo(CH_END_RESCOMBAT msg, Action<HC_END_RESCOMBAT> action_1, Action action_2)
    {
        if (!CPackageTransceiver.GameServer.IsConnected)
        {
            OpenPromptBoxAndReconnection(Localization.Get("1140023"), Localization.Get("1140024"));
            return;
        }
        // The end-of-combat message comes from the caller and is sent unchanged.
        _UpdatePVPResFightInfoSuccesed = action_1;
        _UpdatePVPResFightInfoFaild = action_2;
        CPackageTransceiver.MsgTimeout msgTimeout = new CPackageTransceiver.MsgTimeout(MSG_CMD.CMD_HC_END_RESCOMBAT,
            requestWaitTime, UpdatePVPResFightInfoTimeOut, true, 0.5f);
        CPackageTransceiver.GameServer.Request(MSG_CMD.CMD_CH_END_RESCOMBAT, msgTimeout, msg);
    }

    /// <summary>
    /// Result 0 passes the reply to the fight-info success slot, and anything else runs its fail
    /// slot. Both are cleared afterwards.
    /// </summary>
    private void UpdatePVPResFightInfoCallBack(object obj)
    {
        HC_END_RESCOMBAT msg = obj as HC_END_RESCOMBAT;
        if (msg.result == 0)
        {
            if (_UpdatePVPResFightInfoSuccesed != null)
                _UpdatePVPResFightInfoSuccesed(msg);
        }
        else
        {
            if (_UpdatePVPResFightInfoFaild != null)
                _UpdatePVPResFightInfoFaild();
        }
        _UpdatePVPResFightInfoSuccesed = null;
        _UpdatePVPResFightInfoFaild = null;
    }

    private void UpdatePVPResFightInfoTimeOut(e_return_code return_code)
    {
        if (return_code == e_return_code.ret_offline_wait_overtime)
        {
            Window<WndScreensaver>.Instance.TurnOff();
            OpenPromptBox(Localization.Get("1140030"), Localization.Get("1140033"));
        }
        _GetPVPResRankDataSuccesed = null;
        _GetPVPResRankDataFaild = null;
    }
    #endregion
    
    private void purchasesucceed(HC_PURCHASE msg)
    {
        Debug.Log("支付信息发送成功");
    }

    private void purchasefail()
    {
        Debug.Log("支付信息发送失败");
    }
    
    #region 回调
    /// <summary>
    /// The reply to RequestId. On result 0 it stores db_id as the account id and decodes user_id
    /// from bytes. Only then does it run the stored action, so that action can already issue
    /// requests that need the ids. A failure opens a prompt and leaves the ids unchanged.
    /// </summary>
    private void GetIdCallback(object obj)
    {
        HC_GET_PLAYER_DB msg = obj as HC_GET_PLAYER_DB;
        if (msg.result == 0) // 如果成功 处理玩家id 下次请求数据
        {
            RequestCloseDirServer();

            _account_id = msg.db_id;
            _user_id = Helper.ConvertByteArrayToStringForProtocolBuffer(msg.user_id);
                
            if (_requestIdAction != null) _requestIdAction();
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140041"));
        }
        // Cleared on both paths, so each RequestId runs its action at most once.
        _requestIdAction = null;
    }

    /// <summary>
    /// Caches every reply in _playerData before checking result, failures included. A success runs
    /// the callback once and clears it; a failure opens a prompt and keeps the callback stored.
    /// </summary>
    private void GetPlayerDataCallback(object obj)
    {
        HC_GET_PLAYER_DATA msg = obj as HC_GET_PLAYER_DATA;
        _playerData = msg;
        if (msg.result == 0)
        {
            if (_GetPlayerDataTimeOutCallback != null)
            {
                _GetPlayerDataTimeOutCallback(msg);
                _GetPlayerDataTimeOutCallback = null;
            }
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140042"));
        }
    }

    /// <summary>
    /// A three-way dispatch on result. For example, a reply of -10008 runs only the action_2 that
    /// was passed to RequestSetPlayerData. All three slots are cleared afterwards, even when the
    /// chosen slot was null.
    /// </summary>
    private void SetPlayerDataCallback(object obj)
    {
        HC_SET_PLAYER_DATA msg = obj as HC_SET_PLAYER_DATA;
        if (msg.result == 0)
        {
            if (_SetPlayerDataSuccesed != null)
                _SetPlayerDataSuccesed();
        }
        else if (msg.result == -10008)
        {
            if (_SetPlayerDataUnusual != null)
                _SetPlayerDataUnusual();
        }
        else
        {
            if (_SetPlayerDataFaild != null)
                _SetPlayerDataFaild();
        }

        _SetPlayerDataSuccesed = null;
        _SetPlayerDataUnusual = null;
        _SetPlayerDataFaild = null;
    }

    /// <summary>
    /// Handles CH_AUTHEN replies with the same three-way split and the same shared slots as
    /// SetPlayerDataCallback.
    /// </summary>
    private void CheckPlayerAuthen(object obj)
    {
        HC_AUTHEN msg = obj as HC_AUTHEN;
        if (msg.result == 0)
        {
            if (_SetPlayerDataSuccesed != null)
                _SetPlayerDataSuccesed();
        }
        else if (msg.result == -10008)
        {
            if (_SetPlayerDataUnusual != null)
                _SetPlayerDataUnusual();
        }
        else
        {
            if (_SetPlayerDataFaild != null)
                _SetPlayerDataFaild();
        }

        _SetPlayerDataSuccesed = null;
        _SetPlayerDataUnusual = null;
        _SetPlayerDataFaild = null;
    }

    /// <summary>
    /// A failure first opens the purchase prompt and then runs the fail callback. Both slots are
    /// cleared after either path.
    /// </summary>
    private void GetPurchaseCallback(object obj)
    {
        HC_PURCHASE msg = obj as HC_PURCHASE;
        if (msg.result == 0)
        {
            if (_updatePurchaseAction != null)
                _updatePurchaseAction(msg);
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140043"));
            if (_updatePurchaseFailAction != null)
                _updatePurchaseFailAction();
        }
        _updatePurchaseAction = null;
        _updatePurchaseFailAction = null;
    }

    /// <summary>
    /// -10007 and other failures open prompts with different texts. The callback slot is not
    /// cleared here.
    /// </summary>
    private void UpdatePvpDataCallback(object obj)
    {
        HC_UPDATE_PVP_DATA msg = obj as HC_UPDATE_PVP_DATA;
        if (msg.result == 0)
        {
            if (_updatePvpDataAction != null)
                _updatePvpDataAction(msg);
        }
        else if(msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140045"));
        }
    }

    /// <summary>
    /// Same three-way handling as UpdatePvpDataCallback, with its own failure text key. The slot is
    /// kept after the reply.
    /// </summary>
    private void GetPvpPlayerListCallback(object obj)
    {
        HC_GET_PVP_DATA msg = obj as HC_GET_PVP_DATA;
        if (msg.result == 0)
        {
            if (_getPvpDataAction != null)
                _getPvpDataAction(msg);
        }
        else if (msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140046"));
        }
    }

    /// <summary>
    /// Result 0 passes the rank list to the callback, and -10007 and other failures open different
    /// prompts. The slot is not cleared.
    /// </summary>
    private void GetPvpRankListCallback(object obj)
    {
        HC_GET_PVP_RANK msg = obj as HC_GET_PVP_RANK;
        if (msg.result == 0)
        {
            if (_getPvpRankListAction != null)
                _getPvpRankListAction(msg);
        }
        else if (msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140047"));
        }
    }

    /// <summary>
    /// Here -20001 gets its own prompt text, separate from -10007 and from other failures.
    /// </summary>
    private void GetPvpCombatListCallback(object obj)
    {
        HC_GET_COMBAT msg = obj as HC_GET_COMBAT;
        if (msg.result == 0)
        {
            if (_getPvpCombatListAction != null)
                _getPvpCombatListAction(msg);
        }
        else if (msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else if (msg.result == -20001)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140044"));
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140048"));
        }
    }

    /// <summary>
    /// -10007 opens a prompt but does not run _errorPvpEndAction, and no branch here clears
    /// _pvpEndListAction.
    /// </summary>
    private void PvpEndCallback(object obj)
    {
        HC_PVP_END msg = obj as HC_PVP_END;
        if (msg.result == 0)
        {
            if (_pvpEndListAction != null)
                _pvpEndListAction(msg);
        }
        else if (msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140049"));
            if (_errorPvpEndAction != null)
            {
                _errorPvpEndAction();
                _errorPvpEndAction = null;
            }
        }
    }

    /// <summary>
    /// A result of -20001 matches none of the branches, so nothing is shown and no callback runs.
    /// </summary>
    private void PvpWeeklySettlementCallback(object obj)
    {
        HC_PVP_SETTLEMENT msg = obj as HC_PVP_SETTLEMENT;
        if (msg.result == 0)
        {
            if (_pvpWeeklySettlementAction != null)
                _pvpWeeklySettlementAction(msg);
        }
        else if (msg.result == -10007)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140021"));
        }
        else if (msg.result != -20001)
        {
            OpenPromptBox(Localization.Get("1140023"), Localization.Get("1140050"));
        }
    }

    /// <summary>
    /// The failure prompt text here is a fixed literal, not a localized key. The callback slot is
    /// cleared on both paths, while _updateBaseDataTimeoutText keeps its value.
    /// </summary>
    private void GetBaseDataCallback(object obj)
    {
        HC_UPDATE_BASE_ATTR msg = obj as HC_UPDATE_BASE_ATTR;
        if (msg.result == 0)
        {
            if (_updateBaseDataAction != null)
                _updateBaseDataAction(msg);
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), "请求更新玩家基本数据失败!");
        }
        _updateBaseDataAction = null;
    }

    /// <summary>
    /// The shared reply for the four RequestUpdateData kinds. For example, if a growth upload is
    /// followed by an account upload before either reply arrives, the first reply runs the account
    /// caller's callback and clears the slot. On failure it shows the caller's failure text, then
    /// resets both the callback and that text.
    /// </summary>
    private void GetDataCallback(object obj)
    {
        HC_DATA_RET msg = obj as HC_DATA_RET;
        if (msg.result == 0)
        {
            if (_updateDataAction != null)
                _updateDataAction(msg);
        }
        else
        {
            OpenPromptBox(Localization.Get("1140023"), _updateDataFaildText);
        }
        _updateDataAction = null;
        _updateDataFaildText = string.Empty;
    }
    #endregion
}
}
