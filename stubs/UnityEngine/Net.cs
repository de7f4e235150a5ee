// Stand-in for Unity's WWW and WWWForm over real HTTP (HttpClient), with a host map that points the
// hosts written in the game at this machine; a blank PNG writer for screenshots; and the Social API of
// a device with no game service signed in. Plain C# written for this project, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// An HTTP GET, or a POST of a WWWForm, started at construction. The host map (setting GAME_HOST_MAP,
    /// "host=http://127.0.0.1:port,..."; or HostMap filled by the host) rewrites the scheme and authority
    /// of a mapped host, so that no run reaches a fixed outside address.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public static readonly Dictionary<string, string> HostMap = LoadHostMap();
        internal static int _pending;
        /// <summary>Requests sent and not yet answered.</summary>
        public static int Pending { get { return _pending; } }

        byte[] _bytes = new byte[0];
        string _error;
        volatile bool _done;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var target = MapUrl(url);
            HttpRequestMessage request;
            if (form == null) request = new HttpRequestMessage(HttpMethod.Get, target);
            else
            {
                request = new HttpRequestMessage(HttpMethod.Post, target) { Content = new FormUrlEncodedContent(form._fields) };
                foreach (var h in form.headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            System.Threading.Interlocked.Increment(ref _pending);
            _ = Send(request);
        }

        static Dictionary<string, string> LoadHostMap()
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim().TrimEnd('/');
            }
            return map;
        }

        /// <summary>The URL with a mapped host replaced by its target ("*" maps every host).</summary>
        public static string MapUrl(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            if (HostMap.TryGetValue(uri.Host, out var to) || HostMap.TryGetValue("*", out to))
                return to + uri.PathAndQuery;
            return url;
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { _error = e.InnerException?.Message ?? e.Message; }
            finally
            {
                _done = true;
                System.Threading.Interlocked.Decrement(ref _pending);
            }
        }

        public string url { get; }
        public bool isDone { get { return _done; } }
        public override bool keepWaiting { get { return !_done; } }
        public string error { get { return _done ? _error : null; } }
        public string text { get { return _done ? Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF') : ""; } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(4, 4) { name = url };
                t.LoadImage(_bytes);
                return t;
            }
        }
        public void Dispose() { }
    }

    /// <summary>Writes a blank RGB PNG of a size (zlib from the framework, CRC-32 here).</summary>
    internal static class Png
    {
        internal static byte[] Blank(int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var raw = new byte[(width * 3 + 1) * height];
            byte[] compressed;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
                compressed = ms.ToArray();
            }
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                var ihdr = new byte[13];
                BigEndian(ihdr, 0, width);
                BigEndian(ihdr, 4, height);
                ihdr[8] = 8;   // bit depth
                ihdr[9] = 2;   // colour type RGB
                Chunk(png, "IHDR", ihdr);
                Chunk(png, "IDAT", compressed);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }
        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            var crcInput = head.Skip(4).Concat(data).ToArray();
            var crc = new byte[4];
            BigEndian(crc, 0, (int)Crc(crcInput));
            s.Write(crc, 0, 4);
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    /// <summary>Unity's Social API: it hands each call to Social.Active, which a game-service plug-in may replace.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }
    /// <summary>
    /// This interface has fewer members than Unity's ISocialPlatform. Unity's also has loading and
    /// creating calls such as LoadScores, LoadAchievements and CreateLeaderboard, so code that uses
    /// them will not compile against this stub.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The platform of a device with no game service: sign-in fails, reports are refused.</summary>
    public class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        /// <summary>
        /// In this stub sign-in always reports failure and authenticated stays false. Unity's
        /// built-in local platform signs in a local user.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        public bool authenticated { get { return false; } }
        public string userName { get { return ""; } }
        public string id { get { return "0"; } }
        public bool underage { get { return false; } }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine.UI { internal static class Placeholder { } }
