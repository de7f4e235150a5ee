/*
 * Drives the game with Game.Run command lists ("send <object> <event>", "type <input> <text>",
 * "wait <seconds>") and checks Game.Screen text, where an object's path is followed by its sprite
 * in brackets or its label after a colon. Each test starts from Game.NewPlayer and then reads or
 * changes Game.Server's users, mails, config and clock, and the per-endpoint request record. Tests
 * that change shared state, such as the server clock or purchase approval, put it back in finally
 * blocks so later tests start from the default.
 */
using System;
using System.Linq;
using Xunit;

// The mailbox, the coupon, the weekly present and the limited-edition knight and its purchase.
public class ServiceTests
{
    [Fact]
    public void MailboxTabsShowTheirMailAndABuffAndAKnightAreTaken()
    {
        Game.NewPlayer();
        var user = Game.Server.Users[Game.LoginId];
        // AddMail returns the mail so the test can take it off the server and put it back; the
        // first argument picks the tab (P, F and R are opened below), and the optional last one is
        // the sender named in the F text.
        var buff = Game.Server.AddMail(user, "P", "P", "BUFF", 1);
        Game.Server.AddMail(user, "F", "F", "COIN", 10, "Bob");
        var knight = Game.Server.AddMail(user, "R", "E", "K005", 1);

        // The mailbox opens on tab P, so the buff mail is the slot shown and the one GetButton
        // takes.
        Game.Run("send Town/MailBox OnClick", "wait 0.5");
        var screen = Game.Screen;
        Assert.Contains("mailBox/tabP [tabP_on]", screen);
        Assert.Contains("Mail Item Slot(Clone)/text: " + ZGLocalize.Text("ID_PURCHASE_MSG"), screen);
        Assert.Contains("Mail Item Slot(Clone)/coinText: " + ZGLocalize.Text("ID_DOUBLE_COIN"), screen);
        Assert.Contains("Mail Item Slot(Clone)/bg [UI_mail_slot_B]", screen);
        // A mail the server no longer has (taken meanwhile) gives nothing; once it has it again, it is taken.
        user.Mails.Remove(buff);
        Game.Run("send GetButton OnClick", "wait 1");
        // The client still lists the mail, but the server no longer holds it, so the buff flag
        // stays off.
        Assert.False(ZGPlayerData._isCoinDoubleBuff);
        user.Mails.Add(buff);
        Game.Run("send GetButton OnClick", "wait 1");
        Assert.True(ZGPlayerData._isCoinDoubleBuff);
        Assert.True(user.CoinDouble);
        Assert.DoesNotContain("Mail Item Slot", Game.Screen);
        // Requests maps each endpoint to the field names the client sent, so these checks cover
        // the list and take calls made above.
        Assert.DoesNotContain("db_pw", Game.Server.Requests["MailBox/GetMailList.php"].Keys);
        Assert.DoesNotContain("db_pw", Game.Server.Requests["MailBox/GetMailItem.php"].Keys);

        Game.Run("send tabF OnClick");
        screen = Game.Screen;
        Assert.Contains("mailBox/tabF [tabF_on]", screen);
        // The label counts the F tab's mails, and Bob's mail is the only one.
        Assert.Contains("mailBox/fbCntlabel: 1/50", screen);
        Assert.Contains("Mail Item Slot(Clone)/text: " + string.Format(ZGLocalize.Text("ID_REWORD_MSG_F"), "Bob"), screen);
        int coin = ZGPlayerData._coin;
        Game.Run("send GetButton OnClick", "wait 1");
        // The gain equals the count passed to AddMail for the COIN mail.
        Assert.Equal(coin + 10, ZGPlayerData._coin);

        Game.Run("send tabR OnClick");
        screen = Game.Screen;
        Assert.Contains("Mail Item Slot(Clone)/icon [knight_peony]", screen);
        Assert.Contains("Mail Item Slot(Clone)/text: " + ZGLocalize.Text("ID_REWORD_MSG_E"), screen);
        user.Mails.Remove(knight);
        Game.Run("send GetButton OnClick", "wait 1");
        Assert.False(ZGPlayerData.IsinCharacter("K005"));
        user.Mails.Add(knight);
        Game.Run("send GetButton OnClick", "wait 1");
        Assert.True(ZGPlayerData.IsinCharacter("K005"));
        // The knight is recorded both on the client and in the server's user, and no mail is left
        // once all three are taken.
        Assert.Contains("K005", user.Knights);
        Assert.Empty(user.Mails);
    }

