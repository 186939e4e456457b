// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no Facebook here, so sign-in answers "not logged in" unless a test sets FB.TestUser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId) : this(tokenString, userId, DateTime.Now.AddDays(60), null) { }
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = (permissions ?? Enumerable.Empty<string>()).ToList();
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }

    class FBResult : ILoginResult, IAccessTokenRefreshResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }

        public static FBResult Fail(string error, bool cancelled = false)
        {
            return new FBResult { Error = error, Cancelled = cancelled, ResultDictionary = new Dictionary<string, object> { { "error", error } }, RawResult = JsonSerializer.Serialize(new { error }) };
        }
    }

    public static class FB
    {
        // Test hooks: a user whose sign-in succeeds (null: every login is refused), and an answerer for Graph API calls
        // (query, method, form fields or null) -> raw JSON text of the response, or null for an error.
        public static AccessToken TestUser;
        public static Func<string, HttpMethod, IDictionary<string, string>, string> TestGraph;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) { LogIn(permissions, callback); }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) { LogIn(permissions, callback); }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FBResult result;
            if (TestUser == null)
                result = FBResult.Fail("User is not logged in to Facebook (login cancelled)", true);
            else
            {
                var granted = TestUser.Permissions.Union(AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>()).Union(permissions ?? Enumerable.Empty<string>());
                var token = new AccessToken(TestUser.TokenString, TestUser.UserId, TestUser.ExpirationTime, granted);
                AccessToken.CurrentAccessToken = token;
                result = new FBResult
                {
                    AccessToken = token,
                    ResultDictionary = new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } },
                    RawResult = JsonSerializer.Serialize(new { user_id = token.UserId, access_token = token.TokenString })
                };
            }
            callback?.Invoke(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query, method, formData));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            callback?.Invoke(Graph(query, method, null));
        }

        static FBResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn) return FBResult.Fail("User is not logged in to Facebook");
            string raw = TestGraph?.Invoke(query, method, formData);
            if (raw == null) return FBResult.Fail("Facebook Graph API is not reachable");
            using (JsonDocument doc = JsonDocument.Parse(raw))
            {
                var dict = Plain(doc.RootElement) as Dictionary<string, object> ?? new Dictionary<string, object>();
                return new FBResult { ResultDictionary = dict, RawResult = raw, Error = !dict.TryGetValue("error", out object e) ? null : e is Dictionary<string, object> d && d.TryGetValue("message", out object m) ? Convert.ToString(m) : Convert.ToString(e) };
            }
        }

        // Graph results as the SDK gives them: Dictionary<string, object>, List<object>, string, long, double, bool.
        static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                AccessToken token = AccessToken.CurrentAccessToken;
                callback?.Invoke(token == null ? FBResult.Fail("User is not logged in to Facebook") : new FBResult { AccessToken = token });
            }
        }
    }
}
