// Stand-in for UnityEngine's Social (static facade over the active ISocialPlatform; engine stand-in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform s_Active;
        static Social() { Engine.onReset += () => s_Active = null; }
        // An OfflinePlatform (never signed in) until set, and again after Engine.Reset.
        public static ISocialPlatform Active { get => s_Active ?? (s_Active = new OfflinePlatform()); set => s_Active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
