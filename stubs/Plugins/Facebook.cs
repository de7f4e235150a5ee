// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): a sign-in service that logs in a
// local user from a setting and answers the Graph calls the game makes from that user and a friends
// list. Written for this project, not the plug-in's code.
//
// - Login succeeds only when the setting FB_USER_ID is set (name from FB_USER_NAME, else "User <id>");
//   otherwise the login result is Cancelled, as when a player closes the dialog.
// - FB.Friends (friends of the user) is filled at login from the setting FB_FRIENDS ("id:name,id:name");
//   FB.LikedPageIds (pages the user likes) is for the host and tests to fill. Graph answers:
//   "me?fields=..." (id, name, picture, likes) and "me/friends?fields=..." (data: id, name, picture);
//   pictures are http://graph.facebook.example/<id>/picture.
// - AppRequest and FeedShare are recorded in FB.Requests and FB.Shares and answer success.
// - Every callback is invoked synchronously, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.Unity
{
    /// <summary>
    /// A logged-in state lives in AccessToken.CurrentAccessToken, which IsLoggedIn and Graph read,
    /// so API answers only an error until Init and then a successful LogInWithReadPermissions have
    /// run. Every answer is a Result whose RawResult is JSON that ToJson serializes from nested
    /// dictionaries. Graph keeps only the query's fields parameter, and Node turns it into one user
    /// node, adding the id last whatever was asked.
    /// </summary>
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Only GET exists here, while the SDK's HttpMethod also has POST and DELETE.
    /// </summary>
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        internal AccessToken(string tokenString, string userId, DateTime expirationTime)
        {
            TokenString = tokenString; UserId = userId; ExpirationTime = expirationTime;
        }
    }

    /// <summary>One answer of the service: the raw JSON text, its parse, an error, or a cancel.</summary>
    internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public override string ToString() { return "Result: " + (Error ?? (Cancelled ? "cancelled" : RawResult)); }

        internal static Result Of(object json) { return new Result { RawResult = FB.ToJson(json) }; }
        internal static Result Failed(string error) { return new Result { Error = error, RawResult = FB.ToJson(new Dictionary<string, object> { ["error"] = error }) }; }
    }

    public static class FB
    {
        public sealed class Friend
        {
            public string Id { get; }
            public string Name { get; }
            public Friend(string id, string name) { Id = id; Name = name; }
        }
        public sealed class AppRequestCall
        {
            public string RequestId;
            public List<string> To;
            public List<object> Filters;
        }
        public sealed class FeedShareCall
        {
            public string LinkCaption, PostId;
            public Uri Link;
        }

        /// <summary>The logged-in user's friends, as the Graph API lists them.</summary>
        public static readonly List<Friend> Friends = new List<Friend>();
        /// <summary>Ids of the pages the logged-in user likes.</summary>
        public static readonly List<string> LikedPageIds = new List<string>();
        public static readonly List<AppRequestCall> Requests = new List<AppRequestCall>();
        public static readonly List<FeedShareCall> Shares = new List<FeedShareCall>();
        public static int ActivateAppCount { get; private set; }

        static string _userName;
        static int _nextId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { ActivateAppCount++; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            Result result;
            if (!IsInitialized) result = Result.Failed("FB.Init() has not been called");
            else if (string.IsNullOrEmpty(userId)) result = new Result { Cancelled = true, RawResult = ToJson(new Dictionary<string, object> { ["cancelled"] = true }) };
            else
            {
                string name = Environment.GetEnvironmentVariable("FB_USER_NAME");
                _userName = string.IsNullOrEmpty(name) ? "User " + userId : name;
                Friends.Clear();
                foreach (var friend in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    var idName = friend.Split(':', 2);
                    Friends.Add(new Friend(idName[0], idName.Length > 1 ? idName[1] : "User " + idName[0]));
                }
                var perms = (permissions ?? Enumerable.Empty<string>()).ToList();
                var token = new AccessToken(Guid.NewGuid().ToString("N"), userId, DateTime.UtcNow.AddDays(60));
                AccessToken.CurrentAccessToken = token;
                result = Result.Of(new Dictionary<string, object>
                {
                    ["user_id"] = userId, ["access_token"] = token.TokenString, ["permissions"] = string.Join(",", perms),
                    ["expiration_timestamp"] = new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds(),
                });
            }
            callback?.Invoke(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; _userName = null; }

        /// <summary>
        /// formData is ignored here, unlike the SDK, which sends it with the request.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query, method));
        }

        static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn) return Result.Failed("An active access token must be used to query information about the current user.");
            if (method != HttpMethod.GET) return Result.Failed("Unsupported method " + method);
            string path = query ?? "", fieldList = "";
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                foreach (var pair in path.Substring(q + 1).Split('&'))
                    if (pair.StartsWith("fields=")) fieldList = Uri.UnescapeDataString(pair.Substring(7));
                path = path.Substring(0, q);
            }
            var fields = fieldList.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string me = AccessToken.CurrentAccessToken.UserId;
            switch (path.Trim('/'))
            {
                case "me":
                    return Result.Of(Node(me, _userName, fields, true));
                case "me/friends":
                    return Result.Of(new Dictionary<string, object>
                    {
                        ["data"] = Friends.Select(f => Node(f.Id, f.Name, fields.Length == 0 ? new[] { "id", "name" } : fields, false)).ToList(),
                        ["summary"] = new Dictionary<string, object> { ["total_count"] = Friends.Count },
                    });
                default:
                    return Result.Failed("Unknown path components: /" + path.Trim('/'));
            }
        }

        static Dictionary<string, object> Node(string id, string name, string[] fields, bool isMe)
        {
            var node = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                switch (field)
                {
                    case "name": node["name"] = name; break;
                    case "picture":
                        node["picture"] = new Dictionary<string, object>
                        {
                            ["data"] = new Dictionary<string, object> { ["is_silhouette"] = false, ["url"] = "http://graph.facebook.example/" + id + "/picture" },
                        };
                        break;
                    case "likes" when isMe:
                        node["likes"] = new Dictionary<string, object>
                        {
                            ["data"] = LikedPageIds.Select(p => (object)new Dictionary<string, object> { ["id"] = p }).ToList(),
                        };
                        break;
                }
            }
            node["id"] = id;
            return node;
        }

        /// <summary>
        /// No dialog is shown, unlike the SDK; only recipients and filters are kept, and message,
        /// title, data, excludeIds and maxRecipients are ignored.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var call = new AppRequestCall
            {
                To = to?.ToList() ?? new List<string>(), Filters = filters?.ToList() ?? new List<object>(),
                RequestId = (++_nextId).ToString(),
            };
            Requests.Add(call);
            var result = Result.Of(new Dictionary<string, object> { ["request"] = call.RequestId, ["to"] = call.To.Cast<object>().ToList() });
            callback?.Invoke(result);
        }

        /// <summary>
        /// No share dialog is shown, unlike the SDK; only the link and caption are kept, and the
        /// other arguments are ignored.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            var call = new FeedShareCall
            {
                Link = link, LinkCaption = linkCaption, PostId = (AccessToken.CurrentAccessToken?.UserId ?? "0") + "_" + (++_nextId),
            };
            Shares.Add(call);
            var result = Result.Of(new Dictionary<string, object> { ["id"] = call.PostId });
            callback?.Invoke(result);
        }

        internal static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
    }
}
