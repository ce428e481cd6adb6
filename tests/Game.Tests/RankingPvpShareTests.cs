// Rankings, PVP and sharing from the start through the host's typed commands.
extern alias GameServer;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Joining the "game" collection makes xUnit run these classes one after another instead of in
/// parallel, so they can share the fixture's server and edit its player records directly.
/// </summary>
[Collection("game")]
public class RankingPvpShareTests
{
    readonly GameServer::GameServerHost server;
    public RankingPvpShareTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>
    /// Finds the server-side record with the session's player ID. Single throws on zero or several
    /// matches, so the session must have played at least once before this is called.
    /// </summary>
    GameServer::PlayerRecord Player(GameSession session)
    {
        return server.rules.Players.Single(p => p.ID == session.PlayerId());
    }

    [Fact]
    public void AScoreOnTheServerAppearsInTheGlobalAndFriendLists()
    {
        var session = new GameSession();
        // The first start registers the player so a server record exists to edit.
        session.Play("wait 8");
        GameServer::PlayerRecord player = Player(session);
        player.highScore = 4321;
        // A three-star record under key "0:10" marks level 10 as passed, so the endless game model
        // can be entered.
        player.levels["0:10"] = new GameServer::PlayerRecord.LevelRecord { missionID = 10, star = 3, timeCost = 100 };
        // A second Play starts the client again, so it loads the edited score and level from the
        // server. Two "screen" commands give two dumps: one after the global ranking toggle and
        // one after the friends toggle.
        string screen = session.Play("wait 8", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_playerInfo", "wait 1", "click UIRoot/MainMenuWindow/root/rankings/Toggle_globalRanking", "wait 2", "screen",
            "click UIRoot/MainMenuWindow/root/rankings/Toggle_friends", "wait 2", "screen");
        // The hub window's header appears in each dump, so lists[1] holds the global ranking dump
        // and lists[2] the friends dump. lists[0] is the text printed before the first dump.
        string[] lists = screen.Split("[ShowPlayModelWindow]");
        Assert.Contains("UIRoot/RankingListWindow/root/content/item/score text \"4321\"", lists[1]);
        // The score set on the server must show in both lists.
        Assert.Contains("UIRoot/RankingListWindow/root/content/item/score text \"4321\"", lists[2]);
    }

    [Fact]
    public void TheAddFriendListShowsThePlatformAccountsFriends()
    {
        var session = new GameSession();
        session.Play("wait 8");
        Player(session).levels["0:10"] = new GameServer::PlayerRecord.LevelRecord { missionID = 10, star = 3, timeCost = 100 };
        // The client reads the platform account's friends from friends.json in the session's data
        // folder. Here there are two entries, Ann then Bob, with empty image URLs.
        System.IO.File.WriteAllText(System.IO.Path.Combine(session.data, "friends.json"),
            "[{\"id\":\"f1\",\"name\":\"Ann\",\"profile_image_url\":\"\"},{\"id\":\"f2\",\"name\":\"Bob\",\"profile_image_url\":\"\"}]");
        string screen = session.Play("wait 8", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_playerInfo", "wait 1", "click UIRoot/MainMenuWindow/root/rankings/Toggle_addFriend", "wait 2", "screen");
        // Carriage returns are stripped so the two-line expectation matches whatever line ending
        // is used. The names must appear on consecutive lines, in file order.
        Assert.Contains("UIRoot/AddFriendWindow/root/content/item/name text \"Ann\"\n  UIRoot/AddFriendWindow/root/content/item/name text \"Bob\"", screen.Replace("\r", ""));
    }

    /// <summary>Two new players are matched for 5 diamonds, each swings once with its key and dies; returns their last screens.</summary>
    static string[] PlayPvp(GameSession[] sessions, params string[] keys)
    {
        // Both sessions run at the same time on pool threads so the server can match them against
        // each other. Result blocks until both are done and returns the screens in session order.
        // The waits cover the start (12 s), the match (10 s) and the play until both die and the
        // result shows (25 s).
        return Task.WhenAll(Enumerable.Range(0, 2).Select(i => Task.Run(() => sessions[i].Play("wait 12",
            "click UIRoot/ShowPlayModelWindow/root/Button_PVP", "wait 1", "click UIRoot/PVPMatchWindow/root/PutDiamond/Button_match_5", "wait 10",
            "key " + keys[i] + " 1", "wait 25", "screen")))).Result;
    }

    [Fact]
    public void TwoPlayersAreMatchedAndTheWinnerTakesThePot()
    {
        var sessions = new[] { new GameSession(), new GameSession() };
        string[] screens = PlayPvp(sessions, "RightArrow", "LeftArrow");
        // Whichever screen shows YOU WIN is the winner. If neither does, winner falls back to 1,
        // and the next assertion then checks that session 0 lost.
        int winner = screens[0].Contains("content text \"YOU WIN\"") ? 0 : 1;
        Assert.Contains("content text \"YOU LOSE\"", screens[1 - winner]);
        // The winner must end 14 diamonds above the loser. For example, a loser left with 20
        // requires a winner holding 34.
        Assert.Equal(Player(sessions[winner]).diamonds - 9, Player(sessions[1 - winner]).diamonds + 5);
    }

    [Fact]
    public void ADrawShowsBothPlayersDiamonds()
    {
        // Both players press the same key for the same time, so the match ends even.
        foreach (string screen in PlayPvp(new[] { new GameSession(), new GameSession() }, "RightArrow", "RightArrow"))
        {
            Assert.Contains("content text \"PLAY EVEN\"", screen);
            // In a draw, both result rows show 0 diamonds.
            Assert.Contains("item0/diamond/num text \"0\"", screen);
            Assert.Contains("item1/diamond/num text \"0\"", screen);
        }
    }

    [Fact]
    public void TheFirstShareAfterARunIsRewardedOnce()
    {
        var session = new GameSession();
        session.Play("wait 8");
        GameServer::PlayerRecord player = Player(session);
        player.levels["0:10"] = new GameServer::PlayerRecord.LevelRecord { missionID = 10, star = 3, timeCost = 100 };
        int diamonds = player.diamonds;
        const string share = "click UIRoot/SettleAccountsWindow/root/Button_share", menu = "click UIRoot/ShareMenuWindow/root/";
        // One endless run ends in death and exit to the settlement window. The player shares once
        // through Facebook, then opens the share menu again and shares through Twitter.
        session.Play("wait 8", "click UIRoot/ShowPlayModelWindow/root/Button_endlessGameModel", "wait 2",
            "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2", "key RightArrow 1", "wait 4",
            "click UIRoot/DeathAndResurgenceWindow/root/Button_exit", "wait 3", share, "wait 1", menu + "Button_Facebook_share", "wait 2",
            share, "wait 1", menu + "Button_Twitter_share", "wait 2");
        // Two shares bring only 5 diamonds, so only the first one is rewarded.
        Assert.Equal(diamonds + 5, player.diamonds);
    }
}
