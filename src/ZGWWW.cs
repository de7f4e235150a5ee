/*
 * Start requests the server-info page once and fills ZGDBInfoDataClass, the season, the server
 * time, the OBT flags and the version, then loads the gamble data. A failed or unparsable reply
 * only sets the FAIL state. Connect runs Send as a coroutine on the single instance, so packets
 * need Awake to have run. Send posts the packet's JSON, reports a transport error as -1, an
 * unparsable reply as -2 and a nonzero RESULT as that value, and only on RESULT 0 updates the
 * clock and calls Receive. Packet URLs take their folder from the info's "php_path", so they
 * depend on Start having parsed it.
 */
using UnityEngine;
using System;
using System.Collections;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 서버 통신. One object in the scene: at start it reads the server info and the version from the
/// game server, and every packet goes out through Connect. The account server's pages are in
/// _urlList and the game server's address in _gameServerURL, both set in the inspector.
/// </summary>
public class ZGWWW : MonoBehaviour
{
    public enum DBInfoServerReciveType
    {
        NONE = 0,
        FAIL,
        OK,
    }

    /// <summary>
    /// Set by the last Awake to run; Connect, Get1758URL and GAME_SERVER read it statically.
    /// </summary>
    static ZGWWW _instance = null;

    // 게임 서버 주소 (서버 정보와 패킷)
    public string _gameServerURL = string.Empty;
    public string _serverInfoPHP = "ServerInfo.php";
    public string _packetPHP = "Packet.php";

    // 1758 계정 서버 주소
    public URL_to_quadarex[] _urlList = new URL_to_quadarex[0];

    /// <summary>
    /// Stays NONE until Start's request ends; becomes FAIL when the info page errs or its text does
    /// not parse.
    /// </summary>
    public static DBInfoServerReciveType _dbInfoServerReciveType = DBInfoServerReciveType.NONE;

    public static int Season = 0;
    public static ZGLoginReward LoginReward = new ZGLoginReward();
    public static int newMailCnt = 0;
    /// <summary>
    /// Starts at the device clock. It is replaced by the info page's server time and then by each
    /// packet reply that carries "server_time".
    /// </summary>
    public static DateTime _serverNow = DateTime.Now;
    public static bool _isOBStart = false;
    public static bool _isOBEnd = false;
    public static ZGGambleDataClass _gambleData = new ZGGambleDataClass();

    #region Packet
    /// <summary>
    /// Each packet is one shared instance. Send reads _serverReceive when the reply arrives, so
    /// with two requests of one packet in flight, both use the handler that was set last.
    /// </summary>
    public static ZGPacket _getServerData = new ZGPacket_GetUserInfo() { _packetType = SERVER_PACKET.GET_USER_INFO };
    public static ZGPacket _setServerData = new ZGPacket_SetUserInfo() { _packetType = SERVER_PACKET.SET_USER_INFO };
    public static ZGPacket _notifyData = new ZGPacket_Notify() { _packetType = SERVER_PACKET.NOTIFY };
    public static ZGPacket _setNotifyData = new ZGPacket_SetNotify() { _packetType = SERVER_PACKET.SET_NOTIFY };
    public static ZGPacket _errorLogData = new ZGPacket_SetErrorLog() { _packetType = SERVER_PACKET.ERROR_LOG };
    public static ZGPacket _takeTimeCoin = new ZGPacket_TakeTimeCoin() { _packetType = SERVER_PACKET.TAKE_TIME_COIN };
    public static ZGPacket _getHitModeData = new ZGPacket_GetHitModeData() { _packetType = SERVER_PACKET.GET_HIT_MODE };
    public static ZGPacket _setHitModeData = new ZGPacket_SetHitModeData() { _packetType = SERVER_PACKET.SET_HIT_MODE };
    public static ZGPacket_SetLoginRewardData _setLoginRewardData = new ZGPacket_SetLoginRewardData() { _packetType = SERVER_PACKET.SET_LOGIN_REWARD };
    public static ZGPacket _getFBQuestListData = new ZGPacket_GetFBQuestListData() { _packetType = SERVER_PACKET.GET_FB_QUEST };
    public static ZGPacket _setFBQuestListData = new ZGPacket_SetFBQuestListData() { _packetType = SERVER_PACKET.SET_FB_QUEST };
    public static ZGPacket _getFBFriendListData = new ZGPacket_GetFBFriendListData() { _packetType = SERVER_PACKET.GET_FB_FRIEND };
    public static ZGPacket _getLimitEdition = new ZGPacket_GetLimitedEdition() { _packetType = SERVER_PACKET.GET_LIMITED_EDITION };
    public static ZGPacket _buyLimitEdition = new ZGPacket_BuyLimitedEdition() { _packetType = SERVER_PACKET.BUY_LIMITED_EDITION };
    public static ZGPacket _getPresentData = new ZGPacket_WeekRankPresent() { _packetType = SERVER_PACKET.GET_PRESENT };
    #endregion

