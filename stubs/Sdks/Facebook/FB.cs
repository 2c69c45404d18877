// Stand-in for the Facebook SDK (Facebook.Unity): logs in the local user when asked (FB_LOGIN=0 makes
// the user refuse; FB_USER="id,name" names the user) and keeps a small social graph in memory: the
// app's users, who are each other's friends, the app requests sent between them and the links
// shared. FB_APP_ID names the app (default "local-app").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult { }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        internal AccessToken(string userId) { UserId = userId; }
    }

    class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary => MiniJSON.Json.Deserialize(RawResult ?? "") as IDictionary<string, object>;
        public AccessToken AccessToken => AccessToken.CurrentAccessToken;
        public static Result Of(object value) => new Result { RawResult = MiniJSON.Json.Serialize(value) };
        public static Result Failed(string error) => new Result { Error = error };
    }

    public static class FB
    {
        class Request { public string id, from, to, message, data, title; }

        // The graph: the app's users (id -> name), app requests, shared links (user, url).
        static readonly Dictionary<string, string> users = new Dictionary<string, string>();
        static readonly List<Request> requests = new List<Request>();
        public static readonly List<KeyValuePair<string, string>> sharedLinks = new List<KeyValuePair<string, string>>();
        static int nextRequest = 1000;

        static FB()
        {
            Host.Resetting += () => { users.Clear(); requests.Clear(); sharedLinks.Clear(); IsInitialized = false; AccessToken.CurrentAccessToken = null; };
        }

        public static string AppId => Environment.GetEnvironmentVariable("FB_APP_ID") ?? "local-app";
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        static string Me => AccessToken.CurrentAccessToken?.UserId;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Unlike the SDK, no login dialog is shown and every requested permission is reported as
        /// granted; the user logs in at once, or refuses when FB_LOGIN is 0.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                callback?.Invoke(Result.Failed("FB.Init has not been called"));
                return;
            }
            if (Environment.GetEnvironmentVariable("FB_LOGIN") == "0")
            {
                callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            string[] user = (Environment.GetEnvironmentVariable("FB_USER") ?? "100" + BitConverter.ToUInt32(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)), 0) + ",Player").Split(',');
            users[user[0]] = user.Length > 1 ? user[1] : user[0];
            AccessToken.CurrentAccessToken = new AccessToken(user[0]);
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "user_id", user[0] }, { "granted_permissions", string.Join(",", permissions ?? new string[0]) } }));
        }

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        /// <summary>The graph calls the game makes: me, me/friends, me/apprequests and deleting a request by its id.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // formData is ignored and anything after '?' in the query is dropped, so fields and
            // other parameters the Graph API would honour have no effect here.
            callback?.Invoke(Graph(query.TrimStart('/').Split('?')[0], method));
        }

        static Result Graph(string path, HttpMethod method)
        {
            if (!IsLoggedIn) return Result.Failed("An active access token must be used to query information about the current user.");
            if (path == "me") return Result.Of(User(Me));
            // Every other user of the app counts as a friend here, where the Graph API lists only
            // the user's friends who also use the app.
            if (path == "me/friends") return Result.Of(new Dictionary<string, object> { { "data", users.Keys.Where(u => u != Me).Select(User).ToList<object>() } });
            if (path == "me/apprequests" && method == HttpMethod.GET)
            {
                return Result.Of(new Dictionary<string, object> { { "data", requests.Where(r => r.to == Me).Select(r => (object)new Dictionary<string, object>
                {
                    { "id", r.id + "_" + r.to },
                    { "application", new Dictionary<string, object> { { "id", AppId } } },
                    { "from", User(r.from) },
                    { "message", r.message },
                    { "data", r.data },
                }).ToList() } });
            }
            Request request = requests.FirstOrDefault(r => r.id + "_" + r.to == path && (r.to == Me || r.from == Me));
            if (request != null && method == HttpMethod.DELETE)
            {
                requests.Remove(request);
                return Result.Of(new Dictionary<string, object> { { "success", true } });
            }
            return Result.Failed("Unsupported " + method + " request: " + path);
        }

        static Dictionary<string, object> User(string id) => new Dictionary<string, object> { { "id", id }, { "name", users[id] } };

        /// <summary>Sends a request to the given friends; with none given, the friend picker picks every friend.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Result.Failed("The user is not logged in"));
                return;
            }
            // filters, excludeIds and maxRecipients are ignored, and no request dialog opens as it
            // does in the SDK; the recipients are taken at once.
            List<string> recipients = (to ?? users.Keys.Where(u => u != Me)).Where(users.ContainsKey).ToList();
            if (recipients.Count == 0)
            {
                callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            string id = (nextRequest++).ToString();
            foreach (string r in recipients) requests.Add(new Request { id = id, from = Me, to = r, message = message, data = data ?? "", title = title });
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "request", id }, { "to", recipients.Cast<object>().ToList() } }));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(Result.Failed("The user is not logged in"));
                return;
            }
            // No share dialog opens as it does in the SDK; only the URL is kept, and the title,
            // description and photo are ignored.
            sharedLinks.Add(new KeyValuePair<string, string>(Me, contentURL?.ToString() ?? ""));
            callback?.Invoke(Result.Of(new Dictionary<string, object> { { "postId", Me + "_" + sharedLinks.Count } }));
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>The Facebook SDK's copy of MiniJSON: hands on to the MiniJSON stand-in.</summary>
    public static class Json
    {
        public static string Serialize(object obj) => global::MiniJSON.Json.Serialize(obj);
        public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);
    }
}
