// Rankings, PVP and sharing from the start through the host's typed commands.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class RankingPvpShareTests
{
    readonly GameServer::GameServerHost server;
    public RankingPvpShareTests(ServerFixture fixture) { server = fixture.server; }

    GameServer::PlayerRecord Player(GameSession session)
    {
        return server.rules.Players.Single(p => p.ID == StartTests.PlayerId(session));
    }

    [Fact]
    public void AScoreOnTheServerAppearsInTheGlobalList()
    {
        var session = new GameSession();
        session.Play("wait 8");
        GameServer::PlayerRecord player = Player(session);
        player.highScore = 4321;
        player.levels["0:10"] = new GameServer::PlayerRecord.LevelRecord { missionID = 10, star = 3, timeCost = 100 };
        string screen = session.Play("wait 8", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_playerInfo", "wait 1", "click UIRoot/MainMenuWindow/root/rankings/Toggle_globalRanking", "wait 2", "screen");
        Assert.Contains("UIRoot/RankingListWindow/root/content/item/score text \"4321\"", screen);
    }
}
