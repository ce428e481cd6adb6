// Replays from the start: a best endless run is recorded and uploaded, another player watches it from the ranking list.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class ReplayTests
{
    readonly GameServer::GameServerHost server;
    public ReplayTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>A registered player who has passed forest level 10, so the endless mode is open.</summary>
    GameServer::PlayerRecord Player(GameSession session)
    {
        session.Play("wait 6", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == StartTests.PlayerId(session));
        player.levels["0:10"] = new GameServer::PlayerRecord.LevelRecord { missionID = 10, star = 3, timeCost = 100 };
        return player;
    }

    static string Text(string screen, string path)
    {
        string line = screen.Split('\n').Last(l => l.Contains(path + " text "));
        return line.Substring(line.IndexOf(" text \"") + 7).TrimEnd('\r', '"');
    }

    [Fact]
    public void ABestEndlessRunIsWatchedFromTheRankingListToItsEndWithItsDistanceAndScore()
    {
        var first = new GameSession();
        GameServer::PlayerRecord author = Player(first);
        string screen = first.Play("wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2", "key RightArrow 1.2", "wait 0.3", "key RightArrow 1.2",
            "tilt 1", "wait 0.5", "tilt 0", "key RightArrow 1.5", "wait 5", "click UIRoot/DeathAndResurgenceWindow/root/Button_exit", "wait 3", "screen");
        string score = Text(screen, "SettleAccountsWindow/root/score/now");
        // Nothing was picked up, so the score is the distance the settlement sent.
        Assert.Contains("\"maxDistance\":" + score + ",\"highScore\":" + score + ",\"getCoinNum\":0,\"getDiamondNum\":0", first.log.ToString());
        foreach (GameServer::PlayerRecord p in server.rules.Players) if (p != author) p.highScore = 0;

        var second = new GameSession();
        Player(second);
        screen = second.Play(new[] { "wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_playerInfo", "wait 1", "click UIRoot/MainMenuWindow/root/rankings/Toggle_globalRanking", "wait 2",
            "click UIRoot/RankingListWindow/root/content/item/Button_playback" }
            .Concat(Enumerable.Repeat(new[] { "wait 1", "screen" }, 12).SelectMany(c => c))
            .Concat(new[] { "click UIRoot/TouchControllUIWindow/root/pause/end/Button_exit", "wait 2", "screen" }).ToArray());
        string replay = screen.Substring(0, screen.LastIndexOf("[TouchControllUIWindow]")), back = screen.Substring(replay.Length);
        Assert.Equal(score, Text(replay, "TouchControllUIWindow/root/normal/score/now"));
        Assert.Contains("TouchControllUIWindow/root/pause/end/Button_exit", replay);
        Assert.Contains("UIRoot/MainMenuWindow/root/Button_endlessGame", back);
        Assert.DoesNotContain("TouchControllUIWindow/root/", back);
    }
}
