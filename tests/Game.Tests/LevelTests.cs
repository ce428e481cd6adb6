// Mission levels from the start through typed commands: a level played to its end point with the touch buttons,
// a time-out, and a level unlocked with diamonds. Maps 0 to 2 start the tutorial, so these play map 3.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class LevelTests
{
    const string Choose = "UIRoot/GameLevelChooseWindow/root/", Buttons = "UIRoot/TouchControllUIWindow/root/normal/buttons/";
    readonly GameServer::GameServerHost server;
    public LevelTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>Registers a player, then gives the server's record the first levels (three by default) passed with the given stars.</summary>
    GameServer::PlayerRecord NewPlayer(GameSession session, int stars, int passed = 3)
    {
        session.Play("wait 8", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode");
        GameServer::PlayerRecord player = server.rules.Players.Single(p => p.ID == session.PlayerId());
        for (int i = 0; i < passed; i++) player.levels["0:" + i] = new GameServer::PlayerRecord.LevelRecord { missionID = i, star = stars, timeCost = 3000 };
        return player;
    }

    static string[] Start = { "wait 6", "click UIRoot/ShowPlayModelWindow/root/Button_levelGameModel", "wait 2", "click " + Choose + "levels/group0/p3/level", "wait 0.5" };
    static string[] Play = { "click " + Choose + "Button_playGame", "wait 2" };

    static string[] Swings()
    {
        // The first rope goes up from the start and lifts the start state; holding "shorten" keeps each later rope's
        // length, so each shot at the wall above swings the player forward until the release.
        var c = new System.Collections.Generic.List<string> { "down " + Buttons + "Button_shoot", "wait 0.4", "up " + Buttons + "Button_shoot", "wait 0.05", "down " + Buttons + "Button_shorten" };
        for (int i = 0; i < 3; i++) c.AddRange(new[] { "down " + Buttons + "Button_shoot", "wait 1.5", "up " + Buttons + "Button_shoot", "wait 0.05" });
        c.AddRange(new[] { "down " + Buttons + "Button_shoot", "wait 5" });
        return c.ToArray();
    }

    [Fact]
    public void PlaysALevelToItsEndPointAndPassesItWithStars()
    {
        var session = new GameSession();
        GameServer::PlayerRecord player = NewPlayer(session, 3);
        string screen = session.Play(Start.Concat(Play).Concat(Swings()).Concat(new[] { "screen", "click UIRoot/LevelPassWindow/root/buttons/Button_exit", "wait 3", "screen" }).ToArray());
        int time = player.levels["0:3"].timeCost;
        Assert.Contains("LevelPassWindow/root/info/time text \"00:" + (time / 100).ToString("00") + "." + (time % 100).ToString("00") + "\"", screen);
        Assert.Contains("LevelPassWindow/root/buttons/Button_NextLevel button", screen);
        Assert.Contains("[EvaluateDialogWindow]", screen);
        Assert.Contains(Choose + "stars text \"12/33\"", screen);
        Assert.Equal(3, player.levels["0:3"].star);
    }

    [Fact]
    public void TheLaserOnMap6KillsAPlayerWhoShootsLate()
    {
        var session = new GameSession();
        NewPlayer(session, 3, 6);
        string[] level = { "click " + Choose + "levels/group/p1/level", "wait 0.5" };
        // Passed once, then half a second late with the laser reused from the pool: the beam meets the player on the
        // first rope, and the player dies before the beam's box cuts the rope.
        string screen = session.Play(Start.Take(3).Concat(level).Concat(Play).Concat(Swings()).Concat(new[] { "screen", "click UIRoot/LevelPassWindow/root/buttons/Button_exit", "wait 3" })
            .Concat(level).Concat(Play).Concat(new[] { "wait 0.5" }).Concat(Swings().Take(6)).Concat(new[] { "wait 0.4", "screen", "wait 3", "screen" }).ToArray());
        string[] screens = screen.Split("[ShowPlayModelWindow]");
        Assert.Contains("LevelPassWindow/root/buttons/Button_exit button", screens[1]);
        Assert.Contains("SFX \"dead\"", screens[2]);
        Assert.DoesNotContain("SFX \"lineBreak\"", screens[2]);
        Assert.Contains("[DeathAndResurgenceWindow]", screens[3]);
    }

    [Fact]
    public void TimesOutWhenTheTimerRunsOutWithNoReviveAlsoOnAReplay()
    {
        var session = new GameSession();
        GameServer::PlayerRecord player = NewPlayer(session, 3);
        string death = "UIRoot/DeathAndResurgenceWindow/root/";
        string screen = session.Play(Start.Concat(Play).Concat(new[] { "wait 28", "screen", "wait 2", "screen", "click " + death + "Button_replay", "wait 2",
            "wait 28", "screen", "wait 2", "screen", "click " + death + "Button_exit", "wait 3", "screen" }).ToArray());
        string[] screens = screen.Split("[audio] Music");
        int end = screen.IndexOf("[DeathAndResurgenceWindow]");
        Assert.True(end > 0);
        Assert.Contains("levelTimer/time text \"00:0", screen.Substring(0, end));
        Assert.DoesNotContain("levelTimer/time", screens[1]);
        foreach (int i in new[] { 1, 3 })
        {
            Assert.Contains(death + "content text \"Time is up\"", screens[i]);
            Assert.Contains(death + "Button_replay button", screens[i]);
            Assert.DoesNotContain(death + "Button_resurgence button", screens[i]);
        }
        Assert.Contains(Choose + "Button_playGame", screens[4]);
        Assert.False(player.levels.ContainsKey("0:3"));
    }

    [Fact]
    public void UnlocksALevelWithDiamondsOnlyWithEnoughOfThem()
    {
        var session = new GameSession();
        GameServer::PlayerRecord player = NewPlayer(session, 1);
        string[] unlock = Start.Concat(new[] { "screen", "click " + Choose + "Dialog/Button_yes", "wait 1", "click " + Choose + "levels/group0/p3/level", "wait 0.5", "screen" }).ToArray();
        player.diamonds = 5;
        string screen = session.Play(unlock);
        Assert.Contains(Choose + "Dialog/cost text \"X6\"", screen);
        Assert.Contains("content text \"Not enough diamonds\"", screen);
        Assert.DoesNotContain("\"MC\":23", session.log.ToString());
        Assert.Equal(5, player.diamonds);

        player.diamonds = 8;
        screen = session.Play(unlock);
        Assert.Contains("\"MC\":23,\"missionID\":3,\"costDiamond\":6", session.log.ToString());
        Assert.Equal(2, player.diamonds);
        Assert.Equal(1, screen.Split(Choose + "Dialog/cost").Length - 1);
    }
}
