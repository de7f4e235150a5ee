/*
 * Runs the title and login screen. After the touch prompt, it either shows the choice between
 * account login and Facebook login, or it logs in again with the previous method if OTP, UID and
 * AID values are saved in PlayerPrefs. A fresh login posts to the login endpoint through
 * Login1758Coroutine and stores the returned values, and a re-login posts the saved values to the
 * relogin endpoint. Both paths then call MakeGameServerID, which trades SOCIAL_ID for a LOGIN_ID,
 * wires the server-data callbacks and connects, and ServerDataReceive finally hides this UI and
 * starts play. Facebook profile and friend data are fetched on the side and kept in static fields.
 * EscapeFunction holds the back actions that Clk_Escape pops.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Text;

using Facebook.Unity;
using Facebook.MiniJSON;

using Boomlagoon.JSON;

/// <summary>
/// One Facebook friend entry. FriendResult fills only ID, NAME and URL, and the other fields keep
/// the defaults set here.
/// </summary>
public class ZGFBFriendData
{
    public string ID = string.Empty;
    public string NAME = string.Empty;
    public string URL = string.Empty;

    public string LOGIN_ID = string.Empty;

    public int SCORE = 0;

    public bool IsCOIN = true;

    public long SAVE_SEC = 0;

    public bool IsMakeBlockImg = false;
}

public class ZGLogin : MonoBehaviour 
{
    #region -- Variable --

    #region -- Public --

    public UIPanel _outSideLogin = null;
    public GameObject _loginGroup = null;

    public GameObject _1758LoginUI = null;
    public GameObject _1758JoinUI = null;

    /// <summary>
    /// Holds the provider, account and token values that Login1758Coroutine posts, so Clk_1758Login
    /// or LoginComplete must fill it before that coroutine starts.
    /// </summary>
    public LoginData_to_quadarex _loginData = new LoginData_to_quadarex();

    public LoginErrorPopup_to_quadarex _popupData = null;

    public RegisterUserOkPopup_quadarex _screenOKPopup = null;

    // 입력 창..
    // label이 동적으로 바뀌어서 UIInput에서 label을 보고 판단하지 못하고 멤버변수로 참조...
    public UILabel _IDLabel = null;
    public UILabel _PWLabel = null;

    public GameObject _touchToScreen = null;

    public GameObject _titleObject = null;

    // Escape용 UI를 저장
    public Stack<System.Action> EscapeFunction = new Stack<System.Action>();

    #endregion -- Public --

    #region -- Private --

    /// <summary>
    /// Set in Awake to whichever instance woke last, and it is not cleared here when the object is
    /// destroyed.
    /// </summary>
    public static ZGLogin _instance = null;

    /// <summary>
    /// Rebuilt on every FriendResult, and left empty when the Graph call fails.
    /// </summary>
    public static List<ZGFBFriendData> _fBData = new List<ZGFBFriendData>();

    /// <summary>
    /// Filled by MyInfoResult. FriendResult adds it as the last image path, so it is empty there
    /// unless the profile result arrived first.
    /// </summary>
    public static string _myPictureURL = string.Empty;

    #endregion -- Private --

    #region -- Properties --

    // 이전 로그인 타입 확인
    //                               True : 페이스북 로그인 시
    //                               False: quadarex 로그인 시
    public static bool _isFacebookLogin
    {
        // Any stored value other than exactly "TRUE" reads as false, including the empty default,
        // so a first run or a run after LogOut counts as an account login.
        get
        {
            string strReturn = PlayerPrefs.GetString("LOGIN_TYPE", string.Empty);
            return strReturn.Equals("TRUE") ? true : false;
        }
        set
        {
            string strSave = value == true ? "TRUE" : "FALSE";
            PlayerPrefs.SetString("LOGIN_TYPE", strSave);
        }
    }

    #endregion -- Properties --

    #endregion -- Variable --


    #region -- Unity Functions --

    private void Awake()
    {
        _instance = this;

        _IDLabel.text = ZGLocalize.Text("ID_INPUT");
        _PWLabel.text = ZGLocalize.Text("PW_INPUT");
    }

    IEnumerator Start()
    {
        // The touch prompt shows one second after start, and Clk_TouchScreen can only be clicked
        // once that prompt is visible.
        yield return new WaitForSeconds(1.0f);

        _touchToScreen.SetActive(true);
    }

    #endregion -- Unity Functions --


    #region -- Functions --

    public void Clk_TouchScreen()
    {
        _touchToScreen.SetActive(false);
        _titleObject.SetActive(false);

        // UI 선택, 초기화
        EscapeFunction.Clear();

        // 로그인시도
        if (IsReLogin() == false)
        {
            // 처음으로그인이면
            OnSelectedLoginType();
        }
        else
        {
            // 로그인이 되어있으면
            if(_isFacebookLogin == true)
            {
                // 바로 재로그인 시도
                Clk_FaceBookLogin();
            }
            else
            {
                // An account re-login posts the saved credentials directly, without showing the
                // login screen.
                ReLoginTo1758();
            }
        }

        // Passing null resets both input labels to grey placeholder text, whichever path was taken
        // above.
        Submit_Change(null);
    }

    /// <summary>
    /// Returns true only when all three keys saved by a successful Login1758Coroutine are
    /// non-empty. If any one of them is missing, the user sees login type selection instead.
    /// </summary>
    bool IsReLogin()
    {
        string strOTP = PlayerPrefs.GetString("LOGIN_OTP", string.Empty);
        string strUID = PlayerPrefs.GetString("LOGIN_UID", string.Empty);
        string strAID = PlayerPrefs.GetString("LOGIN_AID", string.Empty);

        return (((string.IsNullOrEmpty(strOTP) == false) && (string.IsNullOrEmpty(strUID) == false)) && (string.IsNullOrEmpty(strAID) == false));
    }

    public static void LogOut()
    {
        // 다른 게임에서 로그인 실패 등의 문제를 방지하기 위해 PlayerPref를 전부 지워준다.
        PlayerPrefs.DeleteAll();

        // PlayerPrefs is wiped first and the Facebook session is closed only if one is active, so
        // the next touch finds no saved credentials.
        if (FB.IsLoggedIn == true)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Escape Function
    /// </summary>
    public void Clk_Escape()
    {
        // An empty stack does nothing, and a null entry is popped and dropped without running.
        if (EscapeFunction.Count > 0)
        {
            var Function = EscapeFunction.Pop();

            if (Function != null)
                Function();
        }
    }

    public void Clk_CloseErrorPopup()
    {
        if (_popupData != null)
        {
            _popupData.OnClosePopup();
        }
    }


    /// <summary>
    /// quadarex, Facebook 로그인 선택 화면으로
    /// </summary>
    public void OnSelectedLoginType()
    {
        // Intro UI
        _loginGroup.SetActive(false);
        _1758LoginUI.SetActive(false);
        _1758JoinUI.SetActive(false);

        _outSideLogin.gameObject.SetActive(true);
    }

    /// <summary>
    /// quadarex 로그인 화면
    /// </summary>
    public void Clk_1758LoginType()
    {
        _loginGroup.SetActive(false);
        _1758LoginUI.SetActive(true);
        _1758JoinUI.SetActive(false);

        _outSideLogin.gameObject.SetActive(false);

        // Lets Clk_Escape return from the account login screen to login type selection.
        EscapeFunction.Push(OnSelectedLoginType);
    }

    void OnCloseUI()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tells which field changed by comparing the input's label reference with _IDLabel and
    /// _PWLabel. An empty value puts the localized placeholder back in half-alpha grey, and any
    /// other value turns the label white. A null input resets both fields.
    /// </summary>
    public void Submit_Change(UIInput input)
    {
        // Intro 다시시작일때.
        // 초기화 시
        if(input == null)
        {
            _IDLabel.text = ZGLocalize.Text("ID_INPUT");
            _PWLabel.text = ZGLocalize.Text("PW_INPUT");

            _IDLabel.color = _PWLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        else if(input.label == _IDLabel) // ID
        {
            if (string.IsNullOrEmpty(input.value) == true)
            {
                input.label.text = ZGLocalize.Text("ID_INPUT");
                _IDLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                _IDLabel.color = Color.white;
            }
        }
        else if(input.label == _PWLabel) // PW
        {
            if (string.IsNullOrEmpty(input.value) == true)
            {
                input.label.text = ZGLocalize.Text("PW_INPUT");
                _PWLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
            else
            {
                _PWLabel.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 1758회원 로그인 클릭
    /// </summary>
    /// <param name="ID">입력된 ID</param>
    /// <param name="PW">입력된 PW</param>
    public void Clk_1758Login(UILabel ID, UIInput PW)
    {
        // An empty ID label shows the localized placeholder, so the placeholder text itself also
        // counts as no ID entered.
        if (string.IsNullOrEmpty(ID.text) || ID.text.Equals(ZGLocalize.Text("ID_INPUT")))
        {
            _popupData.OnOpenPopup(LoginErrorPopup_to_quadarex.ErrorType.ID_NOT);
            return;
        }
        else if (string.IsNullOrEmpty(PW.value))
        {
            _popupData.OnOpenPopup(LoginErrorPopup_to_quadarex.ErrorType.PW_NOT);
            return;
        }

        // The flag is saved before the request, so Login1758Coroutine copies AID into NAME for
        // account logins.
        _isFacebookLogin = false;
        _loginData.Set1758(ID.text, PW.value);

        // On success, MakeGameServerID runs as the completion callback.
        StartCoroutine(Login1758Coroutine(MakeGameServerID));
    }

    /// <summary>
    /// 1758팀 홈페이지에서 아이디 비밀번호 찾기 기능 팝업
    /// </summary>
    public void Clk_FindID_PW()
    {
        // Opens the account recovery page in the external browser.
        Application.OpenURL("https://member.1758play.com/MemberCenter/Account/ForgetPwd");
    }

    /// <summary>
    /// 로그인 Web 통신
    /// </summary>
    /// <param name="completeFunc">성공시 실행할 함수</param>
    public IEnumerator Login1758Coroutine(System.Action completeFunc)
    {
        Debug.Log("=============================1758Login=============================");

        // The loading indicator is switched off at the end on every path, including when the URL
        // is empty.
        ZGUIManager.Loading(true);

        // Login Info Post
        WWWForm form = new WWWForm();
        form.AddField("provider", _loginData.Provider);
        form.AddField("accountID", _loginData.AccoundID);
        form.AddField("accountPwd", _loginData.AccountPwd);
        form.AddField("userIP", Network.player.ipAddress);
        form.AddField("fbUserToken", _loginData.FbUserToken);

        // With an empty URL no request is sent, so completeFunc never runs.
        string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.LOGIN);

        if (string.IsNullOrEmpty(URL) == false)
        {
            WWW w = new WWW(URL, form);

            yield return w;

            // A network error is only logged here and no popup opens, unlike in the re-login path.
            if (string.IsNullOrEmpty(w.error) == false)
            {
                Debug.LogError(w.error);
            }
            else
            {
                var jsonObj = JSONObject.Parse(w.text);

                if (jsonObj != null)
                {
                    int retID = (int)jsonObj.GetNumber("ReturnMsgNo");

                    // ReturnMsgNo 1 means success. Any other value shows the server's ReturnMsg
                    // text in the error popup.
                    if (retID == 1)
                    {
                        string OTP = jsonObj.GetString("otp");
                        string UID = jsonObj.GetString("uid");
                        string AID = jsonObj.GetString("aid");

                        // Saving these three keys makes IsReLogin return true on the next touch.
                        PlayerPrefs.SetString("LOGIN_OTP", OTP);
                        PlayerPrefs.SetString("LOGIN_UID", UID);
                        PlayerPrefs.SetString("LOGIN_AID", AID);

                        // GameServerIDCoroutine posts SOCIAL_ID, so it has to be stored before
                        // completeFunc runs.
                        EncryptedPlayerPrefs.SetString("SOCIAL_ID", UID);

                        // Facebook logins skip this step because MyInfoResult writes NAME from the
                        // profile.
                        if (_isFacebookLogin == false)
                        {
                            EncryptedPlayerPrefs.SetString("NAME", AID);
                        }

                        if (completeFunc != null)
                            completeFunc();
                    }
                    else
                    {
                        // 로그인 실패..
                        _popupData.OnOpenPopup(jsonObj.GetString("ReturnMsg"));
                    }
                }
                else
                {
                    Debug.LogError("Login Json Error");
                }
            }
        }

        ZGUIManager.Loading(false);
    }

    /// <summary>
    /// Reconnect get OTP, UID, AID
    /// </summary>
    public void ReLoginTo1758()
    {
        StartCoroutine(ReLoginTo1758Coroutine());
    }

    /// <summary>
    /// Posts the saved uid, aid and otp. On success it updates only SOCIAL_ID before calling
    /// MakeGameServerID, and the saved login keys stay as they were.
    /// </summary>
    IEnumerator ReLoginTo1758Coroutine()
    {
        ZGUIManager.Loading(true);

        // Login Info Post
        WWWForm form = new WWWForm();
        form.AddField("uid", PlayerPrefs.GetString("LOGIN_UID", string.Empty));
        form.AddField("aid", PlayerPrefs.GetString("LOGIN_AID", string.Empty));
        form.AddField("otp", PlayerPrefs.GetString("LOGIN_OTP", string.Empty));
        form.AddField("userIP", Network.player.ipAddress);

        string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.RELOGIN);

        if (string.IsNullOrEmpty(URL) == false)
        {
            WWW w = new WWW(URL, form);

            yield return w;

            if (string.IsNullOrEmpty(w.error) == false)
            {
                Debug.LogError(w.error);
                // A network failure shows the error text and passes OnSelectedLoginType to the
                // popup, so closing it leads back to login type selection.
                _popupData.OnOpenPopup(w.error, OnSelectedLoginType);
            }
            else
            {
                var jsonObj = JSONObject.Parse(w.text);

                if(jsonObj != null)
                {
                    int retID = (int)jsonObj.GetNumber("ReturnMsgNo");

                    if (retID == 1)
                    {
                        string OTP = jsonObj.GetString("otp");
                        string UID = jsonObj.GetString("uid");
                        string AID = jsonObj.GetString("aid");

                        EncryptedPlayerPrefs.SetString("SOCIAL_ID", UID);

                        // Success
                        MakeGameServerID();
                    }
                    else
                    {
                        _popupData.OnOpenPopup(jsonObj.GetString("ReturnMsg"));
                    }
                }
                else
                {
                    Debug.LogError("Login Json Error");
                }
            }
        }

        ZGUIManager.Loading(false);
    }

    
    /// <summary>
    /// 페이스북 로그인
    /// </summary>
    public void Clk_FaceBookLogin()
    {
        FacebookInit(LoginFaceBook);
    }

    /// <summary>
    /// In the Windows editor this returns at once, without calling next and without setting the
    /// login flag. Elsewhere it initializes the SDK once and runs next as the init callback, or
    /// runs next straight away if the SDK is already initialized. The Facebook flag is saved before
    /// initialization finishes.
    /// </summary>
    public void FacebookInit(InitDelegate next)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        if (FB.IsInitialized == false)
        {
            FB.Init(next);
        }
        else
        {
            if (next != null)
                next();
        }

        _isFacebookLogin = true;
    }

    void LoginFaceBook()
    {
        FB.ActivateApp();

        if (FB.IsLoggedIn == false)
        {
            // A user who is not logged in is asked for read permissions, with the result sent to
            // LoginComplete. A user already logged in gets profile and friends fetched and a
            // re-login with the saved credentials.
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends", "user_likes" }, LoginComplete);
        }
        else
        {
            MyInfo();
            FriendList();

            ReLoginTo1758();
        }
    }

    /// <summary>
    /// Compares the logged-in user with the FACEBOOK_ID in encrypted prefs. On a first login it
    /// saves that ID and does a full login with the user ID and token. The same user gets a
    /// re-login, and a different user gets an error popup that leads back to type selection. A
    /// login that fails or is cancelled goes straight to type selection.
    /// </summary>
    public void LoginComplete(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("========================== Facebook Login Complete ==========================");
            AccessToken aToken = AccessToken.CurrentAccessToken;

            string facebookID = EncryptedPlayerPrefs.GetString("FACEBOOK_ID");

            if (string.IsNullOrEmpty(facebookID))
            {
                EncryptedPlayerPrefs.SetString("FACEBOOK_ID", aToken.UserId);
                MyInfo();
                FriendList();

                // Login Info Post
                _loginData.SetFacebook(aToken.UserId, aToken.TokenString);

                StartCoroutine(Login1758Coroutine(MakeGameServerID));
            }
            else if (facebookID.Equals(aToken.UserId))
            {
                MyInfo();
                FriendList();

                ReLoginTo1758();
            }
            else
            {
                ZGUIManager.OpenErrorPopup("다른 아이디로 로그인하셨습니다.\n\n로그인 선택화면으로 이동합니다.", OnSelectedLoginType);
            }
        }
        else
        {
            OnSelectedLoginType();
        }
    }

    public void MyInfo()
    {
        // Asks only for name and picture, which are the keys MyInfoResult reads.
        FB.API("/me?fields=name,picture", HttpMethod.GET, MyInfoResult);
    }

    void MyInfoResult(IGraphResult result)
    {
        Debug.Log("========================== Facebook Myinfo Complete ==========================");
        Debug.Log(result.RawResult);

        // On a Graph error nothing is stored, and keys missing from the reply leave the earlier
        // values in place.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);
            return;
        }

        Dictionary<string, object> dic = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

        // Overwrites NAME with the profile name.
        if (dic.ContainsKey("name"))
            EncryptedPlayerPrefs.SetString("NAME", dic["name"].ToString());

        if (dic.ContainsKey("picture"))
        {
            Dictionary<string, object> pDic = (Dictionary<string, object>)dic["picture"];

            if (pDic != null)
            {
                if (pDic.ContainsKey("data"))
                {
                    Dictionary<string, object> dDic = (Dictionary<string, object>)pDic["data"];

                    if (dDic != null)
                    {
                        if (dDic.ContainsKey("url"))
                        {
                            _myPictureURL = dDic["url"].ToString();
                        }
                    }

                }
            }
        }
    }

    public void FriendList()
    {
        FB.API("/me/friends?fields=id,name,picture", HttpMethod.GET, FriendResult);
    }

    void FriendResult(IGraphResult result)
    {
        Debug.Log("========================== Facebook FriendList Complete ==========================");
        Debug.Log(result.RawResult);

        // Cleared before the error check, so a failed call leaves an empty list rather than old
        // friends.
        _fBData.Clear();

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);
            return;
        }

        Dictionary<string, object> dic = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

        List<object> list = (List<object>)dic["data"];

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> fbList = (Dictionary<string, object>)list[i];

                if (fbList != null)
                {
                    ZGFBFriendData data = new ZGFBFriendData();

                    if (fbList.ContainsKey("id"))
                        data.ID = fbList["id"].ToString();
                    else
                        Debug.Log("ID is NotKEY");

                    if (fbList.ContainsKey("name"))
                        data.NAME = fbList["name"].ToString();
                    else
                        Debug.Log("name is NotKEY");

                    if (fbList.ContainsKey("picture"))
                    {
                        Dictionary<string, object> picture = (Dictionary<string, object>)fbList["picture"];

                        if (picture.ContainsKey("data"))
                        {
                            picture = (Dictionary<string, object>)picture["data"];

                            if (picture.ContainsKey("url"))
                            {
                                data.URL = picture["url"].ToString();
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("picture NO");
                    }

                    _fBData.Add(data);
                }
            }
        }

        // Builds one path per friend plus one more for the player. For example, 3 friends give 4
        // paths: indices 0 to 2 hold friend URLs and index 3 holds the player's own picture. With
        // no friends nothing is loaded, not even the player's own picture.
        if (_fBData.Count > 0)
        {
            string[] imagePath = new string[_fBData.Count + 1];

            for (int i = 0; i < _fBData.Count; ++i)
                imagePath[i] = _fBData[i].URL;

            // Add my picture
            imagePath[_fBData.Count] = _myPictureURL;

            ZGDataContainer.LoadFriendTexture(imagePath);
        }
    }

    void MakeGameServerID()
    {
        Debug.Log("=============================GameServerLogin=============================");

        StartCoroutine(GameServerIDCoroutine());
    }

    /// <summary>
    /// Posts SOCIAL_ID and reads the reply body as a plain integer. A reply of -1 opens the MAX
    /// popup, and any other reply is saved as LOGIN_ID.
    /// </summary>
    IEnumerator GameServerIDCoroutine()
    {
        WWWForm form = new WWWForm();
        string socialID = EncryptedPlayerPrefs.GetString("SOCIAL_ID", string.Empty);
        form.AddField("social_id", socialID);

        string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.GAMESERVER_ID);

        if (string.IsNullOrEmpty(URL) == false)
        {
            WWW w = new WWW(URL, form);

            yield return w;

            if (!string.IsNullOrEmpty(w.error))
            {
                Debug.LogError(w.error);
            }
            else
            {
                Debug.Log(w.text);

                int retMsg = int.Parse(w.text);

                if (retMsg == -1)
                {
                    _popupData.OnOpenPopup(LoginErrorPopup_to_quadarex.ErrorType.MAX);
                }
                else
                {
                    EncryptedPlayerPrefs.SetString("LOGIN_ID", w.text);

                    // The plain assignment drops any earlier handlers before the += chain, so
                    // logging in again does not stack callbacks. The four handlers run in this
                    // order, with ServerDataReceive last.
                    ZGWWW._getServerData._serverReceive = FuncManager.InitCountry;
                    ZGWWW._getServerData._serverReceive += ZGGamePlay.LoginComplete;
                    ZGWWW._getServerData._serverReceive += ZGGamePlay.GetHitModeTime;
                    ZGWWW._getServerData._serverReceive += ServerDataReceive;

                    ZGWWW.Connect(ZGWWW._getServerData);
                }
            }
        }
    }

    /// <summary>
    /// Runs as the last server-data handler. It hides the login object and hands control to
    /// gameplay.
    /// </summary>
    void ServerDataReceive(JSONObject json)
    {
        OnCloseUI();

        ZGUIManager._instance.StartGamePlay();
    }
    #endregion -- Functions --
}