    [Fact]
    public void TheEventNpcTakesACouponAndAWrongCodeShowsTheServersMessage()
    {
        Game.NewPlayer();
        Game.NoFallingFire();
        // Along the town path to its 9th step, then onto the EVENT NPC beside it.
        foreach (var side in new[] { "Right", "Left", "Right", "Left", "Right", "Left", "Right", "Left" }) Game.Run("send " + side + " OnClick", "wait 1");
        Game.Run("send Left OnClick", "wait 2.5");
        Assert.Contains("coupon/input/inputLabel: " + ZGLocalize.Text("ID_COUPON_INPUT"), Game.Screen);

        // The commands run in order: fill in the input, press OK, then let the server's answer
        // arrive.
        Game.Run("type coupon/input NOSUCHCODE", "send coupon/OK OnClick", "wait 3");
        Assert.Contains("errorPopup/label: " + ZGLocalize.Text("ID_COUPON_ERROR"), Game.Screen);
        // The coupon window closes when the error popup opens.
        Assert.DoesNotContain("coupon/", Game.Screen);

        // The NPC is still on the Left, so one more hop reopens the coupon input.
        Game.Run("send errorPopup/OK OnClick", "send Left OnClick", "wait 2.5", "type coupon/input WELCOME2016", "send coupon/OK OnClick", "wait 3");
        var screen = Game.Screen;
        Assert.Contains("mailBox/tabR [tabR_on]", screen);
        Assert.Contains("Mail Item Slot(Clone)/text: " + ZGLocalize.Text("ID_REWORD_MSG_C"), screen);
        Assert.Contains("Mail Item Slot(Clone)/coinText: 1,000", screen);
        Assert.Contains("WELCOME2016", Game.Server.Users[Game.LoginId].UsedCoupons);
        Assert.DoesNotContain("db_pw", Game.Server.Requests["Event/EnterCoupon.php"].Keys);
    }

    [Fact]
    public void LastWeeksFirstGetsTheGoldPresentOnceAtLogin()
    {
        Game.NewPlayer();
        string device = UnityEngine.Application.persistentDataPath;
        var user = Game.Server.Users[Game.LoginId];
        // Ten years on, nobody else has a score in the week before: this player was first there.
        var now = DateTime.Now.AddDays(7 * 520);
        // Week number is whole weeks since week_start plus one; for example, 10 days after the
        // start gives floor(10 / 7) + 1 = 2, and week - 1 is the week before.
        int week = (int)Math.Floor((now.Date - DateTime.Parse(Game.Server.Config["week_start"].ToString())).TotalDays / 7) + 1;
        user.Country = "US";
        user.WeekBest[week - 1] = (500, now.AddDays(-7));
        // From here on the server sees the shifted date; the finally block puts the real clock
        // back.
        Game.Server.Clock = () => now;
        try
        {
            // Launching with the same data path keeps the saved login, so the touch goes straight
            // into the town.
            Game.Launch(device);
            Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2");
            var screen = Game.Screen;
            Assert.Contains("presentPopup/medalSprite [UI_Medal_Gold]", screen);
            Assert.Contains("presentPopup/coinLabel: 3,000", screen);
            Game.Run("send presentPopup/OK OnClick");
            Assert.DoesNotContain("presentPopup", Game.Screen);
            Assert.Equal(1, user.Gold);
            Assert.Contains(user.Mails, m => m.Category == "R" && m.Code == "COIN" && m.Cnt == 3000);

            // A second login in the same week gives no present again, and Gold stays 1.
            Game.Launch(device);
            Game.Run("wait 1.5", "send touchToScreen OnClick", "wait 2");
            Assert.Contains("PlayerInfo/scroeLabel", Game.Screen);
            Assert.DoesNotContain("presentPopup", Game.Screen);
            Assert.Equal(1, user.Gold);
        }
        finally { Game.Server.Clock = () => DateTime.Now; }
    }

    [Fact]
    public void TheLimitedKnightIsOfferedAfterARunAndOnlyAnApprovedPurchaseBuysIt()
    {
        Game.NewPlayer();
        ZGPlayerData._coin = 1500;
        for (int i = 0; i < 15; i++) Game.Run("send " + (i % 2 == 0 ? "Right" : "Left") + " OnClick", "wait 0.4");
        // Hops Right until a fall brings up the revive popup, with at most 40 tries.
        for (int i = 0; i < 40 && UnityEngine.GameObject.Find("revivePopup") == null; i++) Game.Run("send Right OnClick", "wait 0.4");
        Game.Run("wait 1", "send revivePopup/NO OnClick", "wait 0.5");
        // Read before buying so that both purchase attempts can be compared with it.
        int left = Game.Server.LimitedLeft;
        var screen = Game.Screen;
        Assert.Contains("rePlay/limitedEditionObject/limitedEditionSprite [knight_crown]", screen);
        Assert.Contains("rePlay/limitedEditionObject/limitedEditionCount: " + left, screen);

        // The offer's button buys the sale code; unpaid (the billing stand-in's answer), nothing is given.
        Game.Run("send limitedEditionObject OnClick", "wait 1");
        // PurchaseRequests records the product code of each purchase started.
        Assert.Equal("limichar3000", Prime31.GoogleIAB.PurchaseRequests.Last());
        Assert.False(ZGPlayerData.IsinCharacter("K061"));
        Assert.Equal(left, Game.Server.LimitedLeft);

        // Paid (the test's own approval), the knight is owned and the server's count is one lower.
        Prime31.GoogleIAB.TestApprovePurchases(true);
        // The finally block turns approval off again even if the run throws.
        try { Game.Run("send limitedEditionObject OnClick", "wait 1"); }
        finally { Prime31.GoogleIAB.TestApprovePurchases(false); }
        Assert.True(ZGPlayerData.IsinCharacter("K061"));
        Assert.Equal(left - 1, Game.Server.LimitedLeft);
        Assert.Contains("rePlay/limitedEditionObject/limitedEditionCount: " + (left - 1), Game.Screen);

        // With the price of a draw, the end popup's first button opens the coin draw.
        Game.Run("send rePlay/FirstButton OnClick", "wait 0.5");
        Assert.Contains("limitedEditionButton/limitEditionSprite [knight_crown]", Game.Screen);
    }
}
