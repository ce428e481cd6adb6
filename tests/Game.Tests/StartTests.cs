// The start: logo, game scene, hub and login through the host's typed commands.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class StartTests
{
    readonly ServerFixture fixture;
    readonly GameServer::GameServerHost server;
    public StartTests(ServerFixture fixture) { this.fixture = fixture; server = fixture.server; }

    [Fact]
    public void StartsToTheHubLoggedInWithTheServersValuesAndLogsInAgainAsTheSamePlayer()
    {
        var session = new GameSession();
        // On first start, the control mode chooser shows over the hub, and the normal mode is
        // picked.
        string screen = session.Play("wait 8", "screen", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == session.PlayerId());
        Assert.Contains("[ShowPlayModelWindow]", screen);
        Assert.Contains("[ControlModelChooseWindow]", screen);
        // The hub's diamond label must show the server's count.
        Assert.Contains("Button_DiamondShop/diamond text \"" + player.diamonds + "\"", screen);
        // After Play returns, the record is no longer marked as logged in.
        Assert.False(player.loggedIn);

        // Raising the diamonds on the server means the second start must show the new count.
        player.diamonds += 7;
        screen = session.Play("wait 8", "screen");
        // The second start finds the same record instead of registering a new one.
        Assert.Equal(1, server.rules.Players.Count(p => p.ID == session.PlayerId()));
        Assert.Contains("Button_DiamondShop/diamond text \"" + player.diamonds + "\"", screen);
        // The chooser appears only on the first start.
        Assert.DoesNotContain("[ControlModelChooseWindow]", screen);
    }

    [Fact]
    public void ReconnectsAsTheSamePlayerWhenTheServerComesBack()
    {
        var session = new GameSession();
        bool stopped = false;
        // onLine receives each output line as it is printed, so the server can be stopped and
        // restarted in the middle of Play.
        session.onLine = line =>
        {
            // The server stops once the hub shows, and starts again once the offline diamond shop is refused.
            if (line.Contains("Button_DiamondShop/diamond text") && !stopped) { stopped = true; server.Stop(); }
            // Comparing with the captured host means the restart happens only while fixture.server
            // is still the stopped host.
            if (line.Contains("Please connect to the server") && fixture.server == server) fixture.Restart();
        };
        var commands = new System.Collections.Generic.List<string> { "wait 8", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1", "screen" };
        // Twenty seconds of dumps while the server is down let the reconnect notice show.
        for (int i = 0; i < 20; i++) commands.AddRange(new[] { "wait 1", "screen" });
        // Opening the diamond shop offline must be refused. The later 15-second wait gives the
        // restarted server time to take the client back.
        commands.AddRange(new[] { "click UIRoot/ShowPlayModelWindow/root/Button_DiamondShop", "wait 2", "screen", "wait 15", "screen" });
        string screen = session.Play(commands.ToArray());
        int refused = screen.IndexOf("\"Please connect to the server\"");
        // The reconnect notice must appear before the refusal.
        Assert.Contains("\"Connection lost, reconnecting\"", screen.Substring(0, refused));
        Assert.DoesNotContain("[DiamondStoreWindow]", screen);
        // Single requires that the restarted server holds exactly one record, and it must be this
        // session's player.
        GameServer::PlayerRecord player = fixture.server.rules.Players.Single();
        Assert.Equal(session.PlayerId(), player.ID);
        // Splitting on the message prefix and subtracting one counts how often it appears. Exactly
        // two logins with this ID must be logged, one before the stop and one after the restart.
        Assert.Equal(2, session.log.ToString().Split("Add Messsage : {\"ID\":\"" + player.ID + "\"").Length - 1);
        Assert.False(player.loggedIn);
    }
}
