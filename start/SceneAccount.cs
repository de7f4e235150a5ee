// The start: the account and boot side of the scene: the notices, the announcement carousel, the login
// reward, the start package, the register and login forms' marks, the country choice, the Facebook
// popup and its slot prefabs, wired as the inspector would.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static partial void PrefabsAccount()
    {
        // The bundle version is the build's; GAME_BUNDLE_VERSION builds another version (e.g. "1.10").
        string version = System.Environment.GetEnvironmentVariable("GAME_BUNDLE_VERSION");
        if (!string.IsNullOrEmpty(version)) Resources.Load<ZGBundleVersionData>("BundleVersion").BundleVersion = version;

        // An announcement is centred when clicked (the carousel's arrows click the next one).
        Prefab("WWWImage").gameObject.AddComponent<UICenterOnClick>();
        var country = Prefab("CountrySlot").GetComponent<ZGCountryCodeSlot>();
        country.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(country, "Clk_Contry"));

        // The Facebook popup's rows: a friend (rank, name, score, send button) and a quest (get button).
        var friend = P<ZGFBPopupSlot>("FB Friend Slot");
        friend._sendButton.gameObject.AddComponent<BoxCollider>();
        friend._sendButton.gameObject.AddComponent<UISprite>();
        friend._sendButton.onClick.Add(new EventDelegate(friend, "Clk_Button"));
        var quest = P<ZGFBPopupQuestSlot>("FB Quest Slot");
        quest._buttonSprite.gameObject.AddComponent<BoxCollider>();
        quest._buttonSprite.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(quest, "Clk_Get"));
        quest._checkMark.AddComponent<UISprite>().spriteName = "UI_FB_check";
    }

    static partial void BuildAccount()
    {
        BuildBootPopups();
        BuildAccountForms();
        BuildFacebookPopup();
    }

    static void BuildBootPopups()
    {
        var m = UIManager;
        // A notice: the reward (sprite, count, Take) or the "don't show again" toggle, and Close.
        var notify = UIRoot.transform.Find("Notify").GetComponent<ZGNotifyUI>();
        foreach (var c in new Component[] { notify._rewardSprite, notify._rewardCount }) c.transform.SetParent(notify._rewardObjectGroup.transform, false);
        Label(Button(notify._rewardObjectGroup, "Take", notify, "Clk_Take").gameObject, "label", "Take");
        notify._toggle.transform.SetParent(notify._toggleGroup.transform, false);
        notify._toggle.activeSprite = Child(notify._toggle, "check").AddComponent<UISprite>().Let(s => s.spriteName = "UI_check");
        Label(notify._toggle.gameObject, "label", "Don't show again");
        Label(Button(notify.gameObject, "Close", notify, "Clk_Close").gameObject, "label", "Close");

        // The announcements: the slots are centred by the scroll view's UICenterOnChild; arrows, Go and Close.
        var ev = m._eventNotify;
        Object.DestroyImmediate(ev._centerOnChild.gameObject);
        ev._centerOnChild = ev._scrollView.gameObject.AddComponent<UICenterOnChild>();
        foreach (var (arrow, method) in new[] { (ev._leftArrow, "Clk_Left"), (ev._rightArrow, "Clk_Right") })
        {
            arrow.AddComponent<UISprite>().spriteName = "UI_arrow_" + arrow.name;
            arrow.AddComponent<UIButton>().onClick.Add(new EventDelegate(ev, method));
            arrow.SetActive(false);
        }
        Label(Button(ev.gameObject, "Move", ev, "Clk_Move").gameObject, "label", "Go");
        Label(Button(ev.gameObject, "Close", ev, "Clk_Close").gameObject, "label", "Close");

        // The login reward: a day is taken with a touch on the panel; the town's icon opens it to look.
        var reward = m._loginRewardUI;
        foreach (var slot in reward._slot) slot._checkMark.AddComponent<UISprite>().spriteName = "LoginReward_check";
        Label(Button(reward.gameObject, "Take", reward, "Click").gameObject, "label", "Take");
        reward._iconObject.AddComponent<UISprite>().spriteName = "UI_LoginReward_icon";
        reward._iconObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(reward, "Clk_IconOpen"));
        reward._iconObject.SetActive(false);

        // The start package: the icon (shown by its check) opens the newbie popup, which belongs to it.
        var package = m._packageUI;
        var newbie = package._largePopup;
        Object.DestroyImmediate(newbie._packageUI.gameObject);
        newbie._packageUI = package;
        newbie.transform.SetParent(m.transform, false);
        newbie.gameObject.SetActive(false);
        Label(Button(newbie.gameObject, "Buy", newbie, "Clk_Buy").gameObject, "label", "Buy");
        Label(Button(newbie.gameObject, "Cancel", newbie, "Clk_Cancle").gameObject, "label", "Cancel");
        package._sprite.spriteName = "UI_StartPackage";
        package.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(package, "Click"));
        package.gameObject.SetActive(false);
    }

    static void BuildAccountForms()
    {
        var login = UIRoot.transform.Find("Login").GetComponent<ZGLogin>();
        // The new account's ID and password are drawn on the panel that the screenshot captures.
        login._screenOKPopup._pathLabel.transform.SetParent(login._screenOKPopup._pathDrawUI.transform, false);
        var register = login._1758JoinUI.GetComponent<RegisterUser_quadarex>();
        foreach (var mark in new[] { register._TermsOk, register._PersonOK }) mark.spriteName = "UI_check";

        var country = UIManager._countryUI;
        country._selectedLabel.text = "V";
        country._selectedLabel.gameObject.SetActive(false);
        country._OKButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(country, "Clk_Exit"));
        Label(country._OKButton, "label", "OK");
    }

    static void BuildFacebookPopup()
    {
        var fb = UIManager._FBpopup;
        var go = fb.gameObject;
        // The friend ranking and the quests, each a page with its grid; the quests have a day and an all-time list.
        var friends = fb._friendPopup;
        friends._prefabName = "FB Friend Slot";
        friends._grid.transform.SetParent(friends._target.transform, false);
        var quests = fb._questPopup;
        quests._prefabName = "FB Quest Slot";
        quests._uiLinker = new[] { "day", "all" }.Select(n =>
        {
            var view = Child(quests._target, n + "List");
            var linker = new ZGFBPopupQuesUILinker { _scrollView = view, _scrollViewComponent = view.AddComponent<UIScrollView>(), _grid = Child(view, "grid").AddComponent<UIGrid>() };
            view.AddComponent<UIPanel>();
            linker._sprite = Child(quests._target, n + "Tab").AddComponent<UISprite>();
            linker._sprite.gameObject.AddComponent<UIButton>().onClick.Add(Call(fb, n == "day" ? "Clk_Quest_Day" : "Clk_Quest_Week", linker._sprite));
            return linker;
        }).ToArray();
        Object.DestroyImmediate(quests._grid.gameObject);
        quests._grid = quests._uiLinker[0]._grid;
        quests._target.SetActive(false);

        // The menu on the right: one tab per page.
        fb._rightMenu = new[] { ("FriendTab", "OnOpenFriendList"), ("QuestTab", "OnOpenQuest") }.Select(t =>
        {
            var tab = Child(go, t.Item1).AddComponent<UISprite>();
            var button = tab.gameObject.AddComponent<UIButton>();
            button.onClick.Add(Call(fb, "Clk_MenuChange", tab.transform));
            button.onClick.Add(new EventDelegate(fb, t.Item2));
            return new ZGFBPopupMenu { _target = tab.transform };
        }).ToArray();
        foreach (var (name, method, text) in new[] { ("Invite", "OnOpenAddFriend", "Invite"), ("Share", "OnOpenShare", "Share"),
            ("SendAll", "Clk_SendCoin_All", "Send to all"), ("GetCoin", "Clk_GetCoin", "Coins received"), ("Close", "Clk_Close", "Close") })
            Label(Button(go, name, fb, method).gameObject, "label", text);
        fb._likeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(fb, "Clk_Like"));
        Label(fb._likeButton, "label", "Like");

        // "Sent to every friend", and the coin effect of a quest reward (a template, hidden).
        Label(fb._allPopup, "label", "Coins were sent to your friends.");
        fb._allPopup.AddComponent<UIButton>().onClick.Add(Call(fb, "Clk_PopupOK", fb._allPopup));
        fb._allPopup.SetActive(false);
        Child(fb._questActionCoinTRS, "label").AddComponent<UILabel>();
        fb._questActionCoinTRS.gameObject.SetActive(false);
        fb._characterObject.gameObject.SetActive(false);
        // The town's HUD and buttons hide while the popup shows.
        fb._closeObjects = new[] { UIRoot.transform.Find("PlayerInfo").gameObject, UIRoot.transform.Find("Town").gameObject };
    }
}
