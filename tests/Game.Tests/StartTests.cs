// The start: logo, game scene, hub and login through the host's typed commands.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class StartTests
{
    readonly GameServer::GameServerHost server;
    public StartTests(ServerFixture fixture) { server = fixture.server; }

    [Fact]
    public void StartsToTheHubLoggedInWithTheServersValuesAndLogsInAgainAsTheSamePlayer()
    {
        var session = new GameSession();
        string screen = session.Play("wait 8", "screen", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == session.PlayerId());
        Assert.Contains("[ShowPlayModelWindow]", screen);
        Assert.Contains("[ControlModelChooseWindow]", screen);
        Assert.Contains("Button_DiamondShop/diamond text \"" + player.diamonds + "\"", screen);
        Assert.False(player.loggedIn);

        player.diamonds += 7;
        screen = session.Play("wait 8", "screen");
        Assert.Equal(1, server.rules.Players.Count(p => p.ID == session.PlayerId()));
        Assert.Contains("Button_DiamondShop/diamond text \"" + player.diamonds + "\"", screen);
        Assert.DoesNotContain("[ControlModelChooseWindow]", screen);
    }

}
