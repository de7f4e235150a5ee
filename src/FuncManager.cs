/*
 * Connects gameplay to analytics, attribution, social login and notification services. Awake
 * stores this component in _instance and hands its share, screenshot and login handlers to
 * ZGGamePlay. Start creates the Google Analytics object, and every static method checks it for
 * null before use. SocialLogin chains server-reply handlers so that one reply drives country
 * setup, login completion and hit-mode timing. Analystic turns the shared AnalysticInfo fields
 * into one event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using P31;
using P31.Utils;

public class FuncManager : MonoBehaviour
{
    public delegate void PurchaseListener();
    public delegate void delegateAchivement( enumGoogleAchivement type, double score);
    public delegate void delegateLeaderBoard( GAME_MODE mode, long best);

    public ZGCoinData _coinData;

    public Transform googleAnalytics4Prefab;
    /// <summary>
    /// Static and shared by all methods here. It stays null when no prefab is assigned or the clone
    /// is null.
    /// </summary>
    static public GoogleAnalyticsV3 googleAnalytics;

    public string androidTrackingCode = string.Empty;
    public string IOSTrackingCode = string.Empty;

    void Awake()
    {
        _instance = this;

        ZGGamePlay.Share = Share;
        ZGGamePlay.ScreenShot = ScreenShot;
        ZGGamePlay.CompleteLogin = CompleteLogin;
        DontDestroyOnLoad(this.gameObject);
    }

    void OnApplicationQuit()
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.StopSession();
        }
    }

    void Start()
    {
        if (googleAnalytics4Prefab != null)
        {
            // 바로 시도한다.
            Transform newGa = Instantiate(googleAnalytics4Prefab);
            if ( newGa != null )
            {
                // The analytics object survives scene loads like this manager, so a scene change
                // does not end the session.
                DontDestroyOnLoad(newGa.gameObject);

                googleAnalytics = newGa.gameObject.GetComponent<GoogleAnalyticsV3>();
                googleAnalytics.androidTrackingCode = androidTrackingCode;
                googleAnalytics.IOSTrackingCode = IOSTrackingCode;
                // Init runs before StartSession, so the tracking codes set above are in place when
                // the session begins.
                googleAnalytics.SendMessage("Init");
                googleAnalytics.StartSession();
            }
        } 
    }


    public void CompleteLogin( string loginID )
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.DispatchHits();

            googleAnalytics.LogScreen("Login Complete");
        }

        // ZGAppsflyer.Start loads afEvent1 from PlayerPrefs. An empty value marks the first
        // completed login, which is sent once as its own event. The value is then set to "Y" both
        // in memory and in PlayerPrefs, so later logins take the other branch.
        if (string.IsNullOrEmpty(ZGAppsflyer.instance.afEvent1))
        {
            ZGAppsflyer.instance.afEvent1 = "Y";
            Dictionary<string, string> eventValue= new Dictionary<string, string>();
            eventValue.Add("af_quantity", "1");

            AppsFlyer.trackRichEvent("The First Step", eventValue);
			PlayerPrefs.SetString("AppsFlyerEvent1", "Y");

        }
        else
        {
            Dictionary<string, string> eventValue= new Dictionary<string, string>();
            eventValue.Add("af_quantity", "1");
            AppsFlyer.trackRichEvent("Login Completed", eventValue);
        }
    }

    /// <summary>
    /// Needs ZG_LocalPush.instance, which that component sets in Awake.
    /// </summary>
    public static void LocalPush(int id, string text, int hour, int minute)
    {
        ZG_LocalPush.instance.LocalPushNotification(id, text, hour, minute);
    }

    public static void Trinity_Promotion()
    {
    }


    public static void OpenStore()
    {
        if( googleAnalytics != null )
        {
            googleAnalytics.LogScreen("Shop");
        }
    }

    public static void SocialLogin()
    {
        // The plain assignment first drops handlers left from an earlier call, and the two += add
        // the rest. One server reply then runs InitCountry, LoginComplete and GetHitModeTime in
        // that order.
        ZGWWW._getServerData._serverReceive = InitCountry;
        ZGWWW._getServerData._serverReceive += ZGGamePlay.LoginComplete;
        ZGWWW._getServerData._serverReceive += ZGGamePlay.GetHitModeTime;
        ZGWWW.Connect(ZGWWW._getServerData);
    }

    public static void InitCountry(JSONObject obj)
    {
        string country = obj.GetString("country");
        // A missing country or the value "0" opens country selection. Any other value goes on to
        // request the present data.
        if (string.IsNullOrEmpty(country) || country.Equals("0"))
        {
            ZGUIManager.InitOpenCountry();
        }
        else
        {
            ZGWWW.Connect(ZGWWW._getPresentData);
        }
    }

    private static string _cashCode = string.Empty;
    public void ScreenShot()
    {
        ZGShare.instance.ScreenShot();
    }

    public void Share()
    {
        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Share");
        }
        ZGShare.instance.Clk_Share();
    }

    private static PurchaseListener _purchaseListener = null;
    public static PurchaseListener _riviveListener = null;

    private void RefresCoin( JSONObject json )
    {
        ZGPlayerInfoUi.Refresh();
        if( ZGUIManager._instance != null)
        {
            ZGUIManager._instance._changeProc.Close();
            ZGUIManager._instance._changeProc._coinObject.SetActive( true );
        }
    }

    public static string countryCode = string.Empty;

    private static FuncManager _instance= null;
    public static delegateAchivement OnAchivement = null;
    public static delegateLeaderBoard OnLeaderBoard = null;

    /// <summary>
    /// Counts a purchase toward every achievement whose type is BUY and whose target id is
    /// "Purchase".
    /// </summary>
    public static void CheckAchivement()
    {
        ZGExcelData_Achivement[] datas = ZGDataContainer.GetAchivementsList();
        for( int i=0; i<datas.Length; ++i )
        {
            if( datas[i].TYPE == ACHIVEMENT_TYPE.BUY
             && datas[i].TARGET_ID.Equals("Purchase") )
            {
                ZGPlayerData.AddQuestCnt( datas[i] );
            }
        }
    }


    /// <summary>
    /// 구글 로그 분석.
    /// </summary>
    public static void Analystic()
    {
        string strCategory = string.Empty;
        string strAction = string.Empty;
        string strLabel = string.Empty;

        // Enum names are sent exactly as written, for example Notice_PopUp.
        if (AnalysticInfo.category != AnalysticInfo.Category.None) { strCategory = AnalysticInfo.category.ToString(); }
        if (AnalysticInfo.action != AnalysticInfo.Action.None) { strAction = AnalysticInfo.action.ToString(); }
        if (AnalysticInfo.label != AnalysticInfo.Label.None) { strLabel = AnalysticInfo.label.ToString(); }

        // Without a category nothing is sent, even when action, label or value are set.
        if (string.IsNullOrEmpty(strCategory)) { return; }

        // 구글 GA 
        if (googleAnalytics != null)
        {
            // The AnalysticInfo fields are not cleared here, so the next call repeats any field
            // its caller does not overwrite.
            googleAnalytics.LogEvent(
                strCategory,
                strAction,
                strLabel,
                (long)AnalysticInfo.value);
        }
    }
}
