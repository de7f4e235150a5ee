// Test helper: one server stand-in for the run, and a fresh start of the game (scene built by the
// start, frame loop, typed commands) for each test, as a new launch of the app on a device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
            foreach (var type in asm.GetTypes().Where(t => !t.ContainsGenericParameters && !t.IsInterface))
                ResetStatics(type);
        Application.OpenedURLs.Clear();
        Application.QuitRequested = false;
        Time.timeScale = 1f;
        device = device ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = device;
        UnityEngine.Random.InitState(20261213);
        Scene.Build();
        Host.Settle();
        return device;
    }

    static readonly Dictionary<MemberInfo, Action<object>> _emitted = new Dictionary<MemberInfo, Action<object>>();

    /// <summary>
    /// A type's static fields as a new process has them: defaults, then its static constructor run again
    /// (TypeInitializer.Invoke does not run it twice). A readonly field keeps its object, which compiled
    /// code may hold as a constant, with the new contents.
    /// </summary>
    static void ResetStatics(Type type)
    {
        var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral).ToList();
        var kept = fields.Where(f => f.IsInitOnly).Select(f => (f, old: f.GetValue(null))).ToList();
        foreach (var f in fields.Where(f => !f.IsInitOnly)) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        if (type.TypeInitializer == null) return;
        Emitted(type.TypeInitializer, type, il => il.Emit(OpCodes.Call, type.TypeInitializer))(null);
        foreach (var (f, old) in kept.Where(k => k.old != null && !k.f.FieldType.IsValueType))
        {
            var fresh = f.GetValue(null);
            if (old is Array array) Array.Copy((Array)fresh, array, Math.Min(array.Length, ((Array)fresh).Length));
            else if (old is IList list) { list.Clear(); foreach (var x in (IList)fresh) list.Add(x); }
            else if (old is IDictionary dict) { dict.Clear(); foreach (DictionaryEntry e in (IDictionary)fresh) dict.Add(e.Key, e.Value); }
            else if (old.GetType().GetMethod("Clear", Type.EmptyTypes) is MethodInfo clear && old.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1) is MethodInfo add)
            {
                clear.Invoke(old, null);
                foreach (var x in (IEnumerable)fresh) add.Invoke(old, new[] { x });
            }
            Emitted(f, type, il => { il.Emit(OpCodes.Ldarg_0); il.Emit(OpCodes.Unbox_Any, f.FieldType); il.Emit(OpCodes.Stsfld, f); })(old);
        }
    }

    static Action<object> Emitted(MemberInfo key, Type owner, Action<ILGenerator> body)
    {
        if (!_emitted.TryGetValue(key, out var action))
        {
            var method = new DynamicMethod("Reset", null, new[] { typeof(object) }, owner, true);
            var il = method.GetILGenerator();
            body(il);
            il.Emit(OpCodes.Ret);
            _emitted[key] = action = (Action<object>)method.CreateDelegate(typeof(Action<object>));
        }
        return action;
    }

    /// <summary>Runs commands and returns what they print.</summary>
    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Host.Run).Where(o => o.Length > 0));
    }

    public static string Screen { get { return Host.Screen(); } }

    /// <summary>
    /// Stops the fire that falls at random every 10 s once the knight left z 0 (ZGMissileManager), for
    /// tests whose walk through the town or the run it would cut short.
    /// </summary>
    public static void NoFallingFire()
    {
        ZGGamePlay.INSTANCE._missileManager.StopCoroutine("FireMakeCoroutine");
    }

    public static string NewId() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 9); }

    /// <summary>From the title: registers an account through the join form; the game then logs in with it.</summary>
    public static void Register(string id, string pw)
    {
        Run("wait 1.5", "send touchToScreen OnClick", "send JoinButton OnClick",
            "type registerForm/ID " + id, "type registerForm/PW " + pw, "type registerForm/PWOK " + pw,
            "send Terms OnClick", "send Personal OnClick", "send Register OnClick", "wait 4");
    }

    /// <summary>From the title: logs in with ID and password.</summary>
    public static void Login(string id, string pw)
    {
        Run("wait 1.5", "send touchToScreen OnClick", "send IDLogin OnClick",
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
        for (int i = 0; i < 5 && Host.Find("Notify") != null; i++) Run("send Notify/Close OnClick");
        if (Host.Find("countryUI") != null) Run("send countryUI/OKButton OnClick");
        for (int i = 0; i < 5 && Host.Find("Notify") != null; i++) Run("send Notify/Close OnClick");
    }

    public static int LoginId { get { return int.Parse(EncryptedPlayerPrefs.GetString("LOGIN_ID")); } }
}
