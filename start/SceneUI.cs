// The start: the NGUI side of the scene: ZGUIManager with the popups and procs its fields name, the
// HUD, the panels that other scripts reach through their static instance, and the title and login UI
// of ZGLogin. Popups start hidden, as the scene keeps them; panels that hide themselves in Awake start
// active.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    public static ZGUIManager UIManager;

    /// <summary>A labelled child whose text is a localize id (NGUILabelChange), as a static caption.</summary>
    static NGUILabelChange Caption(GameObject parent, string name, string id)
    {
        var caption = Add<NGUILabelChange>(Child(parent, name));
        caption._item.LocalID = id;
        return caption;
    }

    static void BuildUI()
    {
        var ui = UIRoot;
        var go = Child(ui, "UIManager");
        UIManager = With<ZGUIManager>(go, m =>
        {
            m._zgGamePlay = ZGGamePlayOf(GamePlayInput);
            m._gamePlayInput = GamePlayInput;
            m._uiCamera = UICamera;
            m._followCamera = new MainMenuCameraAction { _followCamera = MainCamera.GetComponent<FollowCamera>(), _initPos = new Vector3(0f, 0.3f, -10f), _moveSpd = 0.1f, _endYPos = 1.5f };
            m._loadingObject = Child(go, "loading", false);
            m._revivePopup = Child(go, "revivePopup", false);
            m._revivePopup.AddComponent<ZGRevivePopupUI>();
            m._heartUI = Add<ZGHeartUI>(Child(go, "heartUI"));
            m._heartUI._heart = Enumerable.Range(0, 3).Select(i => Child(m._heartUI, "heart" + i).AddComponent<UISprite>().Let(s => s.spriteName = "heart")).ToArray();
            m._mainMenu = Child(go, "mainMenu");
            m._mainMenuGroupGroup = new[] { m._mainMenu };
            m._couponUIObj = Child(go, "coupon", false);
            Add<ZGCouponUI>(m._couponUIObj);
            m._newUserCoinObj = Child(go, "newUserCoin", false);
            m._newUserCoinObj.AddComponent<ZGNewUserCoin>();
            var coinLabel = Child(go, "actionCoinLabel", false);
            coinLabel.AddComponent<UILabel>();
            m._actionCoinLabel = coinLabel.transform;
            m._npcNameMgr = With<ZGNpcNameManager>(Child(go, "npcNames"), n =>
                n._npcTypeList = new[] { BLOCK_OBJECT.SCARECROW, BLOCK_OBJECT.BUFF_SHOP, BLOCK_OBJECT.SWEET_KNIGHT, BLOCK_OBJECT.WARP, BLOCK_OBJECT.RANK,
                    BLOCK_OBJECT.TIP, BLOCK_OBJECT.UPGRADE_SHOP, BLOCK_OBJECT.ACHIVEMENT, BLOCK_OBJECT.PRESENT, BLOCK_OBJECT.GAMBLE, BLOCK_OBJECT.QUEST,
                    BLOCK_OBJECT.EVENT, BLOCK_OBJECT.MANAGER, BLOCK_OBJECT.HEART_ANGEL }.Select(t => new ZGNpcNameUIItemData { _npcType = t }).ToArray());
        });
        foreach (var popup in new Component[] { UIManager._errorPopup, UIManager._yesOrNoPopup, UIManager._presentPopup, UIManager._countryUI,
            UIManager._closePopup, UIManager._mailBox, UIManager._FBpopup, UIManager._questPopup, UIManager._talkUI, UIManager._heartShopUI })
            popup.gameObject.SetActive(false);
        // Panels that other scripts reach through their static instance.
        Add<ZGMonsterHPManager>(Child(ui, "MonsterHPManager")).Let(m => { m._playCamera = MainCamera; m._uiCamera = UICamera; });
        Add<ZGPlayerDamage>(Child(ui, "PlayerDamage"))._uiCamera = UICamera;
        Add<ZGPlayerInfoUi>(Child(ui, "PlayerInfo"));
        Add<ZGScarecrowTalkUI>(Child(ui, "ScarecrowTalk")).Let(s => { s._playerCamera = MainCamera; s._UiCamera = UICamera; });
        Add<ZGHitModTimerUI>(Child(ui, "HitModeTimer"));
        Add<ZGHideCharacterUI>(Child(ui, "HideCharacter")).gameObject.AddComponent<UIPanel>();
        Add<ZGNotifyUI>(Child(ui, "Notify"));
        Add<ZGPincers>(Child(ui, "Pincers"));
        Add<ZGUIFacebookLikePopup>(Child(ui, "FacebookLike"));
        Add<ZGGiftCoinUI>(Child(ui, "GiftCoin"));
        Add<ZGAutoArrowScript>(Child(ui, "AutoArrow"));
        Add<ZGSocialLoginButtonUI>(Child(ui, "SocialLogin"));
        Add<ZGAchivementButtonUI>(Child(ui, "AchivementButton"));

        UIManager._buffShopUI._shop.SetActive(false);
        UIManager._rePlay._gambleUI.gameObject.SetActive(false);
        UIManager._rankProc._rewardPopup.gameObject.SetActive(false);
        UIManager._mailBox._mailBoxURL = Settings["mailbox"];
        UIManager._mailBox._getMailItemURL = Settings["mail_take"];
    }

    static ZGGamePlay ZGGamePlayOf(GameObject input) { return input.transform.parent.GetComponent<ZGGamePlay>(); }

    static void BuildLogin()
    {
        var root = Root("Login");
        root.transform.SetParent(UIRoot.transform, false);
        var login = root.AddComponent<ZGLogin>();
        login._titleObject = Child(root, "title");
        Caption(login._titleObject, "name", "ID_TITLE");
        login._touchToScreen = Child(root, "touchToScreen", false);
        Caption(login._touchToScreen, "touch", "ID_TOUCH");
        login._outSideLogin = Child(root, "loginType", false).AddComponent<UIPanel>();
        login._loginGroup = Child(root, "loginGroup", false);

        // The publisher's login form: the ID input's label and the password input, given to
        // Clk_1758Login by the button as the inspector would.
        login._1758LoginUI = Child(root, "loginForm", false);
        var id = Child(login._1758LoginUI, "ID").AddComponent<UIInput>();
        id.label = login._IDLabel = Child(id, "label").AddComponent<UILabel>();
        var pw = Child(login._1758LoginUI, "PW").AddComponent<UIInput>();
        pw.label = login._PWLabel = Child(pw, "label").AddComponent<UILabel>();
        foreach (var input in new[] { id, pw }) input.onChange.Add(Call(login, "Submit_Change", input));
        var loginButton = Child(login._1758LoginUI, "LoginButton").AddComponent<UIButton>();
        loginButton.onClick.Add(Call(login, "Clk_1758Login", login._IDLabel, pw));

        var register = Child(root, "registerForm", false).AddComponent<RegisterUser_quadarex>();
        login._1758JoinUI = register.gameObject;
        register._loginScript = login;
        foreach (var field in new[] { "_IDLabel", "_PWLabel", "_PWLabelOK", "_EmailLabel" })
        {
            var input = Child(register, Wire.NameOf(field).Replace("Label", "")).AddComponent<UIInput>();
            var label = Child(input, "label").AddComponent<UILabel>();
            input.label = label;
            Wire.Set(register, field, label);
            input.onChange.Add(Call(register, "CheckLabelDefaultText", input));
        }
        Wire.Fill(register, register.transform);

        login._popupData = new LoginErrorPopup_to_quadarex { _popupObj = Child(root, "errorPopup", false) };
        login._popupData._label = Child(login._popupData._popupObj, "label").AddComponent<UILabel>();
        login._screenOKPopup = Add<RegisterUserOkPopup_quadarex>(Child(root, "registerOK", false));
        Wire.Fill(login, root.transform);
    }

    /// <summary>An inspector-style call with arguments.</summary>
    static EventDelegate Call(MonoBehaviour target, string method, params Object[] args)
    {
        var call = new EventDelegate(target, method);
        var parameters = call.parameters;
        for (int i = 0; i < args.Length && i < parameters.Length; i++) parameters[i].obj = args[i];
        return call;
    }

    static T Let<T>(this T value, System.Action<T> setup)
    {
        setup(value);
        return value;
    }
}
