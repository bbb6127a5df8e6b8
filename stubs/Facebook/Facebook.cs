// Stand-in for Facebook's Unity SDK (Facebook.Unity, Facebook.MiniJSON): the sign-in service isn't rebuilt
// here, only what the game calls. The signed-in person's profile comes from the setting FB_PROFILE, as
// "id,name,email", or "id,name" when the e-mail is declined; unset, each sign-in is cancelled. The sign-in
// dialog hides the game until the next frame.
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
    public enum HttpMethod { GET }

    public interface IResult
    {
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    class Result : ILoginResult
    {
        public Result(Dictionary<string, string> values)
        {
            RawResult = JsonSerializer.Serialize(values);
            ResultDictionary = (IDictionary<string, object>)MiniJSON.Json.Deserialize(RawResult);
        }

        public string RawResult { get; }
        public IDictionary<string, object> ResultDictionary { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        static HideUnityDelegate hideUnity;
        static Dictionary<string, string> profile = new Dictionary<string, string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            hideUnity = onHideUnity;
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            hideUnity(false);
            var dialog = new GameObject("Facebook sign-in").AddComponent<LoginDialog>();
            dialog.permissions = permissions;
            dialog.callback = callback;
        }

        // Answers the asked fields of the signed-in profile.
        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback)
        {
            string[] fields = query.Substring(query.IndexOf("fields=") + 7).Split('&')[0].Split(',');
            callback(new Result(fields.Where(profile.ContainsKey).ToDictionary(field => field, field => profile[field])));
        }

        // Closes on the frame after it opens: signed in as FB_PROFILE's person, else cancelled.
        class LoginDialog : MonoBehaviour
        {
            internal IEnumerable<string> permissions;
            internal FacebookDelegate<ILoginResult> callback;

            void Update()
            {
                gameObject.SetActive(false);
                string[] person = Environment.GetEnvironmentVariable("FB_PROFILE")?.Split(',');
                profile = new[] { "id", "name", "email" }.Zip(person ?? new string[0]).ToDictionary(field => field.First, field => field.Second);
                AccessToken.CurrentAccessToken = person == null ? null : new AccessToken { UserId = person[0], Permissions = permissions };
                hideUnity(true);
                callback(new Result(person == null ? new Dictionary<string, string> { ["cancelled"] = "true" } : profile));
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Hands on to System.Text.Json: an object becomes a dictionary whose values' ToString() is their text.
        public static object Deserialize(string json) => JsonSerializer.Deserialize<Dictionary<string, object>>(json);
    }
}
