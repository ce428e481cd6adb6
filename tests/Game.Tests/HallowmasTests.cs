// The Hallowmas event from the start through the host's typed commands: candles, level data, like reward, stamina.
extern alias GameServer;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[Collection("game")]
public class HallowmasTests
{
    const string Window = "UIRoot/HallowmasWindow/root/";
    /// <summary>
    /// Reaches the Hallowmas window from a fresh boot: the normal mode, then the level-game model,
    /// then the Hallowmas entry on the level chooser.
    /// </summary>
    static readonly string[] Open = { "wait 8", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "wait 1",
        "click UIRoot/ShowPlayModelWindow/root/Button_levelGameModel", "wait 2", "click UIRoot/GameLevelChooseWindow/root/Button_hallowmasLevel", "wait 2" };
    readonly GameServer::GameServerHost server;
    public HallowmasTests(ServerFixture fixture) { server = fixture.server; }

    GameServer::PlayerRecord Player(GameSession session)
    {
        // Single throws if no server record, or more than one, has the session's player ID.
        return server.rules.Players.Single(p => p.ID == session.PlayerId());
    }

    /// <summary>
    /// Counts non-overlapping literal matches. Escape stops slashes, quotes and brackets in UI
    /// paths from being read as regex syntax.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    /// <summary>
    /// Prepends Open so each test starts on the Hallowmas window.
    /// </summary>
    static string[] Then(params string[] commands) { return Open.Concat(commands).ToArray(); }

    [Fact]
    public void PassingTheFirstLevelSendsTheResultAndLightsTheNextCandle()
    {
        // Hallowmas level 0 has the layout of forest level 3, played as the level tests play it.
        const string B = "UIRoot/TouchControllUIWindow/root/normal/buttons/";
        // The dialog over the window is closed first, and the first candle starts level 0. Then
        // one short shot, "shorten" held down, three 1.5-second swings and a last shot carry the
        // player to the end point.
        var play = new System.Collections.Generic.List<string> { "click UIRoot/HallowmasWindow/dialog/lightBG/Button_close", "wait 1",
            "click " + Window + "candles/candle", "wait 2", "down " + B + "Button_shoot", "wait 0.4", "up " + B + "Button_shoot", "wait 0.05", "down " + B + "Button_shorten" };
        for (int i = 0; i < 3; i++) play.AddRange(new[] { "down " + B + "Button_shoot", "wait 1.5", "up " + B + "Button_shoot", "wait 0.05" });
        play.AddRange(new[] { "down " + B + "Button_shoot", "wait 5", "screen", "click UIRoot/HallowmasLevelPassWindow/root/buttons/Button_exit", "wait 5", "screen" });
        var session = new GameSession();
        string screen = session.Play(Then(play.ToArray()));
        Assert.Contains("UIRoot/HallowmasLevelPassWindow/root/buttons/Button_exit button", screen);
        // After the pass, the passed level shows one fire effect and eight candles stay disabled.
        Assert.Equal(1, Count(screen, Window + "candles/candle/fire effect"));
        Assert.Equal(8, Count(screen, "candle button (disabled)"));
        // The server keeps Hallowmas level 0 under "1:0", and three stars must be recorded there.
        Assert.Equal(3, Player(session).levels["1:0"].star);
    }

    [Fact]
    public void CandlesFollowTheServersLevelDataAndAllPassedShowsTheAllClearEffect()
    {
        var session = new GameSession();
        // The first Play only registers the player. The ten passed records are then written into
        // the server's record before the second Play, so the window builds its candles from them.
        session.Play("wait 8");
        GameServer::PlayerRecord player = Player(session);
        for (int i = 0; i < 10; i++) player.levels["1:" + i] = new GameServer::PlayerRecord.LevelRecord { missionID = i, star = 3, timeCost = 2000 };
        string screen = session.Play(Then("screen"));
        // Ten passed levels give ten fires and no disabled candle.
        Assert.Equal(10, Count(screen, Window + "candles/candle/fire effect"));
        Assert.Equal(0, Count(screen, "candle button (disabled)"));
        Assert.Contains(Window + "allPass effect", screen);
    }

    [Fact]
    public void LikeOpensThePageAndGivesTheHeadIconOnce()
    {
        var session = new GameSession();
        string screen = session.Play(Then("click " + Window + "Button_FaceBook", "wait 1", "screen", "click UIRoot/UnlockItemTipWindow/root", "wait 1",
            "click " + Window + "Button_FaceBook", "wait 1", "screen"));
        // The page opens on both clicks of the like button. The unlock tip appears only once, and
        // the saved head-icon record holds 0,4.
        Assert.Equal(2, Count(session.log.ToString(), "OpenURL https://www.facebook.com/"));
        Assert.Equal(1, Count(screen, "explain text \"New avatar unlocked!\""));
        Assert.Contains("\"UnlockRecord_HeadIcon\":\"0,4\"", File.ReadAllText(Path.Combine(session.data, "PlayerPrefs.json")));
    }

    [Fact]
    public void ACandleWithoutStaminaDoesNotStartItsLevel()
    {
        var session = new GameSession();
        session.Play("wait 8");
        string prefs = Path.Combine(session.data, "PlayerPrefs.json");
        // Stamina is set to zero in the saved prefs between the boot and the second Play, which
        // must load the edited file.
        File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "\"Stamina\":\\d+", "\"Stamina\":0"));
        string screen = session.Play(Then("click UIRoot/HallowmasWindow/dialog/lightBG/Button_close", "wait 1", "click " + Window + "candles/candle", "wait 1", "screen"));
        Assert.Contains("text \"Not enough stamina\"", screen);
        // The candle button is still on screen, so the level did not start.
        Assert.Contains(Window + "candles/candle button", screen);
    }
}
