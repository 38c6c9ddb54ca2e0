// Stand-in for UnityEngine.SocialPlatforms (the social API interfaces) plus a default platform that is never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore { }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    // What Social uses until another platform is made Active: sign-in is not available; reports call back false.
    public class OfflinePlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void ShowLeaderboardUI() { }
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}