    void Awake()
    {
        _instance = this;
        // Keeps the coroutines of requests in flight running across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {
        WWW w = new WWW(GAME_SERVER(string.Empty, _serverInfoPHP));
        yield return w;

        // A transport error and text that does not parse both end in FAIL, with no retry.
        JSONObject json = string.IsNullOrEmpty(w.error) ? JSONObject.Parse(w.text) : null;
        if (json == null)
        {
            _dbInfoServerReciveType = DBInfoServerReciveType.FAIL;
            ZGLog.LogError(ZGLog.Msg("[server info] ", w.error));
            yield break;
        }

        ZGDBInfoDataClass.Parser(json);
        Season = (int)json.GetNumber("season");
        _serverNow = ParseTime(json.GetString("server_time"));
        // OBT: the open beta has not started yet, or it is over.
        _isOBStart = _serverNow < ParseTime(json.GetString("obt_from"));
        // A missing or unreadable obt_to becomes DateTime.MaxValue, so the beta never ends. A
        // missing obt_from becomes DateTime.MinValue, so _isOBStart is false.
        _isOBEnd = _serverNow > ParseTime(json.GetString("obt_to"), DateTime.MaxValue);
        ZGVersion.SetData(json.GetString("version"), (int)json.GetNumber("version_code"));

        StartCoroutine(_gambleData.LoadData());
    }

    /// <summary>
    /// Invariant culture makes the server's time text read the same on any device locale; on
    /// failure the fallback is returned, by default DateTime.MinValue.
    /// </summary>
    static DateTime ParseTime(string text, DateTime empty = default(DateTime))
    {
        DateTime time;
        return DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time) ? time : empty;
    }

    public static void Connect(ZGPacket packet)
    {
        if (_instance == null)
        {
            ZGLog.LogError("ZGWWW _instance is null");
            return;
        }
        _instance.StartCoroutine(_instance.Send(packet));
    }

    IEnumerator Send(ZGPacket packet)
    {
        JSONObject json = new JSONObject();
        // PACKET (the enum's name) and login_id go into every request before the packet adds its
        // own fields.
        json.Add("PACKET", packet._packetType.ToString());
        json.Add("login_id", EncryptedPlayerPrefs.GetString("LOGIN_ID"));
        packet.MakeField(json);

        WWWForm form = new WWWForm();
        // The whole JSON is posted as the single form field "data" to the php_path folder's packet
        // page.
        form.AddField("data", json.ToString());
        WWW w = new WWW(GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), _packetPHP), form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            ZGLog.LogError(ZGLog.Msg("[server] ", packet._packetType.ToString(), " ", w.error));
            // -1 and -2 are local codes for a failed request and an unreadable reply; a server
            // error passes its own RESULT to the same ErrorFunc.
            packet.Error(-1);
            yield break;
        }

        JSONObject reply = JSONObject.Parse(w.text);
        if (reply == null)
        {
            packet.Error(-2);
            yield break;
        }

        // Only 0 counts as success; for any other value, Complete and _serverReceive are not run.
        int result = (int)reply.GetNumber("RESULT");
        if (result != 0)
        {
            packet.Error(result);
            yield break;
        }

        if (reply.ContainsKey("server_time"))
        {
            // The current clock is the fallback, so an unreadable time keeps the last known value
            // instead of resetting it.
            _serverNow = ParseTime(reply.GetString("server_time"), _serverNow);
        }
        packet.Receive(reply);
    }

    /// <summary>
    /// Returns the first entry of that type. With no instance or no match, the result is an empty
    /// string, never null.
    /// </summary>
    public static string Get1758URL(URL_to_quadarex.URLTYPE type)
    {
        if (_instance != null)
        {
            for (int i = 0; i < _instance._urlList.Length; i++)
            {
                if (_instance._urlList[i].TYPE == type)
                {
                    return _instance._urlList[i].URL;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The game server's address, then the php folder and page, one slash between each.
    /// </summary>
    public static string GAME_SERVER(string phpPath, string php)
    {
        // Trimming prevents doubled slashes at the joins, e.g. "srv/", "/game/" and "Packet.php"
        // give "srv/game/Packet.php". An empty phpPath gives "srv/ServerInfo.php"; with no
        // instance, the result starts with "/".
        string url = _instance != null ? _instance._gameServerURL.TrimEnd('/') : string.Empty;
        if (!string.IsNullOrEmpty(phpPath))
        {
            url = ZGLog.Msg(url, "/", phpPath.Trim('/'));
        }
        return ZGLog.Msg(url, "/", php.TrimStart('/'));
    }

    /// <summary>
    /// A value of the server info as the page wrote it: escaped slashes are undone, and a missing
    /// value is empty.
    /// </summary>
    public static string MakeJsonToURL(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        // For example, "a\/b" becomes "a/b"; other JSON escapes are left as they are.
        return value.Replace("\\/", "/");
    }
}
