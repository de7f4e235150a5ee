using System.Linq;
using Xunit;

// Issue 3: the game's own classes against the server stand-in.
public class AccountTests
{
    [Fact]
    public void ANewAccountLogsInAndAWrongPasswordShowsTheServersMessage()
    {
        string id = Game.NewId();
        Game.Launch();
        Game.Register(id, "secret1");
        Assert.Contains("PlayerInfo/scroeLabel", Game.Screen);
        Assert.True(Game.Server.Accounts.ContainsKey(id));

        Game.Launch();
        Game.Login(id, "wrong12");
        Assert.Contains("Login/errorPopup/label: The password is wrong.", Game.Screen);
        Game.Run("send Login/errorPopup/OK OnClick", "type loginForm/PW secret1", "send LoginButton OnClick", "wait 1");
        Assert.Contains("PlayerInfo/scroeLabel", Game.Screen);
        Assert.Equal(Game.Server.SocialToLogin[UnityEngine.PlayerPrefs.GetString("LOGIN_UID")], Game.LoginId);
    }

    [Fact]
    public void UserDataArrivesAfterLoginAndASavedCoinTotalComesBack()
    {
        Game.NewPlayer();
        var user = Game.Server.Users[Game.LoginId];
        Assert.Equal(user.Coin, ZGPlayerData._coin);
        Assert.Contains("K001", ZGPlayerData._characterCode);
        Assert.True(ZGPacket_GetUserInfo._serverDataLoad);

        ZGPlayerData._coin = 1234;
        ZGWWW.Connect(ZGWWW._setServerData);
        Game.Run("wait 0.5");
        ZGPlayerData._coin = 0;
        ZGWWW.Connect(ZGWWW._getServerData);
        Game.Run("wait 0.5");
        Assert.Equal(1234, user.Coin);
        Assert.Equal(1234, ZGPlayerData._coin);
    }

    [Fact]
    public void TakingACoinMailAddsItsCoins()
    {
        Game.NewPlayer();
        int before = ZGPlayerData._coin;
        Game.Server.AddMail(Game.Server.Users[Game.LoginId], "R", "COIN", "COIN", 300, "GM");
        Game.Run("send Town/MailBox OnClick", "send tabR OnClick", "wait 0.5", "send GetButton OnClick", "wait 1");
        Assert.Equal(before + 300, ZGPlayerData._coin);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ZGMailBoxSlot>());
    }
}
