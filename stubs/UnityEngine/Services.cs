// Stand-in for Unity's static services: Application, Screen, Input (keys fed by the host), PlayerPrefs
// (kept in a JSON file), Debug (to stderr), Resources (text files of src/Resources as TextAssets and
// prefabs that the host registers), and the Android bridge and Social platform of a device, which only
// record what they are asked. Plain C# written for this project, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Application.platform is read-only; here it can be set, it starts as Android, and
    /// isEditor follows from it.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
    }

    /// <summary>Host settings: where the game's files live. Read from the environment, else defaults under ./run.</summary>
    public static class Application
    {
        static string _persistent;
        public static string persistentDataPath
        {
            get
            {
                if (_persistent == null)
                {
                    _persistent = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "run", "data");
                    Directory.CreateDirectory(_persistent);
                }
                return _persistent;
            }
            // Unity's persistentDataPath is read-only; this setter also creates the folder and
            // drops the cached PlayerPrefs, so they are read again from the new folder.
            set { _persistent = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string bundleIdentifier { get; set; } = "com.example.game";

        /// <summary>URLs the game asked the device to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>True once the game asked to quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>
        /// Nothing is opened or closed. OpenURL only records and logs the URL, and Quit only sets
        /// QuitRequested, where Unity hands the URL to the system and closes the player.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("[device] open URL " + url); }
        public static void Quit() { QuitRequested = true; Debug.Log("[device] quit"); }
        /// <summary>Writes a blank PNG of the screen's size, as there is no renderer.</summary>
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        /// <summary>
        /// superSize is ignored here, while Unity multiplies the screenshot's resolution by it.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Png.Blank(Screen.width, Screen.height));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set here and start at 720 by 1280, whereas Unity's Screen.width and
        /// Screen.height report the real screen and cannot be set.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Keys come from the host: Press(key) makes GetKeyDown true during the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> _queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static int _frame = -1;
        public static void Press(KeyCode key) { _queued.Add(key); }
        static void Sync()
        {
            if (_frame == Time.frameCount) return;
            _frame = Time.frameCount;
            _down.Clear();
            _down.UnionWith(_queued);
            _queued.Clear();
        }
        public static bool GetKeyDown(KeyCode key) { Sync(); return _down.Contains(key); }
    }

    /// <summary>Preferences kept in persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _data;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (_data == null)
                {
                    _data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _data;
            }
        }
        internal static void Reload() { _data = null; }
        static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public static class Debug
    {
        /// <summary>Whether Log lines are written (errors always are). From the setting GAME_LOG=quiet.</summary>
        public static bool verbose = Environment.GetEnvironmentVariable("GAME_LOG") != "quiet";
        static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + message);
        }
        public static void Log(object message) { if (verbose) Write("log", message); }
        public static void LogWarning(object message) { if (verbose) Write("warning", message); }
        public static void LogError(object message) { Write("error", message); }
        public static void LogException(Exception e) { Write("exception", e); }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            _text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }
        public string text { get { return _text; } }
        public override string ToString() { return _text; }
    }

    /// <summary>
    /// Loads what the game keeps under Resources: objects the host registered by path (prefabs built in
    /// code, placeholders), then files under the Resources folder (text as TextAsset; sounds and sprites
    /// as blank assets of the right name).
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static string _root;

        /// <summary>While true, new GameObjects are assets (prefabs): they get no messages and are not in the scene.</summary>
        public static bool BuildingAssets { get; set; }

        /// <summary>The Resources folder: the setting GAME_RESOURCES, else src/Resources found upward from here.</summary>
        public static string Root
        {
            get
            {
                if (_root == null)
                {
                    _root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); _root == null && dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) _root = Path.Combine(dir.FullName, "src", "Resources");
                }
                return _root;
            }
        }

        /// <summary>Registers an asset (a prefab's root GameObject, a sprite...) under a Resources path such as "Prefab/Coin".</summary>
        public static void Register(string path, Object asset) { _registered[path] = asset; }
        public static void ClearRegistered() { _registered.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (_registered.TryGetValue(path, out var asset)) return As(asset, type);
            return FromFile(path, type);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/') + "/";
            var found = _registered.Where(p => p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || p.Key.Equals(path, StringComparison.OrdinalIgnoreCase))
                .Select(p => As(p.Value, type)).Where(o => o != null).ToList();
            if (Root != null && Directory.Exists(Path.Combine(Root, path)))
                foreach (var file in Directory.GetFiles(Path.Combine(Root, path)).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var o = FromFile(Path.Combine(path, Path.GetFileNameWithoutExtension(file)), type);
                    if (o != null) found.Add(o);
                }
            return found.ToArray();
        }

        static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object FromFile(string path, Type type)
        {
            if (Root == null) return null;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            Object result;
            if (type == typeof(AudioClip)) result = new AudioClip(name);
            else if (type == typeof(Sprite)) result = new Sprite(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) result = new Texture2D(4, 4) { name = name };
            else if (type == typeof(RuntimeAnimatorController)) result = new RuntimeAnimatorController(name);
            else result = new TextAsset(name, File.ReadAllBytes(file));
            return type.IsInstanceOfType(result) ? result : null;
        }

        /// <summary>
        /// Unloads nothing and only returns a new operation, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address here, where Unity reports the device's own address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
    }
    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    /// <summary>The device's Java side. Nothing runs: each call is recorded in Calls (and logged), and answers the type's default.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        protected readonly string _className;
        public AndroidJavaObject(string className, params object[] args) { _className = className; Calls.Add("new " + className); }
        static string Args(object[] args) { return string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j._className : Convert.ToString(a))); }
        public void Call(string methodName, params object[] args)
        {
            string call = _className + "." + methodName + "(" + Args(args) + ")";
            Calls.Add(call);
            Debug.Log("[device] android " + call);
        }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Answer<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Answer<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        T Answer<T>(string name)
        {
            // Answers are made up from names rather than coming from Java. An object or string
            // answer joins the class and member names, so GetStatic<string>("x") on class "c"
            // gives "c.x", and any other type gets its default.
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_className + "." + name);
            if (typeof(T) == typeof(string)) return (T)(object)(_className + "." + name);
            return default(T);
        }
        /// <summary>
        /// Releases nothing, whereas Unity's Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Takes only one type, while Unity's RequireComponent also has constructors for two and
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
