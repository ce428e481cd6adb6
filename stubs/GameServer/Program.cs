/*
 * The game server stand-in's console entry: dotnet run --project stubs/GameServer [-- ipv4Port ipv6Port httpPort fileRoot keptFile].
 * It serves until Ctrl+C.
 */
using System;
using System.Threading;

class Program
{
    static void Main(string[] args)
    {
        GameServerHost host = new GameServerHost(args.Length > 0 ? int.Parse(args[0]) : 23333, args.Length > 1 ? int.Parse(args[1]) : 23334,
            args.Length > 2 ? int.Parse(args[2]) : 23380, args.Length > 3 ? args[3] : null, args.Length > 4 ? args[4] : null);
        host.Start();
        Console.WriteLine("Game server stand-in on 127.0.0.1 and ::1");
        ManualResetEvent done = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
        done.WaitOne();
        host.Stop();
    }
}
