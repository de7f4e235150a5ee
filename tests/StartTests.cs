/*
 * Starts the game and checks what the screen shows at boot and after a login, driving it with the
 * same send and wait commands.
 */
using Xunit;

// The start builds the scene, runs the frame loop and takes typed commands.
public class StartTests
{
    [Fact]
    public void BootShowsTheTitleAndTouchLeadsToTheLoginChoice()
    {
        Game.Launch();
        Assert.Contains("Login/title/name: KNIGHT HOP", Game.Screen);
        Assert.DoesNotContain("touchToScreen", Game.Screen);
        // The touch prompt appears only after the title has been shown for a while.
        Game.Run("wait 1.5");
        Assert.Contains("Login/touchToScreen/touch:", Game.Screen);

        Game.Run("send touchToScreen OnClick");
        Assert.Contains("Login/loginType/IDLogin/label", Game.Screen);
        Assert.DoesNotContain("Login/title", Game.Screen);
    }

    [Fact]
    public void ALoggedInPlayerIsInTheTownAndAHopScoresOne()
    {
        Game.NewPlayer();
        Assert.Contains("PlayerInfo/scroeLabel: 0", Game.Screen);
        Assert.Contains("UI Root/Town/", Game.Screen);
        // The screen lists the next two steps of the path with each side's block and its object.
        Assert.Contains("ahead 1: left town TOWN_WARP; right town\nahead 2: left town; right town TOWN_TIP", Game.Screen);

        Game.Run("send Right OnClick", "wait 1");
        Assert.Contains("PlayerInfo/scroeLabel: 1", Game.Screen);
        // One hop moves the knight one unit along z, onto the next block.
        Assert.Equal(1f, ZGPlayer.player.cachedTransform.position.z);
        Assert.Equal(1, (int)ZGBlockManager._currentBlock.transform.position.z);
    }
}
