/*
 * Drives the game end to end through the Game helper. Each test launches on a device folder and
 * runs script commands: wait seconds, send a message such as OnClick to an object by path, type
 * text into a field, or press a key. It then checks the text of Game.Screen, the server's records
 * and the records the device and services keep. Game.Launch returns the device folder, and passing
 * that folder back starts again on the same device, which is how the tests check what lasts across
 * starts. Tests that change shared state undo it in finally blocks, such as the server config, an
 * environment variable or purchase approval.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The boot, account, login and device features from the start.
public class BootTests
{
    [Fact]
    public void BootReadsTheServerAndTheNoticesGiveTheirRewardOrStayHidden()
    {
        string id = Game.NewId();
        string device = Game.Launch();
        // After boot, ZGVersion._version must equal the config's server_info version as converted
        // by the server's Str. The DB info's fb entry must read ON.
        Assert.Equal(GameServer.Server.Str(Game.Server.Config["server_info"]["version"]), ZGVersion._version);
        Assert.Equal("ON", ZGDBInfoDataClass.GetData("fb"));
        // The wait lets the boot sequence bring up its first notice, the one titled Welcome.
        Game.Run("wait 1.5");
        Assert.Contains("Notify/title: Welcome", Game.Screen);
        Game.Register(id, "secret1");

        // The general notice is not to be shown again; the next one has a reward.
        Game.Run("send Notify/toggleGroup/toggle OnClick", "send Notify/Close OnClick");
        Assert.Contains("Notify/title: Opening gift", Game.Screen);
        Assert.Contains("Notify/rewardObjectGroup/rewardCount: 500", Game.Screen);
        // Taking the reward changes both the screen and the server's user record: 500 coins, and
        // R2 marked as seen.
        Game.Run("send Notify/rewardObjectGroup/Take OnClick", "wait 0.5");
        Assert.Contains("PlayerInfo/coinLabel: 500", Game.Screen);
        Assert.DoesNotContain("rewardObjectGroup", Game.Screen);
        var user = Game.Server.Users[Game.LoginId];
        Assert.Equal(500, user.Coin);
        Assert.Contains("R2", user.SeenNotices);
        Game.Run("send Notify/Close OnClick");
        Assert.DoesNotContain("UI Root/Notify", Game.Screen);

        // At the next start neither comes back: one is hidden on the device, the other taken on the server.
        Game.Launch(device);
        Game.Run("wait 1.5");
        // G1 set to Ignore in PlayerPrefs is the device-side mark left by the toggle clicked on
        // the Welcome notice.
        Assert.Equal("Ignore", PlayerPrefs.GetString("G1"));
        Assert.DoesNotContain("UI Root/Notify", Game.Screen);
    }

    [Fact]
    public void TheCarouselPagesTheAnnouncementsAndThenTheLoginRewardGoesToTheMailbox()
    {
        Game.Launch();
        Game.Register(Game.NewId(), "secret1");
        // With the boot popups closed, the carousel is on its first page, so only the right arrow
        // is present.
        Game.CloseBootPopups();
        Assert.Contains("eventNotify/rightArrow [", Game.Screen);
        Assert.DoesNotContain("eventNotify/leftArrow", Game.Screen);
        // One step right reaches the last page: the right arrow goes and the left one appears, and
        // stepping back restores the first state.
        Game.Run("send eventNotify/rightArrow OnClick");
        Assert.Contains("eventNotify/leftArrow [", Game.Screen);
        Assert.DoesNotContain("eventNotify/rightArrow", Game.Screen);
        Game.Run("send eventNotify/leftArrow OnClick");
        Assert.Contains("eventNotify/rightArrow [", Game.Screen);

        // The first announcement leads to the shop; the carousel closes and the day's reward opens.
        Game.Run("send eventNotify/Move OnClick");
        Assert.DoesNotContain("eventNotify", Game.Screen);
        // changeProc is checked through activeSelf on the UI manager's child rather than through
        // Game.Screen.
        Assert.True(UIManagerPanel("changeProc").activeSelf);
        Game.Run("send changeProc/Close OnClick");
        Assert.Contains("loginRewardUI/day1 [LoginReward_BTN7]", Game.Screen);
        Game.Run("send loginRewardUI/Take OnClick", "wait 1.5");
        Assert.DoesNotContain("loginRewardUI", Game.Screen);
        // The day's reward is not paid directly. A popup shows the ID_MAIL_CONFIRM text, and
        // Single requires exactly one mail on the server: category R, code COIN, count 300.
        Assert.Contains("errorPopup/label: " + ZGLocalize.Text("ID_MAIL_CONFIRM"), Game.Screen);
        var mail = Game.Server.Users[Game.LoginId].Mails.Single();
        Assert.Equal(("R", "COIN", 300), (mail.Category, mail.Code, mail.Cnt));
        // Opening the mailbox on tabR must list that one mail as a single ZGMailBoxSlot in the
        // scene.
        Game.Run("send errorPopup/OK OnClick", "send Town/MailBox OnClick", "send tabR OnClick", "wait 0.5");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ZGMailBoxSlot>());
    }

    [Fact]
    public void TheStartPackageCountsDownAndOnlyAnApprovedPurchaseBuysItAndReachesAnalytics()
    {
        Game.Launch();
        Game.Run("wait 1.5");
        // The countdown already shows just under seven days right after boot, before any account
        // exists.
        Assert.Contains("packageUI/timeLabel: 6d 23H 59m", Game.Screen);
        Game.Register(Game.NewId(), "secret1");
        Game.CloseBootPopups();
        // PurchaseRequests records the request even without approval. The checks after it
        // therefore separate asking to buy from buying: popup and package stay, no loading panel,
        // no mail, no payment event.
        Game.Run("send packageUI OnClick", "send largePopup/Buy OnClick", "wait 1");
        Assert.Contains(ZGGoogleIAB.purchaseID_120, Prime31.GoogleIAB.PurchaseRequests);
        Assert.Contains("largePopup/Buy/label", Game.Screen);
        Assert.Contains("packageUI/timeLabel", Game.Screen);
        Assert.False(UIManagerPanel("loading").activeSelf);
        Assert.Empty(Game.Server.Users[Game.LoginId].Mails);
        Assert.DoesNotContain(AppsFlyer.Events, e => e.Name == "The First Payment");

        // Paid (the test's own approval), the package goes to the mailbox and the purchase to analytics.
        Prime31.GoogleIAB.TestApprovePurchases(true);
        // GoogleIAB's approval is static and set through a static call, so finally switches it off
        // again even when the run throws.
        try { Game.Run("send largePopup/Buy OnClick", "wait 1"); }
        finally { Prime31.GoogleIAB.TestApprovePurchases(false); }
        Assert.DoesNotContain("largePopup", Game.Screen);
        Assert.DoesNotContain("packageUI", Game.Screen);
        Assert.Contains("mailBox/tabP [tabP_on]", Game.Screen);
        Assert.Contains(Game.Server.Users[Game.LoginId].Mails, m => m.Category == "P");
        // The event name is the product ID with each dot turned into an underscore, so an ID
        // "a.b.c" gives "event InApp/a_b_c//7200".
        Assert.Contains(GoogleAnalyticsV3.Hits, h => h.ToString() == "event InApp/" + ZGGoogleIAB.purchaseID_120.Replace('.', '_') + "//7200");
        // The order is fixed: the first login's event, then the product's own event, then the
        // first-payment event, each with af_quantity 1.
        Assert.Equal(new[] { "The First Step {[af_quantity, 1]}", ZGGoogleIAB.purchaseID_120.Replace('.', '_') + " {[af_quantity, 1]}", "The First Payment {[af_quantity, 1]}" }, AppsFlyer.Events.Select(e => e.ToString()));
        // Nothing in the game sets ZGPacket_EVENT_2.EventPlay, so the new-user coin stays hidden.
        Assert.False(UIManagerPanel("newUserCoin").activeSelf);
        Assert.Equal("UA-00000000-2", FuncManager.googleAnalytics.IOSTrackingCode);

        // With no analytics prefab assigned (no tracker), the first login still reaches AppsFlyer.
        Game.Launch();
        // Clearing googleAnalytics between Launch and Register means this login runs with no
        // tracker at all.
        FuncManager.googleAnalytics = null;
        Game.Register(Game.NewId(), "secret1");
        // Single shows the event list starts empty after this Launch. The AppsFlyerEvent1 key set
        // to Y marks the event as sent on this device.
        Assert.Equal("The First Step {[af_quantity, 1]}", AppsFlyer.Events.Single().ToString());
        Assert.Equal("Y", PlayerPrefs.GetString("AppsFlyerEvent1"));
    }

    [Fact]
    public void RegisteringShowsEachMistakeThenAFastAccountJoins()
    {
        string device = Game.Launch();
        // Register pressed with every field empty gives the ID_NOT message first.
        Game.Run("wait 1.5", "send touchToScreen OnClick", "send JoinButton OnClick", "send registerForm/Register OnClick");
        Assert.Contains("Login/errorPopup/label: " + ZGLocalize.Text("ID_NOT"), Game.Screen);
        // Try dismisses the previous error, runs the given commands and presses Register, then
        // returns the screen. Fields keep what earlier tries typed, so each try sets only what its
        // check needs.
        string Try(params string[] commands)
        {
            Game.Run("send Login/errorPopup/OK OnClick");
            Game.Run(commands.Concat(new[] { "send registerForm/Register OnClick" }).ToArray());
            return Game.Screen;
        }
        // A 3-character password fails the length rule; PW and PWOK match, so the length is the
        // only thing at fault.
        Assert.Contains(ZGLocalize.Text("PW_LENGTH"), Try("type registerForm/ID knight01", "type registerForm/PW abc", "type registerForm/PWOK abc"));
        // secret1 against secret2: both have a valid length but do not match.
        Assert.Contains(ZGLocalize.Text("PW_NOT_EQUAL"), Try("type registerForm/PW secret1", "type registerForm/PWOK secret2"));
        // Both passwords are now secret1, so the only mistake left is the unaccepted terms.
        Assert.Contains(ZGLocalize.Text("TERMS_NOT"), Try("type registerForm/PWOK secret1"));

        // The server makes an ID and a password; with the terms accepted the account joins and logs in.
        Game.Run("send Login/errorPopup/OK OnClick", "send registerForm/FastAccount OnClick");
        // The server-made ID appears in the ID field's label, and the regex takes "guest" followed
        // by digits from it.
        string fastId = System.Text.RegularExpressions.Regex.Match(Game.Screen, "registerForm/ID/label: (guest[0-9]+)").Groups[1].Value;
        Assert.NotEmpty(fastId);
        Assert.DoesNotContain("db_pw", Game.Server.Requests["/1758/FastAccount"].Keys);
        Game.Run("send registerForm/Terms OnClick", "send registerForm/Personal OnClick");
        Assert.Contains("registerForm/TermsOk [UI_check]", Game.Screen);
        Game.Run("send registerForm/Register OnClick");
        // Registering shows the new ID in the registerOK popup and saves a JPEG under
        // ScreenshotApp in the device folder.
        Assert.Contains("registerOK/pathDrawUI/pathLabel: ID : " + fastId, Game.Screen);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(device, "ScreenshotApp", "MyScreenshot.jpeg")));
        Game.Run("wait 4");
        Assert.Contains("PlayerInfo/scroeLabel", Game.Screen);
        // Accounts maps the fast ID to its Uid, and SocialToLogin maps that Uid to the login the
        // game now holds.
        Assert.Equal(Game.Server.SocialToLogin[Game.Server.Accounts[fastId].Uid], Game.LoginId);
        // The database login stays on the server: the client gets none and sends none.
        Assert.Empty(ZGDBInfoDataClass.GetData("db_pw"));
        Assert.DoesNotContain("db_pw", Game.Server.Requests["/1758/GameServerID"].Keys);
    }

    [Fact]
    public void TheFirstLoginPicksTheCountryTheNextStartLogsInByItselfAndLogOutForgetsTheDevice()
    {
        // (A wrong password: AccountTests.) The first login on a device asks for the country.
        string id = Game.NewId();
        Game.Launch();
        Game.Register(id, "secret1");
        // Register ran on one device and this Launch starts a new one, so this login is that
        // device's first.
        string device = Game.Launch();
        Game.Login(id, "secret1");
        // Two Close clicks dismiss the two boot notices, leaving the country list on top.
        Game.Run("send Notify/Close OnClick", "send Notify/Close OnClick");

        Assert.Contains("countryUI/grid/CountrySlot(Clone)#3/sprite [USA]", Game.Screen);
        // The slot whose sprite is USA is clicked; ZGOPTION.COUNTRY changes at once, before OK
        // closes the list.
        Game.Run("send CountrySlot(Clone)#3 OnClick");
        Assert.Equal("USA", ZGOPTION.COUNTRY);
        Game.Run("send countryUI/OKButton OnClick");
        Assert.DoesNotContain("countryUI", Game.Screen);

        // A start that loses the network before the saved login shows the error, then the login choices.
        Game.Launch(device);
        Game.Run("wait 1.5");
        // The port is kept so the server restarts on the same address. finally restarts it even if
        // the run throws, since later steps and tests need it.
        int port = new Uri(Game.Server.BaseUrl).Port;
        Game.Server.Stop();
        try { Game.Run("send touchToScreen OnClick", "wait 1"); }
        finally { Game.Server.Start(port); }
        Assert.Contains("Login/errorPopup/label", Game.Screen);
        Game.Run("send Login/errorPopup/OK OnClick");
        Assert.Contains("Login/loginType/IDLogin/label", Game.Screen);

        // The next start on this device logs in with the saved login, shows the account's coins and
        // knight, and does not ask again.
        var user = Game.Server.Users[Game.LoginId];
        // The server's user record is changed between starts, so coins 700 and the K002 knight on
        // screen prove the next login reads them from the server.
        user.Coin = 700;
        user.Knights.Add("K002");
        user.LastKnight = "K002";
        Game.Launch(device);
        Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 1");
        Assert.Contains("PlayerInfo/coinLabel: 700", Game.Screen);
        Assert.Contains("PlayerInfo/characterSprite [knight_squire]", Game.Screen);
        Assert.DoesNotContain("loginType", Game.Screen);
        Assert.DoesNotContain("countryUI", Game.Screen);
        Assert.Equal(Game.Server.SocialToLogin[Game.Server.Accounts[id].Uid], Game.LoginId);

        // Log out clears the device's data and quits; the start after it asks how to log in.
        Game.Run("send Pause OnClick", "send pauseProc/Option OnClick", "send optionProc/LogOut OnClick");
        Assert.True(Application.QuitRequested);
        // An empty LOGIN_UID means the saved login is gone, so the start after it shows the login
        // choices.
        Assert.Equal("", PlayerPrefs.GetString("LOGIN_UID"));
        Game.Launch(device);
        Game.Run("wait 1.5", "send touchToScreen OnClick");
        Assert.Contains("Login/loginType/IDLogin/label", Game.Screen);
    }

    [Fact]
    public void PauseStopsTheGameAndTheBackKeyClosesTheTopPopupOrAsksToQuit()
    {
        Game.Launch();
        Game.Register(Game.NewId(), "secret1");
        Game.Run("send Notify/Close OnClick", "send Notify/Close OnClick");
        // Back with no popup open must not bring the country list back.
        Game.Run("key Escape");
        Assert.DoesNotContain("countryUI", Game.Screen);

        // Leaving the app in play opens the pause menu; coming back leaves it open until Resume or Back.
        Game.Run("send Right OnClick", "wait 0.5");
        // OnApplicationPause true and then false stands for the app going to the background and
        // coming back; the pause menu stays and timeScale stays 0.
        EngineLoop.SendApplicationMessage("OnApplicationPause", true);
        EngineLoop.SendApplicationMessage("OnApplicationPause", false);
        Game.Run("wait 0.5");
        Assert.Contains("pauseProc/text: " + ZGLocalize.Text("ID_PAUSE"), Game.Screen);
        Assert.Equal(0f, Time.timeScale);
        Game.Run("key Escape");
        Assert.DoesNotContain("pauseProc", Game.Screen);
        Assert.Equal(1f, Time.timeScale);
        Game.Run("send PlayerInfo/Pause OnClick");
        Assert.Equal(0f, Time.timeScale);
        Game.Run("send pauseProc/Resume OnClick");
        Assert.Equal(1f, Time.timeScale);

        // With nothing open, Back asks to quit: Cancel (or Back again) closes the question, OK quits.
        string question = "closePopup/text: " + ZGLocalize.Text("ID_QUIT");
        Game.Run("key Escape");
        Assert.Contains(question, Game.Screen);
        Game.Run("send closePopup/Cancel OnClick");
        Assert.DoesNotContain(question, Game.Screen);
        // Two Backs: the first opens the quit question and the second closes it.
        Game.Run("key Escape", "key Escape");
        Assert.DoesNotContain(question, Game.Screen);
        Game.Run("key Escape", "send closePopup/OK OnClick");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheEndOfARunReachesShareScreenshotPlayGamesAndPush()
    {
        Game.NewPlayer();
        var player = ZGPlayer.player;
        // Steps at most 60 times while the player lives. && binds before ||, so the step goes left
        // when there is no left block or it is a wall, or on an odd step while on a town block;
        // otherwise it goes right.
        for (int i = 0; i < 60 && player._charaterType == CHARACTER_STATE_TYPE.LIFE; i++)
        {
            var block = ZGBlockManager._currentBlock;
            bool left = block._leftScript == null || block._leftScript._blockType == BLOCK_TYPE.WALL || block._blockType == BLOCK_TYPE.TOWN && i % 2 == 1;
            Game.Run(left ? "send Left OnClick" : "send Right OnClick", "wait 0.3");
        }
        // After death the revive offer is declined; the replay screen's score must be at least 15
        // and must be the single score reported to the leaderboard.
        Game.Run("wait 3", "send revivePopup/NO OnClick", "wait 1");
        long score = long.Parse(System.Text.RegularExpressions.Regex.Match(Game.Screen, "rePlay/score: ([0-9]+)").Groups[1].Value);
        Assert.True(score >= 15);
        var board = GooglePlayGames.PlayGamesPlatform.ReportedScores.Single();
        Assert.Equal(("YOUR_LEADERBOARD_ID_STAGE_SCORE", score), (board.Board, board.Value));

        // Share copies the death screenshot in the device folder and sends it with an Android intent.
        string device = Application.persistentDataPath;
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(device, "ZGRPG_DIE.png")));
        Game.Run("send rePlay/Share OnClick");
        // Share leaves exactly one file matching 20*.png in the device folder. The Android calls
        // must parse its file URI and start an activity with an Intent.
        string copy = System.IO.Directory.GetFiles(device, "20*.png").Single();
        Assert.Contains("android.net.Uri.parse(file://" + copy + ")", AndroidJavaObject.Calls);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.Calls);
        Assert.Contains(GoogleAnalyticsV3.Hits, h => h.Kind == "screen" && h.Screen == "Share");

        // The free coin schedules the push that says when the next one is ready.
        Game.Run("send rePlay/Coin OnClick", "wait 0.5");
        // Exactly one push is scheduled: id 100, the Freecoin text, 125 minutes ahead.
        var push = Area730.Notifications.AndroidNotifications.Scheduled.Single();
        Assert.Equal((100, ZGLocalize.Text("Freecoin"), TimeSpan.FromMinutes(125)), (push.Id, push.Body, push.Delay));

        // Two hidden knights make an achievement; both Play Games screens open.
        ZGPlayerData.AddCharacter(ZGDataContainer.GetKnightData("K036"));
        ZGPlayerData.AddCharacter(ZGDataContainer.GetKnightData("K007"));
        Assert.Contains(GooglePlayGames.PlayGamesPlatform.ReportedProgress, p => p.AchievementId == "YOUR_ACHIEVEMENT_ID_2_HIDDEN_HERO" && p.Value == 100);
        Game.Run("send rePlay/Achievements OnClick", "send rePlay/Leaderboard OnClick");
        Assert.Equal(new[] { "achievements", "leaderboard" }, GooglePlayGames.PlayGamesPlatform.ShownUIs);
    }

    [Fact]
    public void TheOpenBetaBuildShowsTheServersDatesAndOKQuits()
    {
        var info = Game.Server.Config["server_info"];
        // Day(n) is the current time plus n days, written as yyyy-MM-dd HH:mm:ss.
        string Day(int days) { return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss"); }
        // The bundle version and both obt fields are shared by later tests, so finally clears the
        // variable and resets the fields to empty.
        Environment.SetEnvironmentVariable("GAME_BUNDLE_VERSION", "1.10");
        try
        {
            // Starting tomorrow means the beta has not begun: the start popup replaces the
            // notices, and Back opens no quit question.
            info["obt_from"] = Day(1);
            Game.Launch();
            Game.Run("wait 1.5");
            Assert.Contains("1758obtPopup/Group/label: " + ZGLocalize.Text("ID_OBTSRT_POPUP"), Game.Screen);
            Assert.DoesNotContain("Notify/title", Game.Screen);
            Game.Run("key Escape");
            Assert.DoesNotContain("closePopup", Game.Screen);
            Game.Run("send 1758obtPopup/Group/OK OnClick");
            Assert.True(Application.QuitRequested);

            // A window that ended yesterday shows the end popup, with no wait needed after Launch.
            info["obt_from"] = Day(-2);
            info["obt_to"] = Day(-1);
            Game.Launch();
            Assert.Contains("1758obtPopup/Group/label: " + ZGLocalize.Text("ID_OBTEND_POPUP"), Game.Screen);

            // Another build is not an open beta build.
            Environment.SetEnvironmentVariable("GAME_BUNDLE_VERSION", null);
            Game.Launch();
            Game.Run("wait 1.5");
            Assert.DoesNotContain("1758obtPopup/Group", Game.Screen);
            Assert.Contains("Notify/title", Game.Screen);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_BUNDLE_VERSION", null);
            info["obt_from"] = "";
            info["obt_to"] = "";
        }
    }

    /// <summary>
    /// Finds a panel by name among the UI manager's direct children. A name that is not there makes
    /// Find return null, and .gameObject then throws.
    /// </summary>
    static GameObject UIManagerPanel(string name) { return Scene.UIManager.transform.Find(name).gameObject; }
}
