/*
 * Puts Google Play Games behind IGamesServices for sign-in, score reporting, leaderboard UI and
 * leaderboard loading. Init must run first: until it does, Authenticate and ReportScore answer
 * false at once and SignOut does nothing. The leaderboard methods do not check the initialized
 * flag. Loaded scores are repacked into GamesServices.LeaderboardScoreData before they reach the
 * caller.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesServicesWrapper : IGamesServices
{
    public bool initialized { get; private set; }
    /// <summary>
    /// Asks the platform on every read rather than caching the answer.
    /// </summary>
    public bool isAuthenticated { get { return PlayGamesPlatform.Instance.IsAuthenticated(); } }

    public void Init()
    {
        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = Debugger.isDebugging;
        // Activate makes Play Games the backend for Unity's Social calls, which Authenticate,
        // ReportScore and ShowLeaderboards depend on.
        PlayGamesPlatform.Activate();
        initialized = true;
    }

    public void Authenticate(Action<bool> callback)
    {
        // Before Init the callback still gets an answer, false, so callers waiting on it are not
        // left hanging.
        if (initialized == false)
        {
            if (callback != null)
                callback(false);
            return;
        }

        Social.localUser.Authenticate(callback);
    }

    public void SignOut()
    {
        if (initialized == false)
            return;

        PlayGamesPlatform.Instance.SignOut();
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        if (initialized == false)
        {
            if (callback != null)
                callback(false);
            return;
        }

        Social.ReportScore(score, board, callback);
    }

    public void ShowLeaderboards()
    {
        // Opens the leaderboard list through the Social API, which Play Games backs after Init.
        Social.ShowLeaderboardUI();
    }

    public void ShowLeaderboard(string id)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
    }

    public void LoadLeaderboardScores(
        string id,
        GamesServices.LeaderboardStart leaderboardStart,
        int rowCount,
        GamesServices.LeaderboardCollection leaderboardCollection,
        GamesServices.LeaderboardTimeSpan leaderboardTimeSpan,
        Action<GamesServices.LeaderboardScoreData> callback)
    {
        PlayGamesPlatform.Instance.LoadScores(
            id,
            (LeaderboardStart)leaderboardStart,
            rowCount,
            (LeaderboardCollection)leaderboardCollection,
            (LeaderboardTimeSpan)leaderboardTimeSpan,
            (data) =>
            {
                var leaderboardScoreData = GamesServices.LeaderboardScoreData.Factory(
                    data.Id,
                    data.ApproximateCount,
                    data.Title,
                    data.Valid,
                    data.PlayerScore,
                    data.Scores);

                // The callback is invoked with no null check, so this method needs a non-null
                // callback, unlike Authenticate and ReportScore.
                callback(leaderboardScoreData);
            });
    }
}
