// Starts the server stand-in and the game as a device would, with the typed commands of GameHost on standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rope-runner");
        bool server = true;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            if (args[i] == "--no-server") server = false;
            if (args[i] == "--root" && i + 1 < args.Length) UnityEngine.EngineHost.SetProjectRoot(args[++i]);
        }
        // The server stand-in runs beside the game, on loopback, on the ports the ServerURLConfig rows name; it keeps its players in the data folder.
        GameServerHost host = server ? new GameServerHost(23333, 23334, 23380, null, Path.Combine(data, "server-players.json")) : null;
        host?.Start();
        GameHost.Boot(data);
        GameHost.RunCommands(Console.In, Console.Out);
        host?.Stop();
        return 0;
    }
}
