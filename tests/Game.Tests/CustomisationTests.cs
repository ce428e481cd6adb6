// Skins, trails and head icons from the start: bought with diamonds (MC 27, 33, 31), chosen and used.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class CustomisationTests
{
    /// <summary>
    /// These are path prefixes of the window roots that the host's click and up commands take.
    /// </summary>
    const string Hub = "UIRoot/ShowPlayModelWindow/root/", Role = "UIRoot/RoleChangeWindow/root/", Head = "UIRoot/PlayerHeadIconWindow/root/";
    // A new player's 20 diamonds and the 5 of the day's sign-in.
    const int Start = 25;
    /// <summary>
    /// The in-process server is shared by every test in the "game" collection, so records of
    /// earlier tests' players stay in it.
    /// </summary>
    readonly GameServer::GameServerHost server;
    public CustomisationTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>
    /// The server record is matched by the ID the session saved in PlayerPrefs.json. Single throws
    /// when no record has that ID, or when more than one does.
    /// </summary>
    GameServer::PlayerRecord Player(GameSession session)
    {
        return server.rules.Players.Single(p => p.ID == session.PlayerId());
    }

    [Fact]
    public void ASkinBoughtWithDiamondsIsThePlayerOfTheNextRun()
    {
        var session = new GameSession();
        session.Play("wait 6", "click " + Hub + "Button_roleChange", "wait 2",
            "click " + Role + "skins/skinItem#1", "click " + Role + "Button_buy", "click " + Role + "unlockDialog/Button_yes", "wait 1",
            "click " + Role + "Button_back", "wait 2");
        GameServer::PlayerRecord player = Player(session);
        // Skin 0 is the one every player owns, so buying item #1 adds 1 after it.
        Assert.Equal(new[] { 0, 1 }, player.skins);
        // The skin costs 15 diamonds, so 25 − 15 = 10 are left.
        Assert.Equal(Start - 15, player.diamonds);

        // Forest levels 0 to 9 passed (saved on the device), which opens the endless mode.
        var rows = Enumerable.Range(0, 11).Select(i => System.Text.Json.JsonSerializer.Serialize(new { levelID = i, isLock = false, isPass = i < 10 }));
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(session.data, "Loacal"));
        System.IO.File.WriteAllText(System.IO.Path.Combine(session.data, "Loacal", "playerMapLevelData_player_TraditionalForest"), System.Text.Json.JsonSerializer.Serialize(rows));
        // The second Play uses the same data folder, so it starts with the logged-in player, the
        // bought skin and the level file written above.
        session.Play("wait 6", "click " + Hub + "Button_endlessGameModel", "wait 1", "click UIRoot/MainMenuWindow/root/Button_endlessGame", "wait 2",
            "up Player1/player", "up Player0/player");
        // The host logs "nothing active at PATH" for a path it cannot find.
        Assert.Contains("startEndLessModel", session.log.ToString());
        // The bought skin's object, Player1, is found active, and the default Player0 is not.
        Assert.DoesNotContain("nothing active at Player1/player", session.log.ToString());
        Assert.Contains("nothing active at Player0/player", session.log.ToString());
    }

    [Fact]
    public void ATrailBoughtIsChosenAndShownOnThePlayer()
    {
        var session = new GameSession();
        session.Play("wait 6", "click " + Hub + "Button_roleChange", "wait 2", "click " + Role + "Button_ContentOpen_left",
            "click " + Role + "trails/trailItem#1", "click " + Role + "Button_buy", "click " + Role + "unlockDialog/Button_yes", "wait 1",
            "click " + Role + "Button_back", "wait 2", "up Player0/player/fxtuowei01_Lower");
        GameServer::PlayerRecord player = Player(session);
        Assert.Equal(new[] { 0, 1 }, player.trails);
        // The trail costs 12 diamonds: 25 − 12 = 13.
        Assert.Equal(Start - 12, player.diamonds);
        Assert.DoesNotContain("nothing active at Player0/player/fxtuowei01_Lower", session.log.ToString());
    }

    [Fact]
    public void AHeadIconUnlockedWithDiamondsIsUsed()
    {
        var session = new GameSession();
        // Item #1 is clicked once to open the unlock dialog and again after the purchase. The
        // check that headIcon is "1" depends on that second click.
        session.Play("wait 6", "click " + Hub + "Button_headIcon", "wait 2", "click " + Head + "bg/items/headItem#1", "wait 2",
            "click " + Head + "dialog/bg/Button_yes", "wait 2", "click " + Head + "bg/items/headItem#1", "wait 1");
        GameServer::PlayerRecord player = Player(session);
        Assert.Equal(new[] { 0, 1 }, player.headIcons);
        // Unlocking the icon costs 10 diamonds: 25 − 10 = 15.
        Assert.Equal(Start - 10, player.diamonds);
        Assert.Equal("1", player.headIcon);
    }

    [Fact]
    public void ATrailBeyondTheDiamondsIsRefused()
    {
        var session = new GameSession();
        string screen = session.Play("wait 8", "click " + Hub + "Button_roleChange", "wait 2", "click " + Role + "Button_ContentOpen_left",
            "click " + Role + "trails/trailItem#2", "wait 0.2", "screen");
        // With only the starting diamonds, the screen shows the refusal text and no buy button,
        // and the server's trail list keeps only the default 0.
        Assert.Contains("text \"Not enough diamonds\"", screen);
        Assert.DoesNotContain(Role + "Button_buy", screen);
        Assert.Equal(new[] { 0 }, Player(session).trails);
    }
}
