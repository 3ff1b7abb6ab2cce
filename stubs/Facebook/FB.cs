// Stand-in for the Facebook SDK (Facebook.Unity): signs in the local account named by the settings FB_USER_ID and FB_USER_NAME.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }

        public static Result Of(Dictionary<string, object> answer)
        {
            var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            return new Result { ResultDictionary = answer, RawResult = JsonSerializer.Serialize(answer, options) };
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        static string userName;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        /// <summary>
        /// Permissions are ignored and no login dialog appears in this stub, unlike the SDK, which
        /// asks the user to grant them.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string id = Environment.GetEnvironmentVariable("FB_USER_ID"), name = Environment.GetEnvironmentVariable("FB_USER_NAME");
            Result result;
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(name))
            {
                AccessToken.CurrentAccessToken = null;
                result = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
            }
            else
            {
                userName = name;
                AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = "local-" + id };
                result = Result.Of(new Dictionary<string, object> { ["user_id"] = id, ["access_token"] = "local-" + id });
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Only queries starting with /me get an answer here and the HTTP method is ignored, unlike
        /// the SDK, which sends any query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            Result result = token == null ? new Result { Error = "Not logged in" }
                : query.StartsWith("/me") ? Result.Of(new Dictionary<string, object> { ["id"] = token.UserId, ["name"] = userName })
                : new Result { Error = "Unsupported query " + query };
            if (callback != null) callback(result);
        }

        /// <summary>
        /// No share dialog appears here, unlike the SDK; the callback only echoes the link fields.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Result result = Result.Of(new Dictionary<string, object> {
                ["link"] = link == null ? "" : link.ToString(), ["name"] = linkName, ["caption"] = linkCaption,
                ["description"] = linkDescription, ["picture"] = picture == null ? "" : picture.ToString() });
            if (callback != null) callback(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }
    }
}
