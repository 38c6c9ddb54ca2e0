// Stand-in for UnityEngine.SocialPlatforms (the social API interfaces) plus a default platform that is never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

    // Unity's shape, minus achievements, leaderboard objects and textures (unused). Members a platform
    // seldom needs have default bodies (C# default interface members), so implementers may leave them out.
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend => false;
        UserState state => UserState.Offline;
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback) { Authenticate(ok => { if (callback != null) callback(ok, ok ? null : OfflinePlatform.SignInError); }); }
        void LoadFriends(Action<bool> callback) { if (callback != null) callback(false); }
        IUserProfile[] friends => new IUserProfile[0];
        bool authenticated { get; }
        bool underage => false;
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback) { Authenticate(user, ok => { if (callback != null) callback(ok, ok ? null : OfflinePlatform.SignInError); }); }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
        void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        void ShowAchievementsUI() { }
        void LoadFriends(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
    }

    /// <summary>
    /// What Social uses until another platform is made Active: a sign-in service that is not available.
    /// Authenticate and ReportScore call back false, LoadScores calls back with no scores, the UI shows nothing.
    /// </summary>
    public class OfflinePlatform : ISocialPlatform
    {
        public const string SignInError = "Sign-in is not available";
        readonly OfflineUser m_User;
        /// <summary>Times ShowLeaderboardUI was called (nothing is shown).</summary>
        public int leaderboardUIShown;

        public OfflinePlatform() { m_User = new OfflineUser(this); }

        public ILocalUser localUser => m_User;
        public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
        public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
        public void ShowLeaderboardUI() { leaderboardUIShown++; }
        public void Authenticate(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }

        class OfflineUser : ILocalUser
        {
            readonly OfflinePlatform m_Platform;
            public OfflineUser(OfflinePlatform platform) { m_Platform = platform; }
            public string userName => string.Empty;
            public string id => "0";
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) { m_Platform.Authenticate(this, callback); }
        }
    }
}
