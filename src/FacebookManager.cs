/*
 * Wraps Facebook SDK calls so callers get a simple outcome: InitThen runs each request once the
 * SDK is initialized, initializing it first when needed, and Login and ShareLink turn the SDK's
 * result into a bool or a ShareLinkResult for an optional callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook login and link sharing over the Facebook SDK; the SDK is initialized on first use.
/// </summary>
public static class FacebookManager
{
    public class ShareLinkResult
    {
        public bool success;
        public bool cancelled;
    }

    private static void InitThen(Action action)
    {
        // Before initialization the action runs from FB.Init's completion callback, so an early
        // request waits rather than being dropped.
        if (FB.IsInitialized)
            action();
        else
            FB.Init(() => action());
    }

    public static void Login(Action<bool> callback)
    {
        InitThen(() =>
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile" }, result =>
            {
                // Success needs a result that is neither cancelled nor carrying error text.
                bool success = result != null && !result.Cancelled && string.IsNullOrEmpty(result.Error);
                Debug.Log("Facebook: login " + (success ? "succeeded" : "failed"));
                if (callback != null)
                    callback(success);
            });
        });
    }

    public static void ShareLink(string url, Action<ShareLinkResult> callback = null)
    {
        Uri uri;
        // A missing or non-absolute URL is refused before the SDK is touched; the callback still
        // gets a failed, not cancelled, result.
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            Debug.Log("Facebook: no link to share");
            if (callback != null)
                callback(new ShareLinkResult { success = false, cancelled = false });
            return;
        }

        InitThen(() =>
        {
            FB.ShareLink(uri, string.Empty, string.Empty, null, result =>
            {
                // A cancel counts only as cancelled, never as success; a null result counts as
                // neither.
                ShareLinkResult shareLinkResult = new ShareLinkResult
                {
                    cancelled = result != null && result.Cancelled,
                    success = result != null && !result.Cancelled && string.IsNullOrEmpty(result.Error)
                };
                Debug.Log("Facebook: share " + url + (shareLinkResult.success ? " succeeded" : shareLinkResult.cancelled ? " cancelled" : " failed"));
                if (callback != null)
                    callback(shareLinkResult);
            });
        });
    }
}
