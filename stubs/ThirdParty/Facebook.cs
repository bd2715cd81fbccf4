// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in. Logging in signs in one stand-in
// user (id from env FB_USER_ID, else 100000000000001); the Graph API answers "/me" with that user's
// id, name and email and a "/{id}/picture" query with a blank texture. No network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET }

    public interface ILoginResult
    {
    }

    public interface IGraphResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public string UserId { get; private set; }

        internal static void Set(string userId)
        {
            CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId };
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.Set(Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100000000000001");
            if (callback != null)
            {
                callback(new Result());
            }
        }

        public static void LogOut()
        {
            AccessToken.Set(null);
        }

        // "/me?fields=..." gives id, name and email; a query holding "/picture" gives a blank texture.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result r = new Result { ResultDictionary = new Dictionary<string, object>() };
            if (!IsLoggedIn)
            {
                r.Error = "not logged in";
            }
            else if (query.Contains("/picture"))
            {
                r.Texture = new Texture2D(2, 2);
            }
            else
            {
                string id = AccessToken.CurrentAccessToken.UserId;
                r.ResultDictionary["id"] = id;
                r.ResultDictionary["name"] = "Local Player";
                r.ResultDictionary["email"] = "local.player@example.com";
            }
            if (callback != null)
            {
                callback(r);
            }
        }
    }
}
