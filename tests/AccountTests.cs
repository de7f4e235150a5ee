/*
 * Registers a fresh account, relaunches, tries a wrong password and checks the server's message,
 * then logs in with the right password.
 */
using Xunit;

// The game's own classes against the server stand-in.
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
        // The UID saved on the device under LOGIN_UID must map, on the server, to the login the
        // game now holds.
        Assert.Equal(Game.Server.SocialToLogin[UnityEngine.PlayerPrefs.GetString("LOGIN_UID")], Game.LoginId);
    }
}
