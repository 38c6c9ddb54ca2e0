// Stand-in for Google Play Games (PlayGamesPlatform and BasicApi types): a sign-in service that always answers "not signed in".
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    // The ISocialPlatform side (not signed in, reports fail, empty loads) comes from OfflinePlatform.
    public class PlayGamesPlatform : OfflinePlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesPlatform() { Engine.onReset += () => { instance = null; DebugLogEnabled = false; }; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

        // Makes this the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled) Debug.Log(" *** [Play Games Plugin] Activating PlayGamesPlatform.");
            return (PlayGamesPlatform)(Social.Active = Instance);
        }

        public bool IsAuthenticated() { return false; }
        public void SignOut() { }
        public void ShowLeaderboardUI(string leaderboardId) { ShowLeaderboardUI(); }

        // Not signed in: calls back at once with data that is not Valid and holds no scores.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (callback != null) callback(new LeaderboardScoreData { Id = leaderboardId });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }

    public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
    public enum LeaderboardCollection { Public = 1, Social = 2 }
    public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

    public class LeaderboardScoreData
    {
        public string Id { get; internal set; }
        public bool Valid { get; internal set; }
        public ulong ApproximateCount { get; internal set; }
        public string Title { get; internal set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; } = new IScore[0];
    }
}
