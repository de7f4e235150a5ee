/*
 * Each test plays the game from a fresh launch, mostly through Game.NewPlayer, which registers a
 * new account on the one server shared by the whole run. It drives the UI with typed commands
 * through Game.Run and checks the text of Game.Screen, the game's static state and the server's
 * stored user. Tests that change the shared server (added users, its clock, its version in the
 * config) put it back in a finally block, so that later tests start from the usual server state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The menus and popups (the ranks, the options, the achievements, the update prompt, the buff shop), from the start.
public class MenuTests
{
    /// <summary>Hops along the town's path (right first) for the given steps, then onto the NPC side if asked.</summary>
    static void Town(int steps, bool npc)
    {
        // The town walk needs the fire stopped, because a hit from it would end the walk before
        // the NPC is reached.
        Game.NoFallingFire();
        // The hops alternate starting with Right: for 6 steps they are R, L, R, L, R, L, with a
        // one-second wait after each hop.
        for (int i = 0; i < steps; i++) Game.Run(i % 2 == 0 ? "send Right OnClick" : "send Left OnClick", "wait 1");
        // The NPC stands on the side that the alternation would not take next. For 6 steps the
        // next hop would be Right, so the NPC hop goes Left. The wait of 3 gives the NPC's screen
        // time to open.
        if (npc) Game.Run(steps % 2 == 0 ? "send Left OnClick" : "send Right OnClick", "wait 3");
    }

    [Fact]
    public void TheRankScreensListTheServersRanksAndTheRewardPopup()
    {
        Game.NewPlayer();
        // Weeks are counted from the fixed start date in the code, with its first seven days as
        // week 1. A day 7 days after the start gives floor(7 / 7) + 1 = 2.
        int week = (int)Math.Floor((DateTime.Now.Date - new DateTime(2015, 1, 5)).TotalDays / 7) + 1;
        // The three users get LoginIds 990001 to 990003. Each user is named after the list it
        // should top; only rankTotal has an all-time Best.
        var users = new[] { ("rankTotal", 2000000002, 0), ("rankWeek", 0, 2000000001), ("rankHonor", 0, 0) }.Select((u, i) => new GameServer.User
        {
            LoginId = 990001 + i, Name = u.Item1, Best = u.Item2, BestDay = DateTime.Now, Device = "A", Country = "KOR", LastKnight = "K001",
        }).ToArray();
        // rankWeek's record exists only for the current week, so it shows in the weekly list but
        // not in the total one.
        users[1].WeekBest[week] = (2000000001, DateTime.Now);
        // rankHonor's record is dated in the previous week, which the honor list is expected to
        // show as week - 1.
        users[2].WeekBest[week - 1] = (2000000000, DateTime.Now.AddDays(-7));
        // The users are added to the server's user table, which every test shares; the finally
        // block removes them again.
        foreach (var u in users) Game.Server.Users[u.LoginId] = u;
        try
        {
            // The rank NPC (the 7th) opens the total ranking.
            Town(6, true);
            // The optional (#1) lets the pattern match the slot whether or not the screen gives
            // that name a suffix.
            Assert.Matches(@"Rank Slot\(Clone\)(#1)?/idLabel: rankTotal", Game.Screen);
            Assert.Matches(@"Rank Slot\(Clone\)(#1)?/scorelabel: 2000000002", Game.Screen);
            // rankWeek's Best is 0, so rankWeek must not appear in the total list.
            Assert.DoesNotContain("rankWeek", Game.Screen);
            Assert.Contains("rankProc/list/mySlot/label:", Game.Screen);

            // A new week that nobody has played yet: an empty list, and the player's own record below it.
            Game.Server.Clock = () => DateTime.Now.AddDays(7 * 520);
            Game.Run("send weekRankButton OnClick", "wait 1");
            Assert.DoesNotContain("Rank Slot", Game.Screen);
            Assert.Matches("rankProc/list/mySlot/label: .*50%↓", Game.Screen);
            // The clock goes back to now, then the test switches to the total tab, so the next
            // click on the weekly tab fetches the list again.
            Game.Server.Clock = () => DateTime.Now;
            Game.Run("send totalRankButton OnClick", "wait 1");

            Game.Run("send weekRankButton OnClick", "wait 1");
            Assert.Matches(@"Rank Slot\(Clone\)(#1)?/idLabel: rankWeek", Game.Screen);
            Assert.DoesNotContain("rankTotal", Game.Screen);

            Game.Run("send honorButton OnClick", "wait 1");
            Assert.Contains("Rank Slot_Honor(Clone)/idLabel: rankHonor", Game.Screen);
            // The honor slot labels the week by its number followed by 週.
            Assert.Contains("Rank Slot_Honor(Clone)/rankLabel: " + (week - 1) + "週", Game.Screen);
            Assert.DoesNotContain("rankWeek", Game.Screen);

            // The reward popup replaces the list; its Exit returns to the honor list that was
            // showing before.
            Game.Run("send RewardButton OnClick");
            Assert.Contains("rankProc/rewardPopup/title:", Game.Screen);
            Assert.DoesNotContain("Rank Slot", Game.Screen);
            Game.Run("send rewardPopup/Exit OnClick");
            Assert.Contains("Rank Slot_Honor(Clone)/idLabel: rankHonor", Game.Screen);
            Game.Run("send rankProc/Close OnClick");
            Assert.DoesNotContain("rankProc", Game.Screen);
            // Launch set the time scale to 1, so this checks that the rank screens did not leave
            // it changed.
            Assert.Equal(1f, Time.timeScale);
        }
        finally
        {
            // Both resets repeat the ones made on the normal path, so that a failed assert does
            // not leave later tests with a shifted clock or extra users.
            Game.Server.Clock = () => DateTime.Now;
            foreach (var u in users) Game.Server.Users.Remove(u.LoginId);
        }
    }

    [Fact]
    public void TheOptionScreenTurnsTheSoundAndChangesTheLanguageAndPagesCreditsAndHelp()
    {
        Game.NewPlayer();
        // One hop out of the start position is enough to reach the Pause button.
        Game.Run("send Right OnClick", "wait 1", "send Pause OnClick");
        // The pause text starts in the language the new launch selects. After the switch to
        // English below, the same label reads Paused.
        Assert.Contains("pauseProc/text: 暫停", Game.Screen);
        Game.Run("send pauseProc/Option OnClick");
        Assert.Contains("optionProc/sound [UI_Sound_ON]", Game.Screen);

        Game.Run("send optionProc/sound OnClick");
        Assert.False(ZGOPTION.SOUND);
        Assert.Contains("optionProc/sound [UI_Sound_OFF]", Game.Screen);
        Game.Run("send optionProc/sound OnClick");
        Assert.True(ZGOPTION.SOUND);
        Assert.Contains("optionProc/sound [UI_Sound_ON]", Game.Screen);

        Game.Run("send Credit OnClick");
        Assert.Contains("optionProc/creditObject/text", Game.Screen);
        // While the credits are open, the close bar of the options screen is hidden.
        Assert.DoesNotContain("optionCloseObject", Game.Screen);
        Game.Run("send creditObject/Close OnClick", "send Help OnClick");
        Assert.Contains("helpObject/page1:", Game.Screen);
        Game.Run("send helpObject/Next OnClick", "send helpObject/Next OnClick", "send helpObject/Next OnClick");
        Assert.Contains("helpObject/page3:", Game.Screen);
        Game.Run("send helpObject/Prev OnClick");
        Assert.Contains("helpObject/page2:", Game.Screen);
        Assert.DoesNotContain("helpObject/page3:", Game.Screen);
        // Escape closes the help through its own back-key entry and leaves the options screen
        // open.
        Game.Run("key Escape");
        Assert.DoesNotContain("helpObject", Game.Screen);

        Game.Run("send LanguageButton OnClick", "send language/grid/English OnClick", "send language/Close OnClick");
        Assert.Contains("optionCloseObject/Close/label: Close", Game.Screen);
        Game.Run("send optionCloseObject/Close OnClick");
        Assert.Contains("pauseProc/text: Paused", Game.Screen);
        Game.Run("send pauseProc/Resume OnClick");
        Assert.DoesNotContain("pauseProc", Game.Screen);
        Assert.Equal(1f, Time.timeScale);
        // Every screen took its back-key entry away (the country choice's too): the back key asks to quit.
        Game.Run("key Escape");
        Assert.Contains("closePopup/text: Quit the game?", Game.Screen);
    }

    [Fact]
    public void AchievementsListEverySheetRowAndACompletedOnePaysOnce()
    {
        Game.NewPlayer();
        Game.Run("send AchivementButton OnClick");
        // Distinct checks a code that appears on several sheet rows only once.
        foreach (var code in ZGDataContainer.GetAchivementsList().Select(a => a.CODE).Distinct())
            Assert.Contains("achiveProc/grid/" + code + "/title:", Game.Screen);
        // The login achievement (A006: 1 login, 30 coins) is done at the first login.
        var user = Game.Server.Users[Game.LoginId];
        // The current coin count is kept, so that the reward can be measured as a difference.
        int coin = ZGPlayerData._coin;
        Assert.Contains("achiveProc/grid/A006/activObject/Reward", Game.Screen);
        Game.Run("send A006/activObject/Reward OnClick", "wait 1");
        Assert.Equal(coin + 30, ZGPlayerData._coin);
        // The reward is also stored on the server's copy of the user, along with the achievement's
        // code.
        Assert.Equal(coin + 30, user.Coin);
        Assert.Contains("A006", user.Achive.ToJsonString());
        Assert.Contains("achiveProc/grid/A006/count: 1 / 7", Game.Screen);
        // Run prints "no active object" when the target is inactive. The Reward button is gone
        // after the payment, so a second click pays nothing.
        Assert.Contains("no active object", Game.Run("send A006/activObject/Reward OnClick"));
        Assert.Equal(coin + 30, ZGPlayerData._coin);
        Game.Run("send achiveProc/Close OnClick");
        Assert.DoesNotContain("achiveProc", Game.Screen);
    }

    [Fact]
    public void AnOlderBundleThanTheServersOpensTheUpdatePromptWhoseOKOpensTheStoreAndQuits()
    {
        // The config object belongs to the shared server, so the version stays changed until the
        // finally block sets it back.
        var info = Game.Server.Config["server_info"];
        info["version"] = "2.0";
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        try
        {
            ZGVersion.IsLoaded = false;   // as in a new process (Launch does not reset a field initialised to its default)
            Game.Launch();
            Game.Run("wait 1");
            Assert.Contains("versionProc/text: " + ZGLocalize.Text("ID_UPDATE"), Game.Screen);
            Assert.DoesNotContain("Notify/title", Game.Screen);
            Game.Run("send versionProc/OK OnClick");
            // OK records the store link in Application.OpenedURLs and sets QuitRequested, without
            // quitting the test process.
            Assert.Equal(new[] { "market://details?id=com.example.knighthop" }, Application.OpenedURLs);
            Assert.True(Application.QuitRequested);

            // The same on a device whose locale writes a decimal comma, with the server's version written "2".
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // A version written with no decimal part must still read as newer under a
            // comma-decimal culture.
            info["version"] = "2";
            ZGVersion.IsLoaded = false;
            Game.Launch();
            Game.Run("wait 1");
            Assert.Contains("versionProc/text: " + ZGLocalize.Text("ID_UPDATE"), Game.Screen);
        }
        finally
        {
            // A start with the server's version again, so the next start does not begin with 2.0 read.
            System.Globalization.CultureInfo.CurrentCulture = culture;
            // The version goes back to the value that the other tests launch against.
            info["version"] = "1.0";
            Game.Launch();
        }
    }

    [Fact]
    public void TheBuffShopSellsAttackForCoinsAndRefusesWithoutThem()
    {
        Game.NewPlayer();
        // The buff shop NPC (the 13th).
        Town(12, true);
        // ATTACK_10 costs 500 coins, more than a new player holds, so the first purchase shows the
        // error popup.
        Assert.Contains("buffShopUI/shop/grid/ATTACK_10/coinLabel: 500", Game.Screen);
        Assert.Contains("ATTACK_10/optionLabel: " + ZGLocalize.Text("ID_BUFF_ATK"), Game.Screen);
        // A move buff is locked until its stage's boss is reached: its button is hidden.
        Assert.Contains("MOVE_2/lockGroup/lockBossSprite [UI_face_slime king]", Game.Screen);
        Assert.Contains("no active object", Game.Run("send MOVE_2/buttonImage OnClick"));
        Game.Run("send ATTACK_10/buttonImage OnClick");
        Assert.Contains("errorPopup/label: " + ZGLocalize.Text("ID_NotEnoughCoin"), Game.Screen);
        Game.Run("send errorPopup/OK OnClick");

        // With 600 coins the purchase succeeds, and 600 − 500 leaves the 100 checked below.
        ZGPlayerData._coin = 600;
        Game.Run("send ATTACK_10/buttonImage OnClick");
        Assert.Equal(100, ZGPlayerData._coin);
        Assert.Contains("PlayerInfo/weaponValueLabel: 20", Game.Screen);
        Assert.Contains("PlayerInfo/coinLabel: 100", Game.Screen);
        // Bought: its button's collider is off, so the click goes nowhere.
        Game.Run("send ATTACK_10/buttonImage OnClick");
        Assert.Equal(100, ZGPlayerData._coin);
        // The wait gives the shop time to close before the screen is read.
        Game.Run("send buffShopUI/shop/Close OnClick", "wait 1");
        Assert.DoesNotContain("buffShopUI/shop", Game.Screen);
    }
}
