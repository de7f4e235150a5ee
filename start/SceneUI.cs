// The start: the NGUI side of the scene: ZGUIManager with the popups and procs its fields name, the
// HUD, the panels that other scripts reach through their static instance, and the title and login UI
// of ZGLogin. Popups start hidden, as the scene keeps them; panels that hide themselves in Awake start
// active.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// Set in BuildUI before BuildProcs and BuildPopups run, since both read their popups and procs
    /// through this field.
    /// </summary>
    public static ZGUIManager UIManager;

    /// <summary>A label with fixed text, as the scene's art has it.</summary>
    static UILabel Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>A labelled child whose text is a localize id (NGUILabelChange), as a static caption.</summary>
    static NGUILabelChange Caption(GameObject parent, string name, string id)
    {
        // Not Add: a caption is not the one that the NGUILabelChange fields of other objects point at.
        var caption = Child(parent, name).AddComponent<NGUILabelChange>();
        // The UILabel goes on the caption's own object, and the localize id is stored beside it in
        // the same _item.
        caption._item.Label = caption.gameObject.AddComponent<UILabel>();
        caption._item.LocalID = id;
        return caption;
    }

    /// <summary>
    /// Builds the manager and fills its fields first, then hides the popups and objects it already
    /// holds, then builds procs and popups, and only then moves pieces such as the heart UI and the
    /// town icons under panels made later in this method.
    /// </summary>
    static void BuildUI()
    {
        var ui = UIRoot;
        var go = Child(ui, "UIManager");
        UIManager = With<ZGUIManager>(go, m =>
        {
            // ZGGamePlayOf reads the ZGGamePlay on GamePlayInput's parent, so GamePlayInput must
            // sit under the object carrying it.
            m._zgGamePlay = ZGGamePlayOf(GamePlayInput);
            m._gamePlayInput = GamePlayInput;
            m._uiCamera = UICamera;
            // MainCamera needs a FollowCamera component; otherwise _followCamera is set to null.
            m._followCamera = new MainMenuCameraAction { _followCamera = MainCamera.GetComponent<FollowCamera>(), _initPos = new Vector3(0f, 0.3f, -10f), _moveSpd = 0.1f, _endYPos = 1.5f };
            m._loadingObject = Child(go, "loading", false);
            m._revivePopup = Child(go, "revivePopup", false);
            m._revivePopup.AddComponent<ZGRevivePopupUI>();
            m._heartUI = Add<ZGHeartUI>(Child(go, "heartUI"));
            // Makes heart0, heart1 and heart2, each a UISprite named "heart"; Let sets the sprite
            // name and hands the same sprite back, so the array holds sprites rather than objects.
            m._heartUI._heart = Enumerable.Range(0, 3).Select(i => Child(m._heartUI, "heart" + i).AddComponent<UISprite>().Let(s => s.spriteName = "heart")).ToArray();
            m._mainMenu = Child(go, "mainMenu");
            // The group array holds just the main menu object.
            m._mainMenuGroupGroup = new[] { m._mainMenu };
            m._couponUIObj = Child(go, "coupon", false);
            Add<ZGCouponUI>(m._couponUIObj);
            m._newUserCoinObj = Child(go, "newUserCoin", false);
            m._newUserCoinObj.AddComponent<ZGNewUserCoin>();
            var coinLabel = Child(go, "actionCoinLabel", false);
            coinLabel.AddComponent<UILabel>();
            // The field takes a Transform, so the label object's transform is stored here, not the
            // UILabel added above it.
            m._actionCoinLabel = coinLabel.transform;
            // Fourteen NPC types, each wrapped in an item data with only _npcType set.
            m._npcNameMgr = With<ZGNpcNameManager>(Child(go, "npcNames"), n =>
                n._npcTypeList = new[] { BLOCK_OBJECT.SCARECROW, BLOCK_OBJECT.BUFF_SHOP, BLOCK_OBJECT.SWEET_KNIGHT, BLOCK_OBJECT.WARP, BLOCK_OBJECT.RANK,
                    BLOCK_OBJECT.TIP, BLOCK_OBJECT.UPGRADE_SHOP, BLOCK_OBJECT.ACHIVEMENT, BLOCK_OBJECT.PRESENT, BLOCK_OBJECT.GAMBLE, BLOCK_OBJECT.QUEST,
                    BLOCK_OBJECT.EVENT, BLOCK_OBJECT.MANAGER, BLOCK_OBJECT.HEART_ANGEL }.Select(t => new ZGNpcNameUIItemData { _npcType = t }).ToArray());
        });
        // Popups the game opens itself start hidden.
        foreach (var popup in new Component[] { UIManager._errorPopup, UIManager._yesOrNoPopup, UIManager._presentPopup, UIManager._countryUI,
            UIManager._closePopup, UIManager._mailBox, UIManager._FBpopup, UIManager._questPopup, UIManager._talkUI, UIManager._heartShopUI,
            UIManager._characterGroup, UIManager._loginRewardUI, UIManager._eventNotify, UIManager._bossKillEffect, UIManager._rankProc._rewardPopup })
            popup.gameObject.SetActive(false);
        // This list holds GameObjects, unlike the Component list above, so SetActive is called on
        // each entry directly; every field must already hold an object here or the call throws.
        foreach (var obj in new[] { UIManager._buffShopUI._shop, UIManager._buyCharacterEffectObject, UIManager._touchGroup, UIManager._InternetConnectObject })
            obj.SetActive(false);
        // The buff shop object gets its own UIPanel.
        UIManager._buffShopUI._shop.AddComponent<UIPanel>();
        UIManager._1758obtPopup._Group.SetActive(false);
        // The mailbox's two URLs come from the "mailbox" and "mail_take" settings.
        UIManager._mailBox._mailBoxURL = Settings["mailbox"];
        UIManager._mailBox._getMailItemURL = Settings["mail_take"];

        // Procs come before popups; both use the UIManager assigned above.
        BuildProcs(go);
        BuildPopups(go);

        // Panels that other scripts reach through their static instance.
        var info = Add<ZGPlayerInfoUi>(Child(ui, "PlayerInfo"));
        // The heart UI was made under the manager and is moved under PlayerInfo; passing false
        // keeps its local position, rotation and scale instead of its world ones.
        UIManager._heartUI.transform.SetParent(info.transform, false);
        // Let sets both cameras in place and returns the same component.
        Add<ZGMonsterHPManager>(Child(ui, "MonsterHPManager")).Let(m => { m._playCamera = MainCamera; m._uiCamera = UICamera; });
        Add<ZGPlayerDamage>(Child(ui, "PlayerDamage"))._uiCamera = UICamera;
        Add<ZGScarecrowTalkUI>(Child(ui, "ScarecrowTalk")).Let(s => { s._playerCamera = MainCamera; s._UiCamera = UICamera; });
        Add<ZGHitModTimerUI>(Child(ui, "HitModeTimer"));
        Add<ZGHideCharacterUI>(Child(ui, "HideCharacter")).gameObject.AddComponent<UIPanel>();
        Add<ZGNotifyUI>(Child(ui, "Notify"));
        Add<ZGPincers>(Child(ui, "Pincers"));
        Add<ZGUIFacebookLikePopup>(Child(ui, "FacebookLike"));

        // The town's buttons: shown in the town, hidden once the run starts (ZGGamePlay._gamePlayOnOffObj).
        var town = Child(ui, "Town");
        // The same ZGGamePlay given to the manager is looked up again from GamePlayInput, and the
        // Town object is added to its list.
        ZGGamePlayOf(GamePlayInput)._gamePlayOnOffObj.Add(town);
        Add<ZGGiftCoinUI>(Child(town, "GiftCoin"));
        Add<ZGAutoArrowScript>(Child(town, "AutoArrow"));
        Add<ZGSocialLoginButtonUI>(Child(town, "SocialLogin"));
        Add<ZGAchivementButtonUI>(Child(town, "AchivementButton"));
        // These three objects move under Town, so they go wherever Town goes; calling .transform
        // on a Transform returns the Transform itself.
        foreach (var t in new Component[] { UIManager._loginRewardUI._iconObject.transform, UIManager._newMailBoxOBJ.transform, UIManager._mainMenuFreeCoin.transform })
            t.transform.SetParent(town.transform, false);
    }

    /// <summary>Each menu's objects under one panel that its Open shows and its Close hides.</summary>
    static void BuildProcs(GameObject go)
    {
        var m = UIManager;
        // Seven procs, each paired with the name of its panel.
        var procs = new (string name, ZGMenuProc proc)[]
        {
            ("changeProc", m._changeProc), ("pauseProc", m._pauseProc), ("optionProc", m._optionProc), ("achiveProc", m._achiveProc),
            ("rankProc", m._rankProc), ("rePlay", m._rePlay), ("versionProc", m._versionProc),
        };
        foreach (var (name, proc) in procs)
        {
            // An existing child of the manager with this name is reused; a new one is made only
            // when Find returns null.
            var panel = go.transform.Find(name)?.gameObject ?? Child(go, name);
            panel.SetActive(false);
            // Each proc's open list is its one panel and its close list is empty; the panel is
            // stored at index 0, which later steps read.
            proc._openObjectList = new[] { panel };
            proc._closeObjectList = new GameObject[0];
        }
        // The gamble screen is also opened from the town, so it is not inside the end popup.
        m._rePlay._gambleUI.transform.SetParent(go.transform, false);
        m._rePlay._gambleUI.gameObject.SetActive(false);
        // The three rank tabs go into the rank panel set just above, so this must follow the loop.
        foreach (var tab in new[] { m._totalRankButton, m._weekRankButton, m._honorButton }) tab.transform.SetParent(m._rankProc._openObjectList[0].transform, false);
        var option = m._optionProc;
        option._creditObject.SetActive(false);
        option._helpObject.SetActive(false);
        // Three pages, page1 to page3, with captions ID_HELP_1 to ID_HELP_3; their GameObjects are
        // what _helpPages stores.
        option._helpPages = Enumerable.Range(1, 3).Select(i => Caption(option._helpObject, "page" + i, "ID_HELP_" + i).gameObject).ToArray();
        // Both captions go into the panels stored at index 0 by the loop, so they depend on it
        // running first.
        Caption(m._versionProc._openObjectList[0], "text", "ID_UPDATE");
        Caption(m._pauseProc._openObjectList[0], "text", "ID_PAUSE");
        // Five transforms, grade1 to grade5, made under _gradeGrid.
        m._changeProc._gradeObject = Enumerable.Range(1, 5).Select(i => Child(m._changeProc._gradeGrid, "grade" + i).transform).ToArray();
        var language = Add<ZGLanguageUI>(Child(option._openObjectList[0], "language", false));
        language._slotPrefab = Prefab("Language Slot");
        // LanguageButton sits on the option panel and calls OnOpen on the language UI made above.
        Button(option._openObjectList[0], "LanguageButton", language, "OnOpen");
    }

    static void BuildPopups(GameObject go)
    {
        var m = UIManager;
        // Three tab sprites on the objects tabP, tabF and tabR.
        m._mailBox._menuSprite = new[] { "P", "F", "R" }.Select(t => Child(m._mailBox, "tab" + t).AddComponent<UISprite>()).ToArray();
        // Each tab's image data names its own sprite's object plus "_on"; for example, the sprite
        // on tabF is paired with "tabF_on".
        m._mailBox._imageData = m._mailBox._menuSprite.Select(s => new ZGMenuChangeImageNameData { _data = new[] { new ZGStringAndUISprite { uiSprite = s, Name = s.name + "_on" } } }).ToArray();
        // Seven slots. For i = 0 the slot's TYPE is WEEK_TYPE 0 and its children are day1shadow,
        // day1check and day1; i = 6 gives day7.
        m._loginRewardUI._slot = Enumerable.Range(0, 7).Select(i => new ZGLoginRewardUI_Slot
        {
            TYPE = (ZGLoginRewardUI_Slot.WEEK_TYPE)i,
            _shadowObject = Child(m._loginRewardUI, "day" + (i + 1) + "shadow", false),
            _checkMark = Child(m._loginRewardUI, "day" + (i + 1) + "check", false),
            _buttonSprite = Child(m._loginRewardUI, "day" + (i + 1)).AddComponent<UISprite>(),
        }).ToArray();
        // Three quest types, each with six label objects named after the enum value, for example
        // QUEST_PLAY_0 to QUEST_PLAY_5, which makes eighteen in all.
        m._questPopup._info = new[] { ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_INIT, ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_PLAY, ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_COMPLETE }
            .Select(t => new tagPopupInfo { _questType = t, _openObjects = Enumerable.Range(0, 6).Select(i => { var o = Child(m._questPopup, t + "_" + i, false); o.AddComponent<UILabel>(); return o; }).ToArray() }).ToArray();
        m._characterGroup._grade = Enumerable.Range(1, 5).Select(i => Child(m._characterGroup, "grade" + i, false)).ToArray();
        // Three heart sprites, heart1 to heart3.
        m._heartShopUI._heartSprite = Enumerable.Range(1, 3).Select(i => Child(m._heartShopUI, "heart" + i).AddComponent<UISprite>()).ToArray();
        Caption(m._closePopup.gameObject, "text", "ID_QUIT");
        // The swing slot slides in with one tween (to x -100) and out with the other.
        foreach (var x in new[] { -100f, 200f })
        {
            // Two TweenPosition components go on one container, the first to x -100 and the second
            // to x 200; both are disabled, so neither plays when it is added.
            var tween = m._fbSwingSlot._container.AddComponent<TweenPosition>();
            tween.to = new Vector3(x, 0f, 0f);
            tween.enabled = false;
        }
    }

    /// <summary>
    /// An input with no parent throws here, because transform.parent is null.
    /// </summary>
    static ZGGamePlay ZGGamePlayOf(GameObject input) { return input.transform.parent.GetComponent<ZGGamePlay>(); }

    /// <summary>
    /// Builds the login UI under UIRoot and sets its fields by hand first; Wire.Fill runs last, so
    /// only the fields left empty get defaults or new children.
    /// </summary>
    static void BuildLogin()
    {
        var root = Root("Login");
        root.transform.SetParent(UIRoot.transform, false);
        var login = root.AddComponent<ZGLogin>();
        login._titleObject = Child(root, "title");
        Label(login._titleObject, "name", "KNIGHT HOP");
        login._touchToScreen = Child(root, "touchToScreen", false);
        Caption(login._touchToScreen, "touch", "ID_TOUCH");
        // Tapping the screen calls Clk_TouchScreen on the login by method name.
        login._touchToScreen.AddComponent<UIButton>().onClick.Add(new EventDelegate(login, "Clk_TouchScreen"));
        login._outSideLogin = Child(root, "loginType", false).AddComponent<UIPanel>();
        // Each login-type button gets a child label with its text.
        Label(Button(login._outSideLogin.gameObject, "IDLogin", login, "Clk_1758LoginType").gameObject, "label", "ID / password");
        Label(Button(login._outSideLogin.gameObject, "FacebookLogin", login, "Clk_FaceBookLogin").gameObject, "label", "Facebook");
        login._loginGroup = Child(root, "loginGroup", false);

        // The publisher's login form: the ID input's label and the password input, given to
        // Clk_1758Login by the button as the inspector would.
        login._1758LoginUI = Child(root, "loginForm", false);
        var id = Child(login._1758LoginUI, "ID").AddComponent<UIInput>();
        // One UILabel serves as both the ID input's label and login._IDLabel; the password input
        // below repeats the pattern.
        id.label = login._IDLabel = Child(id, "label").AddComponent<UILabel>();
        var pw = Child(login._1758LoginUI, "PW").AddComponent<UIInput>();
        pw.label = login._PWLabel = Child(pw, "label").AddComponent<UILabel>();
        // Each input passes itself to Submit_Change when its text changes.
        foreach (var input in new[] { id, pw }) input.onChange.Add(Call(login, "Submit_Change", input));
        var loginButton = Child(login._1758LoginUI, "LoginButton").AddComponent<UIButton>();
        loginButton.onClick.Add(Call(login, "Clk_1758Login", login._IDLabel, pw));
        Label(loginButton.gameObject, "label", "Log in");
        Label(Button(login._1758LoginUI, "FindIDPW", login, "Clk_FindID_PW").gameObject, "label", "Forgot ID / password");
        Label(Button(login._1758LoginUI, "Back", login, "Clk_Escape").gameObject, "label", "Back");

        // The register form points back to the login through _loginScript.
        var register = Child(root, "registerForm", false).AddComponent<RegisterUser_quadarex>();
        login._1758JoinUI = register.gameObject;
        register._loginScript = login;
        foreach (var field in new[] { "_IDLabel", "_PWLabel", "_PWLabelOK", "_EmailLabel" })
        {
            // NameOf trims the leading underscores and Replace removes "Label", so "_PWLabelOK"
            // becomes the child "PWOK" and "_EmailLabel" becomes "Email".
            var input = Child(register, Wire.NameOf(field).Replace("Label", "")).AddComponent<UIInput>();
            var label = Child(input, "label").AddComponent<UILabel>();
            input.label = label;
            // Wire.Set sets the field by name even when it is not public, walking up the base
            // types until it finds it.
            Wire.Set(register, field, label);
            input.onChange.Add(Call(register, "CheckLabelDefaultText", input));
        }
        // Runs after the four labels are set, and Fill skips fields that are already set, so they
        // are kept; only still-empty fields get defaults or children under the register object.
        Wire.Fill(register, register.transform);
        var join = Child(login._outSideLogin.gameObject, "JoinButton").AddComponent<UIButton>();
        // Join sits in the login-type panel and passes that panel's object to OnOpenUI.
        join.onClick.Add(Call(register, "OnOpenUI", login._outSideLogin.gameObject));
        Label(join.gameObject, "label", "Join");
        // Seven register buttons, each given a child label with its text.
        foreach (var (name, method, text) in new[] { ("FastAccount", "FastMakeID", "Quick ID"), ("Terms", "TermsOK", "Accept the terms"),
            ("Personal", "PersonalOK", "Accept the privacy policy"), ("TermsText", "Clk_TermsText", "Read the terms"),
            ("PersonalText", "Clk_PersonalText", "Read the privacy policy"), ("Register", "Register", "Register"), ("Close", "OnCloseUI", "Close") })
            Label(Button(register.gameObject, name, register, method).gameObject, "label", text);

        login._popupData = new LoginErrorPopup_to_quadarex { _popupObj = Child(root, "errorPopup", false) };
        // The error text label is a child of the popup object.
        login._popupData._label = Child(login._popupData._popupObj, "label").AddComponent<UILabel>();
        Label(Button(login._popupData._popupObj, "OK", login, "Clk_CloseErrorPopup").gameObject, "label", "OK");
        login._screenOKPopup = Add<RegisterUserOkPopup_quadarex>(Child(root, "registerOK"));
        // _pathDrawUI must already hold an object once Add returns, or this throws.
        login._screenOKPopup._pathDrawUI.SetActive(false);
        // Fill skips non-null fields, so everything set above stays as it is.
        Wire.Fill(login, root.transform);
    }

    /// <summary>An inspector-style call with arguments.</summary>
    static EventDelegate Call(MonoBehaviour target, string method, params Object[] args)
    {
        var call = new EventDelegate(target, method);
        // The parameters come from the EventDelegate for the named method, one entry for each of
        // that method's arguments.
        var parameters = call.parameters;
        // Stops at whichever list is shorter: extra args are dropped, and parameters with no arg
        // stay unset. For Clk_1758Login, parameter 0 gets the ID label and parameter 1 the
        // password input.
        for (int i = 0; i < args.Length && i < parameters.Length; i++) parameters[i].obj = args[i];
        return call;
    }

    static T Let<T>(this T value, System.Action<T> setup)
    {
        // Runs the setup on the value, then returns that same value, so the setup can sit inside
        // an expression, as with the heart sprites.
        setup(value);
        return value;
    }
}
