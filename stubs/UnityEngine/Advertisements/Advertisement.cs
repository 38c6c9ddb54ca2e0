// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service; ads are ready and a shown ad reports Finished.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public enum BannerPosition { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, CENTER }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public class BannerLoadOptions
    {
        public delegate void LoadCallback();
        public delegate void ErrorCallback(string message);
        public LoadCallback loadCallback { get; set; }
        public ErrorCallback errorCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return true; } }
        public static bool isShowing { get { return false; } }
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }
        /// <summary>Stand-in only (tests): placements shown so far, in order; and the result the next Show reports (then back to Finished).</summary>
        public static readonly List<string> shown = new List<string>();
        public static ShowResult? nextShowResult;

        static Advertisement()
        {
            Engine.onReset += () =>
            {
                isInitialized = false; gameId = null; testMode = false; shown.Clear(); nextShowResult = null;
                Banner.Reset();
            };
        }

        public static void Initialize(string gameId) { Initialize(gameId, false); }
        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady() { return true; }
        public static bool IsReady(string placementId) { return true; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = nextShowResult ?? ShowResult.Finished;
            nextShowResult = null;
            shown.Add(placementId ?? "video");
            Debug.Log("Advertisement.Show " + (placementId ?? "video") + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }

        public static class Banner
        {
            public static bool isLoaded { get; private set; }
            /// <summary>Stand-in only: whether a banner is on screen.</summary>
            public static bool isShowing { get; private set; }
            public static BannerPosition position { get; private set; }

            internal static void Reset() { isLoaded = false; isShowing = false; position = BannerPosition.BOTTOM_CENTER; }

            public static void SetPosition(BannerPosition bannerPosition) { position = bannerPosition; }
            public static void Load(string placementId) { Load(placementId, null); }
            public static void Load(string placementId, BannerLoadOptions options)
            {
                isLoaded = true;
                if (options != null && options.loadCallback != null) options.loadCallback();
            }

            public static void Show() { Show(null); }
            /// <summary>Ads are ready: a banner shows (loaded on the way) at once.</summary>
            public static void Show(string placementId) { isLoaded = true; isShowing = true; }

            public static void Hide(bool destroy = false)
            {
                isShowing = false;
                if (destroy) isLoaded = false;
            }
        }
    }
}
