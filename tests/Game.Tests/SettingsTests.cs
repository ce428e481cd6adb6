// Settings from the start: the music switch, logout and login again.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class SettingsTests
{
    readonly GameServer::GameServerHost server;
    public SettingsTests(ServerFixture fixture) { server = fixture.server; }

    /// <summary>
    /// Builds the command list: start, pick the normal control mode, open the options and click the
    /// named settings button, then run the extra commands.
    /// </summary>
    static string[] InSettings(string button, params string[] then)
    {
        return new[] { "wait 8", "click UIRoot/ControlModelChooseWindow/root/Button_NormalMode", "click UIRoot/ShowPlayModelWindow/root/Button_option",
            "wait 2", "click UIRoot/SettingWindow/root/lightBG/mask/" + button }.Concat(then).ToArray();
    }

    [Fact]
    public void MusicSwitchedOffStaysOffAfterARestart()
    {
        var session = new GameSession();
        // The half-second wait lets the switch take effect before the session ends.
        session.Play(InSettings("Button_music", "wait 0.5"));
        // On a new start, the main menu music (a name with one digit) must report volume 0.
        Assert.Matches(@"\[audio\] Music ""mainMenu\d"" volume 0\r?\n", session.Play("wait 8", "screen"));
    }

    [Fact]
    public void LogoutOpensTheLoginWindowThenLogsInAgainAsTheSamePlayer()
    {
        int players = server.rules.Players.Count();
        // After logout, the guest login button Button_YK logs in again.
        string screen = new GameSession().Play(InSettings("Button_logout", "wait 2", "screen", "click UIRoot/LoginWindow/root/Button_YK", "wait 2", "screen"));
        int login = screen.IndexOf("UIRoot/LoginWindow/root/Button_YK button");
        // The login window must appear first, and the hub's option button only after it.
        Assert.True(login > 0 && screen.IndexOf("UIRoot/ShowPlayModelWindow/root/Button_option button") > login);
        // Only one record is added for the whole test, so logging in again reuses the same player.
        Assert.Equal(players + 1, server.rules.Players.Count());
    }
}
