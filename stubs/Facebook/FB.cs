// Stand-in for the Facebook SDK for Unity (FB, results, delegates): a sign-in service; login and share succeed unless cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult { string Error { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }

    public class ResultBase : ILoginResult, IShareResult
    {
        internal ResultBase(bool cancelled) { Cancelled = cancelled; }
        public string Error { get; internal set; }
        public bool Cancelled { get; internal set; }
    }

    public static class FB
    {
        // Stand-in only (tests): the next login or share reports Cancelled.
        public static bool cancelNextCall;
        public static bool IsInitialized { get; private set; }

        static FB() { Engine.onReset += () => { cancelNextCall = IsInitialized = false; }; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        static ResultBase Result() { var r = new ResultBase(cancelNextCall); cancelNextCall = false; return r; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Calls back at once, with no dialog and no error, and reports Cancelled only if
            // cancelNextCall was set; the Facebook SDK answers only after its login dialog closes.
            if (callback != null) callback(Result());
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var r = Result();
            Debug.Log("FB.ShareLink " + contentURL + (r.Cancelled ? " cancelled" : " shared"));
            if (callback != null) callback(r);
        }
    }
}
