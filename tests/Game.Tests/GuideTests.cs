// The tutorial on map 0 from the start: the intro, the guide's replay to the end point, then the player's own run.
extern alias GameServer;
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Joins the "game" collection, so xUnit runs these tests one at a time with the other classes that
/// share the ServerFixture and its GameServerHost.
/// </summary>
[Collection("game")]
public class GuideTests
{
    readonly GameServer::GameServerHost server;
    public GuideTests(ServerFixture fixture) { server = fixture.server; }

    [Fact]
    public void Map0ShowsTheIntroThenTheGuideRunsToTheEndPointThenThePlayerPassesIt()
    {
        var session = new GameSession();
        // The recorded player run has one typed command per line and is read from GuideRecords,
        // four folders above the build output. It is played after the intro and guide waits.
        string[] play = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "../../../../GuideRecords/play-normal.txt"));
        // The split assumes every dump holds the play-mode window's header. Index 1 is after the
        // intro, 2 after the 22-second guide run, and 3 after the player's run.
        string[] screens = session.Play(new[] { "wait 8", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1",
            "click UIRoot/ShowPlayModelWindow/root/Button_levelGameModel", "wait 2", "click UIRoot/GameLevelChooseWindow/root/Button_playGame",
            "wait 3", "screen", "wait 22", "screen" }.Concat(play).Concat(new[] { "wait 2", "screen" }).ToArray()).Split("[ShowPlayModelWindow]");
        Assert.Contains("movie/rightContent_1 text \"Wake up!", screens[1]);
        Assert.DoesNotContain("[TouchControllUIWindow]", screens[1]);
        Assert.Contains("normal/guideText text \"Tap to shoot", screens[2]);
        Assert.Contains("LevelPassWindow/root/buttons/Button_NextLevel button", screens[3]);
        // The intro is marked as seen in the saved prefs, and the server's level "0:0" must show
        // at least one star from the player's pass.
        string prefs = File.ReadAllText(Path.Combine(session.data, "PlayerPrefs.json"));
        Assert.Contains("\"isMovie\":1", prefs);
        Assert.True(server.rules.Players.Single(p => p.ID == session.PlayerId()).levels["0:0"].star > 0);
    }
}
