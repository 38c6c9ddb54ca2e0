// Stand-in for Google Play Games' PlayGamesPlatform: a sign-in service that always answers "not signed in".
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>The ISocialPlatform surface (localUser.Authenticate false, reports false, empty loads) comes from OfflinePlatform.</summary>
    public class PlayGamesPlatform : OfflinePlatform
    {
        static PlayGamesPlatform instance;

        static PlayGamesPlatform() { Engine.onReset += () => { instance = null; DebugLogEnabled = false; }; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        /// <summary>Makes this the platform behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled) Debug.Log(" *** [Play Games Plugin] Activating PlayGamesPlatform.");
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated() { return false; }
        public void SignOut() { }
        public void ShowLeaderboardUI(string leaderboardId) { ShowLeaderboardUI(); }

        /// <summary>Not signed in: calls back at once with data that is not Valid and holds no scores.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (callback != null) callback(new LeaderboardScoreData(leaderboardId, ResponseStatus.NotAuthorized));
        }
    }
}
