// Stand-in for the game's servers, written for this project (not the publisher's or the game's server code).
// Starts GameServer.Server on 127.0.0.1 and runs until Ctrl+C.
//   dotnet run --project stubs/GameServer -- [--port 5080] [--config path/to/config.json]
// The port also comes from the setting GAME_SERVER_PORT, the config file from GAME_SERVER_CONFIG.
using System;
using System.Threading;

namespace GameServer;

public static class Program
{
    public static int Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string config = Environment.GetEnvironmentVariable("GAME_SERVER_CONFIG");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = args[++i];
            else if (args[i] == "--config") config = args[++i];
        }
        var server = new Server(string.IsNullOrEmpty(config) ? null : config);
        string url = server.Start(string.IsNullOrEmpty(port) ? 5080 : int.Parse(port));
        Console.WriteLine("Game server stand-in listening on " + url + " (Ctrl+C stops it)");

        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
        stop.Wait();
        server.Stop();
        return 0;
    }
}
