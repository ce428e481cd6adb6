// Endless runs from the hub through the host's typed commands: death and settlement, a revive for diamonds, pause.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class EndlessTests
{
    /// <summary>
    /// These are path prefixes for the in-run touch window and the death and revive window.
    /// </summary>
    const string Touch = "UIRoot/TouchControllUIWindow/root/", Death = "UIRoot/DeathAndResurgenceWindow/root/";
    /// <summary>
    /// These commands go from the hub into an endless run. Every test but Unlocked starts with
    /// them.
    /// </summary>
    static readonly string[] StartRun = { "wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
        "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2" };
    /// <summary>
    /// This is the input that ends the run in a death, then time for the death window to show.
    /// </summary>
    static readonly string[] Die = { "key RightArrow 1", "wait 4" };
    readonly GameServer::GameServerHost server;
    public EndlessTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>A registered player who has passed forest levels 0-10 on the server, so the endless mode is open.</summary>
    GameServer::PlayerRecord Unlocked(GameSession session)
    {
        // The first Play goes through the control-mode choice, which leaves the logged-in player's
        // ID in PlayerPrefs.json for PlayerId.
        session.Play("wait 6", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == session.PlayerId());
        // The server gets records for chapter 0, missions 0 to 10, each with 3 stars, under keys
        // "0:0" to "0:10". The next Play starts against these records.
        for (int i = 0; i <= 10; i++) player.levels["0:" + i] = new GameServer::PlayerRecord.LevelRecord { missionID = i, star = 3, timeCost = 3000 };
        return player;
    }

    /// <summary>
    /// This joins several command lists, in order, into one argument list for Play.
    /// </summary>
    static string[] Commands(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

    /// <summary>
    /// Text takes the last output line holding the path followed by " text " and returns what is
    /// between the quotes. The offset 7 is the length of ` text "`. For the line `…/score/now text
    /// "42"`, it gives 42 once the trailing quote and \r are trimmed. Last throws when no such line
    /// exists.
    /// </summary>
    static string Text(string screen, string path)
    {
        string line = screen.Split('\n').Last(l => l.Contains(path + " text "));
        return line.Substring(line.IndexOf(" text \"") + 7).TrimEnd('\r', '"');
    }

    [Fact]
    public void ARunThatDiesIsSettledWithItsScoreOnTheServerAndTheBestScoreIsKept()
    {
        var session = new GameSession();
        GameServer::PlayerRecord player = Unlocked(session);
        // The same death, with the score looked at twice on the way: it grows with the distance flown.
        string screen = session.Play(Commands(StartRun, new[] { "key RightArrow 1", "wait 0.2", "screen", "wait 1", "screen", "wait 2.8",
            "click " + Death + "Button_exit", "wait 3", "screen",
            "click UIRoot/SettleAccountsWindow/root/Button_exit", "wait 2", "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2", "screen" }));
        // The output is split on a marker in each screen dump, so screens[n] holds the text from
        // the n-th marker on, and screens[0] holds what came before the first one.
        string[] screens = screen.Split("[ShowPlayModelWindow]");
        Assert.True(int.Parse(Text(screens[2], Touch + "normal/score/now")) > int.Parse(Text(screens[1], Touch + "normal/score/now")));
        // This is read from the whole output, so it takes the last settlement score line.
        string score = Text(screen, "SettleAccountsWindow/root/score/now");
        Assert.True(int.Parse(score) > 0);
        Assert.Equal(int.Parse(score), player.highScore);
        Assert.Contains("SettleAccountsWindow/root/ranking/content/item/rank text \"1\"", screen);
        // The run is started again after settlement, and its top score must show the score just
        // settled.
        Assert.Equal(score, Text(screen, "TouchControllUIWindow/root/normal/score/top"));
    }

    [Fact]
    public void ARevivePaysItsDiamondsAndTheRunGoesOn()
    {
        var session = new GameSession();
        GameServer::PlayerRecord player = Unlocked(session);
        // The balance is read before the run, so the revive's cost shows in the difference.
        int diamonds = player.diamonds;
        string screen = session.Play(Commands(StartRun, Die, new[] { "screen", "click " + Death + "Button_resurgence", "wait 2", "screen" }));
        string[] screens = screen.Split("[ShowPlayModelWindow]");
        // The label "X5" on the revive button matches the 5 diamonds taken from the server record.
        Assert.Equal("X5", Text(screens[1], Death + "Button_resurgence/cost"));
        Assert.Equal(diamonds - 5, player.diamonds);
        Assert.Contains(Touch + "normal/Button_pause", screens[2]);
        Assert.DoesNotContain(Death, screens[2]);
    }

    [Fact]
    public void ARunStartsAndDiesWithASavedSkinIdThatHasNoConfig()
    {
        var session = new GameSession();
        Unlocked(session);
        string prefs = System.IO.Path.Combine(session.data, "PlayerPrefs.json");
        // The closing brace is cut off and a playerID member is added. This needs the file to be a
        // non-empty JSON object, which Unlocked's run has saved.
        System.IO.File.WriteAllText(prefs, System.IO.File.ReadAllText(prefs).TrimEnd().TrimEnd('}') + ",\"playerID\":99}");
        string screen = session.Play(Commands(StartRun, new[] { "screen" }, Die, new[] { "screen" }));
        string[] screens = screen.Split("[ShowPlayModelWindow]");
        Assert.Contains(Touch + "normal/score/now", screens[1]);
        Assert.Contains(Death + "Button_exit", screens[2]);
    }

    [Fact]
    public void PauseStopsTheRunUntilResumedAndExitLeavesToTheMenu()
    {
        var session = new GameSession();
        Unlocked(session);
        // The same key and wait end an unpaused run in death. Here the pause has to hold them off,
        // so screens[1] shows the pause window and no death window.
        string screen = session.Play(Commands(StartRun, new[] { "click " + Touch + "normal/Button_pause", "key RightArrow 1", "wait 4", "screen",
            "click " + Touch + "pause/normal/Button_play", "wait 1", "screen", "click " + Touch + "normal/Button_pause",
            "click " + Touch + "pause/normal/Button_exit", "wait 3", "screen" }));
        string[] screens = screen.Split("[ShowPlayModelWindow]");
        Assert.Contains(Touch + "pause/normal/Button_play", screens[1]);
        Assert.DoesNotContain(Death, screens[1]);
        Assert.Contains(Touch + "normal/Button_pause", screens[2]);
        Assert.DoesNotContain(Touch + "pause/", screens[2]);
        Assert.Contains("UIRoot/MainMenuWindow/root/Button_endlessGame", screens[3]);
        Assert.DoesNotContain(Touch, screens[3]);
    }
}
