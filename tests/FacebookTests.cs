using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// Facebook through its stand-in (the signed-in user is the setting FB_USER_ID).
public class FacebookTests
{
    /// <summary>The Facebook user that the device signs in (none: null), and the user's friends.</summary>
    static void SignIn(string fbId, string name, string friends = null)
    {
        // Setting a variable to null deletes it, so SignIn(null, null) leaves no user, name or
        // friend list behind.
        Environment.SetEnvironmentVariable("FB_USER_ID", fbId);
        Environment.SetEnvironmentVariable("FB_USER_NAME", name);
        Environment.SetEnvironmentVariable("FB_FRIENDS", friends);
    }

    /// <summary>Up the town's path to the Sweet Knight (the 11th NPC, on the left) and a hit on it.</summary>
    static void HitTheSweetKnight()
    {
        // The ten steps alternate: odd i clicks Right and even i clicks Left (i=1 Right, i=2 Left,
        // ..., i=10 Left). The Left click after the loop, with its longer wait, is the hit.
        for (int i = 1; i < 11; i++) Game.Run(i % 2 == 1 ? "send Right OnClick" : "send Left OnClick", "wait 0.3");
        Game.Run("send Left OnClick", "wait 2");
    }

    [Fact]
    public void TheSweetKnightLinksTheAccountToFacebookAndThenOpensTheFriendsPopup()
    {
        try
        {
            SignIn("fb5001", "Dee Linked");
            Game.NewPlayer();
            HitTheSweetKnight();
            Assert.Contains("yesOrNoPopup/label: " + ZGLocalize.Text("ID_FB_CONNECT_MSG"), Game.Screen);
            // Answering Yes links the account; the server record and the LOGIN_TYPE preference
            // both show the link.
            Game.Run("send yesOrNoPopup/Yes OnClick", "wait 1");
            Assert.Equal("fb5001", Game.Server.Users[Game.LoginId].FacebookId);
            Assert.Equal("TRUE", PlayerPrefs.GetString("LOGIN_TYPE"));

            // A second hit, now that the account is linked, opens the Facebook popup instead of
            // the connect question.
            Game.Run("send Left OnClick", "wait 2");
            Assert.Contains("FBpopup/FriendTab [UI_FB_BTN_1]", Game.Screen);
            // FB_FRIENDS is unset here, yet the list still holds a slot with the player's own
            // name.
            Assert.Contains("friendPopup/target/grid/FB Friend Slot(Clone)/nameLabel: Dee Linked", Game.Screen);
            Game.Run("send FBpopup/Close OnClick");
            Assert.DoesNotContain("FBpopup", Game.Screen);
        }
        finally { SignIn(null, null); }
    }

