// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service; ads are ready and a shown ad plays for
// playSeconds of game time, then reports Finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        // Stand-in only (tests): placements shown so far, in order; the result the next Show reports (then Finished again).
        public static readonly List<string> shown = new List<string>();
        public static ShowResult? nextShowResult;

        static Advertisement() { Engine.onReset += () => { isInitialized = Banner.isShowing = false; shown.Clear(); nextShowResult = null; }; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady(string placementId) { return true; }

        public static float playSeconds = 0.5f;
        static Player player;
        class Player : MonoBehaviour { }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = nextShowResult ?? ShowResult.Finished;
            nextShowResult = null;
            shown.Add(placementId);
            if (player == null)
            {
                player = new GameObject("AdPlayer").AddComponent<Player>();
                Object.DontDestroyOnLoad(player.gameObject);
            }
            player.StartCoroutine(Play(placementId, result, showOptions));
        }

        static IEnumerator Play(string placementId, ShowResult result, ShowOptions showOptions)
        {
            yield return new WaitForSeconds(playSeconds);
            Debug.Log("Advertisement.Show " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }

        public static class Banner
        {
            // Stand-in only: whether a banner is on screen.
            public static bool isShowing { get; internal set; }
            public static void Show(string placementId) { isShowing = true; }
            public static void Hide(bool destroy = false) { isShowing = false; }
        }
    }
}
