// The start: the menus' side of the scene: the buttons of the end popup, the town's gift coin,
// achievement and new user coin buttons, the rank, option, pause, achievement, version and buff shop
// screens and the popups (error, yes/no, quit, OBT), the slot prefabs' buttons, the rank reward popup's
// pages and the confetti, wired as the inspector would.
using UnityEngine;

public static partial class Scene
{
    /// <summary>Names a slot that the game makes after the text its label shows, so that a player can send to it.</summary>
    public class NameAfterLabel : MonoBehaviour
    {
        public UILabel _label;
        void Start() { if (!string.IsNullOrEmpty(_label.text)) name = _label.text; }
    }

    /// <summary>A button with its caption: a localize id ("ID_...") or fixed text, as the scene's art has it.</summary>
    static UIButton MenuButton(GameObject parent, string name, MonoBehaviour target, string method, string text)
    {
        var button = Button(parent, name, target, method);
        if (text.StartsWith("ID_")) Caption(button.gameObject, "label", text);
        else Label(button.gameObject, "label", text);
        return button;
    }

    static partial void PrefabsMenus()
    {
        var achive = Prefab("Achivement Slot").GetComponent<ZGAchivementSlot>();
        MenuButton(achive._activObject, "Reward", achive, "Clk_Reward", "ID_OK");
        var buff = Prefab("BuffShop Slot").GetComponent<ZGShopBuffSlot>();
        buff._buttonImage.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(buff, "Clk_Buy"));
        var language = Prefab("Language Slot").GetComponent<ZGLanguageSlot>();
        language.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(language, "Click"));
        language.gameObject.AddComponent<NameAfterLabel>()._label = language._label;
        // A confetti piece of the rank screen, copied by ZGRankParticle.
        With<ZGRankParticleUpdate>(Asset("Prefab/Rank Particle"), p => p._sprite = p.gameObject.AddComponent<UISprite>());
    }

    static partial void BuildMenus()
    {
        var m = UIManager;

        // The end popup.
        var replay = m._rePlay._openObjectList[0];
        MenuButton(replay, "Replay", m, "Clk_ReStart", "Replay");
        m._rePlay._firestBtnLabel.transform.SetParent(Button(replay, "FirstButton", m, "Clk_FirstButton").transform, false);
        MenuButton(replay, "Coin", m, "Clk_DieBTN_Coin", "Free coins");
        MenuButton(replay, "Share", m, "Clk_DieBTN_Share", "Share");
        MenuButton(replay, "Rank", m, "Clk_DieBTN_Rank", "Rank");
        MenuButton(replay, "Option", m, "Clk_DieOption", "Options");
        MenuButton(replay, "Achievements", m, "Clk_SocialAchivement", "Achievements");
        MenuButton(replay, "Leaderboard", m, "Clk_SocialLeaderBoard", "Leaderboard");

        // The town's gift coin, achievement and new user coin buttons.
        var gift = UIRoot.GetComponentInChildren<ZGGiftCoinUI>(true);
        gift.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(gift, "Click"));
        var achiveButton = UIRoot.GetComponentInChildren<ZGAchivementButtonUI>(true);
        achiveButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(achiveButton, "Click"));
        MenuButton(m._newUserCoinObj, "Take", m._newUserCoinObj.GetComponent<ZGNewUserCoin>(), "Clk_NewUser1000Coin", "1000 coins for new players");

        // The rank screen: the list, its tabs, and the reward popup that hides the list while it shows.
        var rank = m._rankProc;
        var list = Child(rank._openObjectList[0], "list");
        foreach (var c in new Component[] { rank._scrollView, rank._grid, rank._mySlot, rank._particle })
            c.transform.SetParent(list.transform, false);
        foreach (var (tab, method, text) in new[] { (m._totalRankButton, "Clk_TotalRankPage", "Total"), (m._weekRankButton, "Clk_WeeklyRankPage", "Weekly"),
            (m._honorButton, "Clk_WeekTotalHonor", "Honor") })
        {
            tab.transform.SetParent(list.transform, false);
            tab.AddComponent<UIButton>().onClick.Add(new EventDelegate(m, method));
            Label(tab, "label", text);
        }
        MenuButton(rank._openObjectList[0], "Close", m, "Clk_CloseRank", "ID_Close");
        var reward = rank._rewardPopup;
        reward._rank = list;
        reward._image_ENG = new[] { new Texture2D(4, 4) { name = "reward_ENG_1" }, new Texture2D(4, 4) { name = "reward_ENG_2" } };
        reward._image_CN = new[] { new Texture2D(4, 4) { name = "reward_CN_1" }, new Texture2D(4, 4) { name = "reward_CN_2" } };
        reward._texture_2.gameObject.SetActive(false);
        Caption(reward.gameObject, "title", "ID_REWORD_MSG_W");
        MenuButton(list, "RewardButton", reward, "Clk_Open", "Rewards");
        MenuButton(reward.gameObject, "Arrow", reward, "Clk_Arrow", ">");
        MenuButton(reward.gameObject, "Exit", reward, "Clk_Exit", "ID_Close");
        Object.DestroyImmediate(rank._particle._uiSprite.gameObject);
        rank._particle._uiSprite = Prefab("Rank Particle");

        // The option screen: sound, credits, help pages, the language list, the community page, more
        // games and log out; its close button is the one that credits and help hide.
        var option = m._optionProc;
        var optionPanel = option._openObjectList[0];
        option._sound.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(m, "Clk_ChangeSound"));
        MenuButton(optionPanel, "Credit", m, "Clk_Credit", "Credits");
        MenuButton(optionPanel, "Help", m, "Clk_Help", "Help");
        MenuButton(optionPanel, "Community", m, "Clk_Community", "Community");
        MenuButton(optionPanel, "MoreGames", m, "Clk_LorvitorCrossMarketing", "More games");
        MenuButton(optionPanel, "LogOut", m, "LogOut", "Log out");
        MenuButton(option._optionCloseObject, "Close", m, "Clk_ClosePauseOption", "ID_Close");
        Label(option._creditObject, "text", "KNIGHT HOP");
        MenuButton(option._creditObject, "Close", m, "Clk_CloseCredit", "ID_Close");
        MenuButton(option._helpObject, "Next", m, "Clk_Help_Next", ">");
        MenuButton(option._helpObject, "Prev", m, "Clk_Help_Prev", "<");
        MenuButton(option._helpObject, "Close", m, "Clk_CloseHelp", "ID_Close");
        var language = optionPanel.GetComponentInChildren<ZGLanguageUI>(true);
        MenuButton(language.gameObject, "Close", language, "OnClose", "ID_Close");

        // The pause menu, opened from the HUD in play.
        var pause = m._pauseProc._openObjectList[0];
        MenuButton(pause, "Resume", m, "CLk_ClosePause", "Resume");
        MenuButton(pause, "Option", m, "Clk_PauseOption", "Options");
        MenuButton(UIRoot.transform.Find("PlayerInfo").gameObject, "Pause", m, "CLk_Pause", "II");

        MenuButton(m._achiveProc._openObjectList[0], "Close", m, "dClk_AchivementClose", "ID_Close");
        MenuButton(m._versionProc._openObjectList[0], "OK", m, "Clk_VersionUpdateOK", "ID_OK");

        // The buff shop: its slots are inside the panel that fades in and out.
        var shop = m._buffShopUI;
        shop._grid.transform.SetParent(shop._shop.transform, false);
        MenuButton(shop._shop, "Close", m, "Clk_CloseBuffShop", "ID_Close");

        // Popups.
        MenuButton(m._errorPopup.gameObject, "OK", m._errorPopup, "OK", "ID_OK");
        var yesNo = m._yesOrNoPopup;
        MenuButton(yesNo.gameObject, "Yes", yesNo, "Clk_Yes", "ID_YES");
        MenuButton(yesNo.gameObject, "No", yesNo, "Clk_No", "ID_NO");
        MenuButton(m._closePopup.gameObject, "OK", m._closePopup, "Clk_OK", "ID_OK");
        MenuButton(m._closePopup.gameObject, "Cancel", m._closePopup, "Clk_Cancle", "ID_Cancle");
        var obt = m._1758obtPopup;
        obt._label.transform.SetParent(obt._Group.transform, false);
        MenuButton(obt._Group, "OK", m, "Clk_1758ObtPopup", "ID_OK");
    }
}