    [Fact]
    public void FriendsAreRankedGetCoinsAndInvitesSharesAndTheLikePayQuests()
    {
        try
        {
            // Two friends have played: they logged in with Facebook on their own devices.
            var friends = new[] { ("fb6001", "Ann"), ("fb6002", "Bob") }.Select(f =>
            {
                SignIn(f.Item1, f.Item2);
                Game.Launch();
                Game.Run("wait 1.5", "send touchToScreen OnClick", "send FacebookLogin OnClick", "wait 1");
                var user = Game.Server.Users[Game.LoginId];
                user.Name = f.Item2;
                return user;
            }).ToArray();
            friends[0].Best = 42;

            // Cid (fb6003) never launched the game, so the server holds no account for that id.
            SignIn("fb6000", "Me", "fb6001:Ann,fb6002:Bob,fb6003:Cid");
            Game.Launch();
            Game.Run("wait 1.5", "send touchToScreen OnClick", "send FacebookLogin OnClick", "wait 1");
            Game.CloseBootPopups();
            // The stored all-time quests are from before FA03 was added to the game's data.
            Game.Server.Users[Game.LoginId].FbAQuest = "FA01#0#N,FA02#0#N";
            HitTheSweetKnight();
            string slots = "friendPopup/target/grid/FB Friend Slot(Clone)#";
            Assert.Contains(slots + "1/nameLabel: Ann\n" + "UI Root/UIManager/FBpopup/" + slots + "1/scroeLabel: 42", Game.Screen);
            // Slot #4 shows rank 4 and the player's own name.
            Assert.Contains(slots + "4/numberLabel: 4\nUI Root/UIManager/FBpopup/" + slots + "4/nameLabel: Me", Game.Screen);
            Assert.DoesNotContain("UI Root/Town/", Game.Screen);

            // A coin to Ann, then to every friend not sent one today (Cid has no game account).
            Game.Run("send " + slots + "1/sendButton OnClick", "wait 0.5");
            // The coin request is checked for the absence of a db_pw key, both after the single
            // send and after SendAll.
            Assert.DoesNotContain("db_pw", Game.Server.Requests["/1758/FriendSendCoin"].Keys);
            Game.Run("send FBpopup/SendAll OnClick", "wait 0.5");
            Assert.Contains("FBpopup/allPopup/label", Game.Screen);
            Assert.DoesNotContain(slots + "sendButton [UI_FB_BTN_4]", Game.Screen);
            // Only Ann and Bob are checked; each must hold one friend coin mail worth 10 from
            // "Me".
            foreach (var friend in friends) Assert.Contains(friend.Mails, m => (m.Category, m.Code, m.Cnt, m.From) == ("F", "COIN", 10, "Me"));
            Assert.DoesNotContain("db_pw", Game.Server.Requests["/1758/FriendSendCoin"].Keys);

            Game.Run("send FBpopup/Invite OnClick", "send FBpopup/Share OnClick", "send FBpopup/likeButton OnClick", "wait 0.5");
            Assert.Equal("app_non_users", FB.Requests.Single().Filters.Single());
            var share = FB.Shares.Single();
            Assert.Equal((ZGDBInfoDataClass.GetData("fb_app_link"), ZGLocalize.Text("FB_SHARE_CAPT")), (share.Link.OriginalString, share.LinkCaption));
            Assert.Contains("https://www.facebook.com/ExampleGamePage/?fref=ts", Application.OpenedURLs);
            Assert.DoesNotContain("likeButton", Game.Screen);
            // The like adds no Facebook-category hit. The single coin to Ann and SendAll each add
            // a Send_Coin hit, with values 1 and 2 in that order.
            Assert.Equal(new[] { "Send_Coin//1", "Send_Coin//2", "Invite//1", "Share//1" },
                GoogleAnalyticsV3.Hits.Where(h => h.Category == "Facebook").Select(h => h.Action + "/" + h.Label + "/" + h.Value));

            // The day's quests are done; the invite's reward is taken, and the like's knight on the all-time tab.
            Game.Run("send FBpopup/QuestTab OnClick", "wait 0.5");
            // Counts the daily quest slots whose value line ends in "1/1"; exactly three must be
            // complete.
            Assert.Equal(3, Game.Screen.Split('\n').Count(l => l.Contains("dayList/grid/FB Quest Slot(Clone)#") && l.EndsWith("/value: 1/1")));
            int coins = ZGPlayerData._coin;
            Game.Run("send dayList/grid/FB Quest Slot(Clone)#1/buttonSprite OnClick", "wait 0.5", "send questPopup/target/allTab OnClick", "wait 0.5");
            Game.Run("send allList/grid/FB Quest Slot(Clone)#1/buttonSprite OnClick", "wait 0.5");
            // The two claims together must add exactly 100 coins and grant knight K039.
            Assert.Equal(coins + 100, ZGPlayerData._coin);
            Assert.Contains("K039", ZGPlayerData._characterCode);
            var me = Game.Server.Users[Game.LoginId];
            Assert.Contains("FD01#1#Y", me.FbDQuest);
            Assert.Contains("FA01#1#Y", me.FbAQuest);
            // FA03 was missing from the stored string, yet it must now be saved as not done.
            Assert.Contains("FA03#0#N", me.FbAQuest);
            Assert.Contains("K039", me.Knights);
        }
        finally { SignIn(null, null); }
    }
}
