// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a local user signs in; the Graph "me" query and link shares answer from it, with no network.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public bool Cancelled { get { return false; } }
        public string PostId { get { return ResultDictionary.ContainsKey("postId") ? (string)ResultDictionary["postId"] : null; } }

        public string RawResult
        {
            // Every value is written as a quoted string with no escaping, unlike the server's own
            // JSON in the real SDK.
            get { return Error != null ? null : "{" + string.Join(",", ResultDictionary.Select(kv => "\"" + kv.Key + "\":\"" + kv.Value + "\"")) + "}"; }
        }

        public Result(IDictionary<string, object> dict, string error)
        {
            ResultDictionary = dict ?? new Dictionary<string, object>();
            Error = error;
        }
    }

    public static class FB
    {
        static readonly Dictionary<string, object> sUser = new Dictionary<string, object>
        {
            { "id", "1000001" }, { "first_name", "Local" }, { "last_name", "Player" }, { "name", "Local Player" }, { "email", "player@localhost" }
        };
        static int sPosts;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Sign-in always succeeds at once with no dialog, so the result is never cancelled or an
        /// error; in the real SDK the user may cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInit();
            IsLoggedIn = true;
            Dictionary<string, object> d = new Dictionary<string, object>
            {
                { "user_id", sUser["id"] }, { "access_token", "local-token" }, { "granted_permissions", string.Join(",", permissions ?? new string[0]) }
            };
            if (callback != null) callback(new Result(d, null));
        }

        // Graph API: only GET of "me" with its "fields" is known to the stand-in.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            CheckInit();
            string[] parts = query.TrimStart('/').Split('?');
            Result r;
            if (method != HttpMethod.GET || parts[0].TrimEnd('/') != "me") r = new Result(null, "Unsupported request: " + method + " " + query);
            else if (!IsLoggedIn) r = new Result(null, "An active access token must be used to query information about the current user.");
            else
            {
                string fields = parts.Length > 1 ? parts[1].Split('&').Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault() : null;
                IEnumerable<string> keys = fields != null ? fields.Split(',') : new[] { "id", "name" };
                r = new Result(keys.Where(sUser.ContainsKey).ToDictionary(k => k, k => sUser[k]), null);
            }
            // Callbacks run before the call returns, whereas the real SDK answers later, after a
            // network round trip.
            if (callback != null) callback(r);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            CheckInit();
            Dictionary<string, object> d = new Dictionary<string, object> { { "postId", sUser["id"] + "_" + (++sPosts) } };
            UnityEngine.Debug.Log("Facebook: shared " + contentURL + " as post " + d["postId"]);
            if (callback != null) callback(new Result(d, null));
        }

        static void CheckInit()
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
        }
    }
}
