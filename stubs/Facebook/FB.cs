// Stand-in for the Facebook SDK for Unity (FB, results, delegates): a sign-in service; login and share succeed unless cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { string PostId { get; } }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public DateTime ExpirationTime { get; internal set; }
    }

    public class ResultBase : IResult, ILoginResult, IShareResult
    {
        internal ResultBase(bool cancelled, string raw)
        {
            Cancelled = cancelled;
            RawResult = raw;
            ResultDictionary = new Dictionary<string, object>();
        }

        public string Error { get; internal set; }
        public IDictionary<string, object> ResultDictionary { get; internal set; }
        public string RawResult { get; internal set; }
        public bool Cancelled { get; internal set; }
        public AccessToken AccessToken { get; internal set; }
        public string PostId { get; internal set; }
    }

    public static class FB
    {
        /// <summary>Stand-in only (tests): the next login or share reports Cancelled.</summary>
        public static bool cancelNextCall;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static FB() { Engine.onReset += () => { cancelNextCall = false; IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        static bool TakeCancel() { bool c = cancelNextCall; cancelNextCall = false; return c; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            ResultBase result;
            if (TakeCancel()) result = new ResultBase(true, "{\"cancelled\":true}");
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken { TokenString = "stand-in-token", UserId = "1", ExpirationTime = DateTime.Now.AddDays(60) };
                result = new ResultBase(false, "{\"access_token\":\"stand-in-token\"}") { AccessToken = AccessToken.CurrentAccessToken };
            }
            if (callback != null) callback(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            ResultBase result = TakeCancel() ? new ResultBase(true, "{\"cancelled\":true}")
                : new ResultBase(false, "{\"postId\":\"1\"}") { PostId = "1" };
            Debug.Log("FB.ShareLink " + contentURL + (result.Cancelled ? " cancelled" : " shared"));
            if (callback != null) callback(result);
        }
    }
}
