// Runs the game as the README's start does (the host program with typed commands on standard input and its own
// data folder) against the server stand-in, which the collection starts in-process on the ServerURLConfig ports.
extern alias GameServer;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public sealed class ServerFixture : IDisposable
{
    public GameServer::GameServerHost server;

    public ServerFixture()
    {
        // The ports are the ones the game's ServerURLConfig names; wait while another run holds them.
        for (int tries = 0; ; tries++)
        {
            server = new GameServer::GameServerHost(23333, 23334, 23380);
            try { server.Start(); return; }
            catch (Exception) when (tries < 300) { try { server.Stop(); } catch (Exception) { } System.Threading.Thread.Sleep(1000); }
        }
    }

    /// <summary>A new server on the same ports, as when a stopped server is started again.</summary>
    public void Restart()
    {
        server = new GameServer::GameServerHost(23333, 23334, 23380);
        server.Start();
    }

    public void Dispose() { server.Stop(); }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

public sealed class GameSession
{
    public readonly string data = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
    /// <summary>The game's log (standard error) of the last run.</summary>
    public readonly System.Text.StringBuilder log = new System.Text.StringBuilder();
    /// <summary>The folder holding Resources/ and StreamingAssets/ (--root); null for the repo's.</summary>
    public string root;
    /// <summary>Called with each line the game prints while it runs, so that a test can act at that point.</summary>
    public Action<string> onLine = line => { };

    /// <summary>The id the game saved for its logged-in player.</summary>
    public string PlayerId()
    {
        string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
        return System.Text.Json.JsonDocument.Parse(prefs).RootElement.GetProperty("ID").GetString();
    }

    /// <summary>Starts the game, types the commands, then quit; returns what it printed on standard output.</summary>
    public string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --no-server --data \"" + data + "\"" + (root == null ? "" : " --root \"" + root + "\""))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        using (Process game = Process.Start(start))
        {
            log.Clear();
            game.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            game.BeginErrorReadLine();
            foreach (string c in commands) game.StandardInput.WriteLine(c);
            game.StandardInput.WriteLine("quit");
            var output = new System.Text.StringBuilder();
            for (string line; (line = game.StandardOutput.ReadLine()) != null; onLine(line)) output.AppendLine(line);
            Assert.True(game.WaitForExit(120000), "the game did not quit");
            game.WaitForExit();
            return output.ToString();
        }
    }
}
