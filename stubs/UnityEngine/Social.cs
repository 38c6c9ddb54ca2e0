// Stand-in for UnityEngine's Social (static facade over the active ISocialPlatform; engine stand-in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>Forwards to <see cref="Active"/>: an <see cref="OfflinePlatform"/> until set, and again after Engine.Reset.</summary>
    public static class Social
    {
        static ISocialPlatform s_Active;

        static Social() { Engine.onReset += () => s_Active = null; }

        /// <summary>Setting null goes back to the default (never signed in) platform.</summary>
        public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new OfflinePlatform()); } set { s_Active = value; } }

        public static ILocalUser localUser => Active.localUser;
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
