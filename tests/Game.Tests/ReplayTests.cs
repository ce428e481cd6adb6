// Replays from the start: a best endless run and a level holder's run are recorded and uploaded, another player
// watches them from the ranking list and from the level holder panel to their end, then returns where he came from.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class ReplayTests
{
    /// <summary>
    /// Path prefixes for the level chooser and for the on-screen touch buttons.
    /// </summary>
    const string Choose = "UIRoot/GameLevelChooseWindow/root/", Buttons = "UIRoot/TouchControllUIWindow/root/normal/buttons/";
    readonly GameServer::GameServerHost server;
    public ReplayTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>A registered player who has passed the given forest levels (10 opens the endless mode).</summary>
    GameServer::PlayerRecord Player(GameSession session, params int[] passed)
    {
        // Choosing the normal control mode on first start also makes sure the player is registered
        // before the lookup.
        session.Play("wait 6", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == session.PlayerId());
        // Passed levels are stored under "0:" plus the index, each with three stars and a time
        // cost of 3000.
        foreach (int i in passed) player.levels["0:" + i] = new GameServer::PlayerRecord.LevelRecord { missionID = i, star = 3, timeCost = 3000 };
        return player;
    }

    /// <summary>Screens each second of the replay, then its exit after the end.</summary>
    static readonly string[] Watch = Enumerable.Repeat(new[] { "wait 1", "screen" }, 12).SelectMany(c => c)
        .Concat(new[] { "click UIRoot/TouchControllUIWindow/root/pause/end/Button_exit", "wait 2", "screen" }).ToArray();

    /// <summary>
    /// Returns the quoted value from the last line that mentions path followed by " text ". For
    /// example, a line X/score/now text "57"\r becomes 57: the 7 characters of ` text "` are
    /// skipped, then the trailing quote and \r are trimmed. Last throws if no line matches.
    /// </summary>
    static string Text(string screen, string path)
    {
        string line = screen.Split('\n').Last(l => l.Contains(path + " text "));
        return line.Substring(line.IndexOf(" text \"") + 7).TrimEnd('\r', '"');
    }

    [Fact]
    public void ABestEndlessRunIsWatchedFromTheRankingListToItsEndWithItsDistanceAndScore()
    {
        var first = new GameSession();
        GameServer::PlayerRecord author = Player(first, 10);
        string screen = first.Play("wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2", "key RightArrow 1.2", "wait 0.3", "key RightArrow 1.2",
            "tilt 1", "wait 0.5", "tilt 0", "key RightArrow 1.5", "wait 5", "click UIRoot/DeathAndResurgenceWindow/root/Button_exit", "wait 3", "screen");
        // The settlement's current score is the value the replay must reproduce.
        string score = Text(screen, "SettleAccountsWindow/root/score/now");
        // Nothing was picked up, so the score is the distance the settlement sent.
        Assert.Contains("\"maxDistance\":" + score + ",\"highScore\":" + score + ",\"getCoinNum\":0,\"getDiamondNum\":0", first.log.ToString());
        // Every other player's high score is cleared so the author heads the global ranking, and
        // the first item's playback button plays his run.
        foreach (GameServer::PlayerRecord p in server.rules.Players) if (p != author) p.highScore = 0;

        var second = new GameSession();
        Player(second, 10);
        // The second player opens the global ranking and plays back its first item, then watches
        // it to its end.
        screen = second.Play(new[] { "wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_playerInfo", "wait 1", "click UIRoot/MainMenuWindow/root/rankings/Toggle_globalRanking", "wait 2",
            "click UIRoot/RankingListWindow/root/content/item/Button_playback" }.Concat(Watch).ToArray());
        // replay covers the dumps up to the last touch-control header, and back is the rest,
        // starting at that header, which was taken after exit.
        string replay = screen.Substring(0, screen.LastIndexOf("[TouchControllUIWindow]")), back = screen.Substring(replay.Length);
        // The replay's final score must equal the recorded run's score.
        Assert.Equal(score, Text(replay, "TouchControllUIWindow/root/normal/score/now"));
        Assert.Contains("TouchControllUIWindow/root/pause/end/Button_exit", replay);
        // Exiting must return to the endless main menu, with no touch-control elements left in
        // that dump.
        Assert.Contains("UIRoot/MainMenuWindow/root/Button_endlessGame", back);
        Assert.DoesNotContain("TouchControllUIWindow/root/", back);
    }

    [Fact]
    public void ALevelHoldersRunIsWatchedFromTheHolderPanelToTheEndPoint()
    {
        // Both players use these commands: open the level mode and select p3 in group0. Levels 0
        // to 2 are marked passed before this.
        string[] level = { "wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_levelGameModel", "wait 2", "click " + Choose + "levels/group0/p3/level", "wait 0.5" };
        // The run shoots for 0.4 s and presses shorten, then fires three 1.5 s shots, then holds a
        // last shot for 5 s until the level is passed.
        var run = level.Concat(new[] { "click " + Choose + "Button_playGame", "wait 2", "down " + Buttons + "Button_shoot", "wait 0.4", "up " + Buttons + "Button_shoot",
            "wait 0.05", "down " + Buttons + "Button_shorten" }).ToList();
        for (int i = 0; i < 3; i++) run.AddRange(new[] { "down " + Buttons + "Button_shoot", "wait 1.5", "up " + Buttons + "Button_shoot", "wait 0.05" });
        run.AddRange(new[] { "down " + Buttons + "Button_shoot", "wait 5", "screen" });
        var first = new GameSession();
        Player(first, 0, 1, 2);
        // The first player must pass the level, which makes his run the holder's.
        Assert.Contains("[LevelPassWindow]", first.Play(run.ToArray()));

        var second = new GameSession();
        Player(second, 0, 1, 2);
        // The second player opens the same level and plays back the holder's run from the
        // topPlayer panel.
        string screen = second.Play(level.Concat(new[] { "click " + Choose + "topPlayer/Button_playBack" }).Concat(Watch).ToArray());
        string replay = screen.Substring(0, screen.LastIndexOf("[TouchControllUIWindow]")), back = screen.Substring(replay.Length);
        // The level timer in the replay shows that a level run was played, not an endless run.
        Assert.Contains("TouchControllUIWindow/root/normal/levelTimer/time", replay);
        Assert.Contains("TouchControllUIWindow/root/pause/end/Button_exit", replay);
        // Exiting must return to the level chooser's holder panel.
        Assert.Contains(Choose + "topPlayer/Button_playBack", back);
    }
}
