// Stand-in for the Facebook Unity SDK (Facebook.Unity, Facebook.MiniJSON): sign-in is not rebuilt. Init succeeds;
// login gives a local user (settings FB_USER_ID / FB_USER_NAME); the Graph API answers as offline: the signed-in
// user's own "me" profile (id, name) and picture (blank: no art), an error for anything else; dialogs (requests, shares, invites) answer cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }

    class FBResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult, IAppInviteResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }

        public static FBResult Fail(string error) =>
            new FBResult { Error = error, RawResult = JsonConvert.SerializeObject(new { error = new { message = error } }) };
        public static FBResult Cancel() =>
            new FBResult { Cancelled = true, RawResult = "{\"cancelled\":true}", ResultDictionary = new Dictionary<string, object> { ["cancelled"] = true } };
        public static FBResult Ok(Dictionary<string, object> data) =>
            new FBResult { RawResult = JsonConvert.SerializeObject(data), ResultDictionary = data };
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class AppEventName { public const string UnlockedAchievement = "fb_mobile_achievement_unlocked"; }
    public static class AppEventParameterName
    {
        public const string ContentType = "fb_content_type";
        public const string NumItems = "fb_num_items";
    }

    public static class FB
    {
        // A new start of the player (EngineLoop.Reset) signs out.
        static FB() { EngineLoop.Resetting += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; lock (LoggedEvents) LoggedEvents.Clear(); }; }
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        // No Facebook app is registered for this build.
        public static string AppId => string.Empty;
        // Every app event the game logged, in order (for tests).
        public static readonly List<(string Name, float? ValueToSum, Dictionary<string, object> Parameters)> LoggedEvents =
            new List<(string, float?, Dictionary<string, object>)>();

        internal static string UserId => Environment.GetEnvironmentVariable("FB_USER_ID") is { Length: > 0 } id ? id : "100000000000001";
        internal static string UserName => Environment.GetEnvironmentVariable("FB_USER_NAME") is { Length: > 0 } n ? n : "Local Pilot";

        // Answers come on the next frame, as the SDK's do after its round trip.
        internal static void Later(Action run)
        {
            Action once = null;
            once = () => { EngineLoop.BeforeUpdate -= once; run(); };
            EngineLoop.BeforeUpdate += once;
        }
        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult { if (callback != null) Later(() => callback(result)); }

        /// <summary>
        /// This takes a plain Action with no onHideUnity handler, unlike the SDK's Init. Here it
        /// always succeeds on the next frame.
        /// </summary>
        public static void Init(Action onInitComplete = null)
        {
            Later(() => { IsInitialized = true; onInitComplete?.Invoke(); });
        }

        /// <summary>
        /// This does nothing in the stub, while the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            lock (LoggedEvents) LoggedEvents.Add((logEvent, valueToSum, parameters));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            LogIn(permissions, callback);

        /// <summary>
        /// Every permission asked for is granted, with no dialog and no chance to decline. It is
        /// added to the permissions already held. With the SDK, the user may refuse or cancel the
        /// login.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var granted = new List<string>(AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>());
            granted.AddRange((permissions ?? Enumerable.Empty<string>()).Except(granted));
            AccessToken.CurrentAccessToken = new AccessToken { UserId = UserId, Permissions = granted };
            Answer<ILoginResult>(callback, FBResult.Ok(new Dictionary<string, object>
            {
                ["user_id"] = UserId, ["permissions"] = string.Join(",", granted)
            }));
        }

        // formData: the WWWForm or the Dictionary<string, string> of a POST; nothing is sent anywhere.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, object formData = null)
        {
            Answer<IGraphResult>(callback, Graph(query, method));
        }

        static FBResult Graph(string query, HttpMethod method)
        {
            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
            // The picture is always a 100 by 100 texture, whatever size or type the query asks
            // for.
            if (IsLoggedIn && method == HttpMethod.GET && path == AccessToken.CurrentAccessToken.UserId + "/picture")
                return new FBResult { RawResult = "", Texture = new Texture2D(100, 100) { name = path } };
            if (path != "me" || method != HttpMethod.GET) return FBResult.Fail("Graph API unavailable offline: " + method + " /" + path);
            if (!IsLoggedIn) return FBResult.Fail("An active access token must be used to query information about the current user.");
            // The signed-in user's own profile: the fields asked for that the local user has.
            string fields = q < 0 ? "id,name" : query.Substring(q + 1).Split('&')
                .Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault() ?? "id,name";
            var data = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                if (field == "id") data["id"] = AccessToken.CurrentAccessToken.UserId;
                else if (field == "name") data["name"] = UserName;
            }
            return FBResult.Ok(data);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer<IAppRequestResult>(callback, FBResult.Cancel());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Answer<IShareResult>(callback, FBResult.Cancel());
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Answer<IAppInviteResult>(callback, FBResult.Cancel());
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // JSON text to Dictionary<string, object> / List<object> / long / double / string / bool; null if it is not JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            try { return Plain(JToken.ReadFrom(reader)); } catch (JsonException) { return null; }
        }

        static object Plain(JToken t) => t switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue { Type: JTokenType.Integer } v => Convert.ToInt64(v.Value),
            JValue { Type: JTokenType.Float } v => Convert.ToDouble(v.Value),
            JValue v => v.Value,
            _ => null
        };
    }
}
