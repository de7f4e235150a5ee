// The start: builds in code the scene that Unity would load and the prefabs that Resources would
// hold, with the public fields wired as the inspector would (Wire fills what is not set here).
// Objects are built inactive and switched on at the end, so that every Awake sees its fields set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    /// <summary>The settings of src/Resources/ServerSettings.txt, with GAME_SERVER_URL over "server".</summary>
    public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

    public static Camera MainCamera, UICamera;
    public static GameObject UIRoot;
    static readonly List<GameObject> _roots = new List<GameObject>();

    public static string Server
    {
        get { return (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? Settings["server"]).TrimEnd('/'); }
    }

    public static void Build()
    {
        ReadSettings();
        Wire.Shared.Clear();
        _roots.Clear();

        Resources.BuildingAssets = true;
        try
        {
            BuildPrefabs();
            PrefabsMenus();
            PrefabsAccount();
            PrefabsRun();
            PrefabsTown();
            PrefabsServices();
        }
        finally { Resources.BuildingAssets = false; }

        BuildManagers();
        BuildCameras();
        BuildGamePlay();
        BuildUI();
        BuildLogin();
        BuildMenus();
        BuildAccount();
        BuildRun();
        BuildTown();
        BuildServices();

        foreach (var root in _roots) root.SetActive(true);
    }

    // Each area of the game adds its prefabs and scene objects in its own file.
    static partial void PrefabsMenus();
    static partial void PrefabsAccount();
    static partial void PrefabsRun();
    static partial void PrefabsTown();
    static partial void PrefabsServices();
    static partial void BuildMenus();
    static partial void BuildAccount();
    static partial void BuildRun();
    static partial void BuildTown();
    static partial void BuildServices();

    static void ReadSettings()
    {
        Settings.Clear();
        foreach (var line in File.ReadAllLines(Path.Combine(Resources.Root, "ServerSettings.txt")))
        {
            var kv = line.Split(new[] { '=' }, 2);
            if (kv.Length == 2 && !line.TrimStart().StartsWith("#")) Settings[kv[0].Trim()] = kv[1].Trim();
        }
        foreach (var host in Settings["hosts"].Split(',')) WWW.HostMap[host.Trim()] = Server;
    }

    /// <summary>A scene root, inactive until the scene is complete.</summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        _roots.Add(go);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return Wire.Add<T>(go); }

    /// <summary>A scene object that fields of its type point at.</summary>
    static T Shared<T>(T c) where T : Component { Wire.Shared[typeof(T)] = c; return c; }
    static GameObject Child(Component parent, string name, bool active = true) { return Wire.Child(parent.transform, name, active); }
    static GameObject Child(GameObject parent, string name, bool active = true) { return Wire.Child(parent.transform, name, active); }

    static void BuildCameras()
    {
        var main = Root("Main Camera");
        main.tag = "MainCamera";
        MainCamera = main.AddComponent<Camera>();
        MainCamera.orthographicSize = 1f;
        main.transform.position = new Vector3(0f, 0.3f, -10f);
        var follow = main.AddComponent<FollowCamera>();
        // FollowCamera adds a quarter of offset each fixed step: it settles at the knight plus offset / (5 * 0.02), 0.3 above him
        follow.offset = new Vector3(0f, 0.03f, 0f);

        // The NGUI camera looks at the UI, far from the play field.
        var ui = Root("UI Root");
        ui.transform.position = new Vector3(1000f, 0f, 0f);
        UIRoot = ui;
        UICamera = Child(ui, "UI Camera").AddComponent<Camera>();
        UICamera.orthographicSize = 1f;
        Wire.Shared[typeof(Camera)] = UICamera;
    }

    static void BuildManagers()
    {
        var managers = Root("Managers");
        Add<ZGDataContainer>(Child(managers, "DataContainer"));

        var www = Add<ZGWWW>(Child(managers, "WWW"));
        www._gameServerURL = Server + Settings["game"];
        www._urlList = Enum.GetValues(typeof(URL_to_quadarex.URLTYPE)).Cast<URL_to_quadarex.URLTYPE>()
            .Select(t => new URL_to_quadarex { TYPE = t, URL = Server + Settings[t.ToString()] }).ToArray();

        var func = Add<FuncManager>(Child(managers, "FuncManager"));
        func.googleAnalytics4Prefab = Prefab("GAv4");
        func.androidTrackingCode = "UA-00000000-1";
        func.IOSTrackingCode = "UA-00000000-2";
        Add<GPGService>(Child(managers, "GPGService"));
        Add<ZGAppsflyer>(Child(managers, "Appsflyer"));
        Add<ZGShare>(Child(managers, "Share")).gameObject.AddComponent<GUITexture>().enabled = false;
        Add<ZG_LocalPush>(Child(managers, "LocalPush"));
        Add<ZGAndroidCountryCode>(Child(managers, "CountryCode"));

        var iab = Add<ZG1758IAB>(Child(managers, "IAB"));
        iab._initialize1758_URL = Settings["purchase_init"];
        iab._confirm1758_URL = Settings["purchase_confirm"];
        iab._googleIAB._1758IAB = iab;
    }

    /// <summary>A registered prefab's transform.</summary>
    public static Transform Prefab(string name)
    {
        return Resources.Load<Transform>("Prefab/" + name);
    }
}
