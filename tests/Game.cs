// Test helper: one server stand-in for the run, and a fresh start of the game (scene built by the
// start, frame loop, typed commands) for each test, as a new launch of the app on a device.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static GameServer.Server _server;
    public static GameServer.Server Server
    {
        get
        {
            if (_server == null)
            {
                _server = new GameServer.Server();
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Start(0));
                Environment.SetEnvironmentVariable("GAME_LOG", "quiet");
                Debug.verbose = false;
            }
            return _server;
        }
    }

    /// <summary>Launches the game: the static state of a new process, a device folder (new unless given), the scene.</summary>
    public static string Launch(string device = null)
    {
        _ = Server;
        EngineLoop.Reset();
        Resources.ClearRegistered();
        foreach (var asm in new[] { typeof(ZGUIManager).Assembly, typeof(UILabel).Assembly, typeof(Boomlagoon.JSON.JSONObject).Assembly })
            foreach (var type in asm.GetTypes().Where(t => t.TypeInitializer != null && !t.ContainsGenericParameters))
                type.TypeInitializer.Invoke(null, null);
        Debug.Errors.Clear();
        Application.OpenedURLs.Clear();
        Application.QuitRequested = false;
        Time.timeScale = 1f;
        device = device ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = device;
        Scene.Build();
        Host.Settle();
        return device;
    }

    /// <summary>Runs commands and returns what they print.</summary>
    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Host.Run).Where(o => o.Length > 0));
    }

    public static string Screen { get { return Host.Screen(); } }

    public static string NewId() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 9); }

    /// <summary>From the title: registers an account through the join form; the game then logs in with it.</summary>
    public static void Register(string id, string pw)
    {
        Run("wait 1.5", "send Login Clk_TouchScreen", "send JoinButton OnClick",
            "type registerForm/ID " + id, "type registerForm/PW " + pw, "type registerForm/PWOK " + pw,
            "send Terms OnClick", "send Personal OnClick", "send Register OnClick", "wait 4");
    }

    /// <summary>From the title: logs in with ID and password.</summary>
    public static void Login(string id, string pw)
    {
        Run("wait 1.5", "send Login Clk_TouchScreen", "send IDLogin OnClick",
            "type loginForm/ID " + id, "type loginForm/PW " + pw, "send LoginButton OnClick", "wait 1");
    }

    /// <summary>A new account, logged in, in the town with the boot popups closed.</summary>
    public static string NewPlayer()
    {
        string id = NewId();
        Launch();
        Register(id, "secret1");
        CloseBootPopups();
        return id;
    }

    public static void CloseBootPopups()
    {
        for (int i = 0; i < 5 && Host.Find("Notify") != null; i++) Run("send Notify Clk_Close");
        if (Host.Find("countryUI") != null) Run("send countryUI Clk_Exit");
        for (int i = 0; i < 5 && Host.Find("Notify") != null; i++) Run("send Notify Clk_Close");
    }

    public static int LoginId { get { return int.Parse(EncryptedPlayerPrefs.GetString("LOGIN_ID")); } }
}
