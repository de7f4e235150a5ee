/*
 * NPC that, when the "fb" setting is on, links the player's account to Facebook. Hit shows a talk
 * bubble. Its callback opens the Facebook popup or, when not logged in, asks the player to
 * connect. Accepting runs FacebookInit, the SDK login, ZGLogin's Login1758Coroutine and then a
 * server call that swaps the account IDs. A RELOGIN reply reconnects and, through ChangeID, starts
 * gameplay again.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Facebook.Unity;
using UnityEngine;

public class ZGSweetKnight : ZGScarecrow
{
    private bool _isSweet;

    [HideInInspector]
    public new ZGLinkNpcNameData _npcNameUI = null;

    #region FaceBook Variables

    /// <summary>
    /// A snapshot of the login prefs, taken in FBLoginComplete before the re-login runs; only _UID
    /// is sent later.
    /// </summary>
    private string _OTP = string.Empty;
    private string _UID = string.Empty;
    private string _AID = string.Empty;

    #endregion
    private IEnumerator Start()
    {
        // The check ignores case through ToUpper; when it fails, the label stays null and
        // LateUpdate never shows it.
        if(ZGDBInfoDataClass.GetData("fb").ToUpper().Equals("ON"))
        {
            _npcNameUI = ZGUIManager._instance._npcNameMgr.GetUI_SweetKnight();
            _npcNameUI.TRAGET_NPC = _thisTRS;
        }
        else
        {
            _npcNameUI = null;
        }

        yield return null;

        ZGBlock block = _thisTRS.parent.GetComponent<ZGBlock>();
        if (block != null)
        {
            // Facing is the reverse of ZGScarecrow's: left when the block has a left neighbour.
            _spriteRender.transform.localRotation = (block._left != null) ? ZGCharacter.Left : ZGCharacter.RIght;
        }
    }

    public override void Hit(int damage)
    {
        _isSweet = true;

        // With the setting off, the NPC only talks (N012) and runs no callback.
        if (!ZGDBInfoDataClass.GetData("fb").ToUpper().Equals("ON"))
        {
            ZGUIManager._instance._talkUI.OnTalkUI(_thisTRS, ZGLocalize.NPCTalk("N012", tagDaliyQuestTalk.TALK_TYPE.TALK), 1, null);
            return;
        }

        // Both branches show N013; only the callback run after the talk differs.
        if (ZGLogin._isFacebookLogin == true)
        {
            ZGUIManager._instance._talkUI.OnTalkUI(_thisTRS, ZGLocalize.NPCTalk("N013", tagDaliyQuestTalk.TALK_TYPE.TALK), 1, OpenFaceBookPopup);
        }
        else
        {
            ZGUIManager._instance._talkUI.OnTalkUI(_thisTRS, ZGLocalize.NPCTalk("N013", tagDaliyQuestTalk.TALK_TYPE.TALK), 1, FacebookLoginWarningPopup);
        }
    }

    private void FacebookLoginWarningPopup()
    {
        ZGUIManager.OpenYesNoPopup(ZGLocalize.Text("ID_FB_CONNECT_MSG"), InitFaceBook, null);
    }

    #region FaceBook

    public void InitFaceBook()
    {
        ZGLogin._instance.FacebookInit(LoginFaceBook);
    }

    private void LoginFaceBook()
    {
        ZGLogin._isFacebookLogin = true;
        FB.ActivateApp();
        // An already logged-in session skips the permission request and goes straight to fetching
        // profile and friends, bypassing FBLoginComplete's account swap.
        if (!FB.IsLoggedIn)
        {
            List<string> perms = new List<string>() { "public_profile", "email", "user_friends", "user_likes" };
            FB.LogInWithReadPermissions(perms, FBLoginComplete);
        }
        else
        {
            ZGLogin._instance.MyInfo();
            ZGLogin._instance.FriendList();
        }
    }

    public void FBLoginComplete(ILoginResult result)
    {
        // Does nothing when the SDK reports no login, e.g. a cancelled or failed request.
        if (FB.IsLoggedIn)
        {
            // Read before Login1758Coroutine starts, so they hold the values from before this
            // login.
            _OTP = PlayerPrefs.GetString("LOGIN_OTP", string.Empty);
            _UID = PlayerPrefs.GetString("LOGIN_UID", string.Empty);
            _AID = PlayerPrefs.GetString("LOGIN_AID", string.Empty);

            AccessToken acToken = AccessToken.CurrentAccessToken;
            EncryptedPlayerPrefs.SetString("FACEBOOK_ID", acToken.UserId);

            ZGLogin._instance.MyInfo();
            ZGLogin._instance.FriendList();

            ZGLogin._instance._loginData.SetFacebook(acToken.UserId, acToken.TokenString);

            StartCoroutine(ZGLogin._instance.Login1758Coroutine(ChangeGameServerID));
        }
    }

    private void ChangeGameServerID()
    {
        StartCoroutine(ChangeGameServerIDCoroutine());
    }

    private IEnumerator ChangeGameServerIDCoroutine()
    {
        // Read after the login coroutine has run; the form sends the earlier _UID as ori_social_id
        // and this UID as fb_social_id.
        string UID = PlayerPrefs.GetString("LOGIN_UID", string.Empty);
        string AID = PlayerPrefs.GetString("LOGIN_AID", string.Empty);
        string FB_ID = EncryptedPlayerPrefs.GetString("FACEBOOK_ID", string.Empty);

        WWWForm wwwform = new WWWForm();

        string login_ID = EncryptedPlayerPrefs.GetString("LOGIN_ID");
        wwwform.AddField("ori_login_id", login_ID);
        wwwform.AddField("ori_social_id", _UID);
        wwwform.AddField("fb_social_id", UID);
        wwwform.AddField("fb_facebook_id", FB_ID);

        WWW w = new WWW(ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.FB_ID_CHANGE), wwwform);
        yield return w;

        if (string.IsNullOrEmpty(w.error))
        {
            JSONObject obj = JSONObject.Parse(w.text);
            if (obj != null)
            {
                login_ID = obj.GetString("Login_ID");
                string social_ID = obj.GetString("Social_ID");
                string facebook = obj.GetString("Facebook_ID");
                string reLogin = obj.GetString("RELOGIN");

                EncryptedPlayerPrefs.SetString("LOGIN_ID", login_ID);
                EncryptedPlayerPrefs.SetString("SOCIAL_ID", social_ID);

                EncryptedPlayerPrefs.SetString("LOGIN_ID", login_ID);

                // Assigning with = drops any earlier handlers; the += calls then add four
                // handlers, which run in that order when the reply arrives.
                if (reLogin.Equals("Y") == true)
                {
                    ZGWWW._getServerData._serverReceive = new ZGServerReceive(FuncManager.InitCountry);
                    ZGWWW._getServerData._serverReceive += new ZGServerReceive(ZGGamePlay.LoginComplete);
                    ZGWWW._getServerData._serverReceive += new ZGServerReceive(ZGGamePlay.GetHitModeTime);
                    ZGWWW._getServerData._serverReceive += new ZGServerReceive(ChangeID);
                    ZGWWW.Connect(ZGWWW._getServerData);
                }
            }
        }
        else
        {
            Debug.LogError(w.error);
        }
    }

    public void ChangeID(JSONObject obj)
    {
        ZGUIManager._instance.StartGamePlay();
    }

    #endregion

    public void OpenFaceBookPopup()
    {
        ZGUIManager._instance._FBpopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Empty overrides so that ZGScarecrow's death and removal behaviour never applies to this NPC.
    /// </summary>
    protected override void Die()
    {
       
    }

    public override void ChangeAnimation(int dieType)
    {
    }

    private void LateUpdate()
    {
        if(_npcNameUI != null && ZGBlockManager._currentBlock != null)
        {
            if(ZGBlockManager._currentBlock._left == _thisTRS.parent || ZGBlockManager._currentBlock._right == _thisTRS.parent)
                _npcNameUI.Show(Camera.main, ZGUIManager._instance._uiCamera);
            else
                _npcNameUI.HIde();
        }
    }
}
