/*
 * Implements IGamesServices without any backing service. Init only sets a flag, Authenticate and
 * ReportScore report false to their callback before Init and true after, and the leaderboard
 * methods do nothing.
 */
using UnityEngine;
using System;

public class DummyWrapper : IGamesServices
{
    public bool initialized { get; private set; }

    public bool isAuthenticated
    {
        // Returns true regardless of whether Init or Authenticate has run.
        get { return true; }
    }

    public void Init()
    {
        initialized = true;
    }

    public void Authenticate(Action<bool> callback)
    {
        if (!initialized)
        {
            if (callback != null)
                callback(false);

            return;
        }
        else
        {
            if (callback != null)
                callback(true);
        }
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        if (!initialized)
        {
            if (callback != null)
                callback(false);

            return;
        }
        else
        {
            if (callback != null)
                callback(true);
        }
    }

    public void SignOut()
    {
        if (!initialized)
        {
            return;
        }
    }

    public void ShowLeaderboards()
    {
    }

    public void ShowLeaderboard(string id)
    {
    }

    /// <summary>
    /// The callback is never invoked, so a caller waiting for score data gets no response.
    /// </summary>
    public void LoadLeaderboardScores(string id, GamesServices.LeaderboardStart leaderboardStart, int rowCount, GamesServices.LeaderboardCollection leaderboardCollection, GamesServices.LeaderboardTimeSpan leaderboardTimeSpan, Action<GamesServices.LeaderboardScoreData> callback)
    {
    }
}
