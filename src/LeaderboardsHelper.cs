using UnityEngine;

/// <summary>
/// The game's leaderboards over the games service, which starts on first use.
/// </summary>
public static class LeaderboardsHelper
{
    /// <summary>
    /// True where Google Play Games runs (an Android build); this build has no Play Games, so the
    /// dummy service is used.
    /// </summary>
    public static bool playGamesAvailable = false;

    public const string leaderboardThiefModeEscapes = "leaderboard_thief_mode_escapes";
    public const string leaderboardPoliceModeCatches = "leaderboard_police_mode_catches";
    public const string leaderboardTotalDistance = "leaderboard_total_distance";
    public const string leaderboardChallengeRaceBestLapFormat = "leaderboard_challenge_race_{0:D2}_best_lap";

    public static IGamesServices gamesServices { get; private set; }

    public static bool initialized
    {
        get { return gamesServices != null && gamesServices.initialized; }
    }

    /// <summary>
    /// Picks the service, initializes it and signs in.
    /// </summary>
    public static void Init(System.Action<bool> callback = null)
    {
        if (gamesServices == null)
        {
            if (playGamesAvailable)
                gamesServices = new GooglePlayGamesServicesWrapper();
            else
                gamesServices = new DummyWrapper();
        }

        if (!gamesServices.initialized)
            gamesServices.Init();

        gamesServices.Authenticate(success =>
        {
            Debug.Log("Games services: " + (success ? "signed in" : "not signed in"));
            if (callback != null)
                callback(success);
        });
    }

    static bool Ready()
    {
        if (gamesServices == null)
            Init();
        return initialized;
    }

    /// <summary>
    /// Board of the challenge race with this index (0-based; the id counts from 01).
    /// </summary>
    public static string GetChallengeRaceBestLapBoard(int index)
    {
        return string.Format(leaderboardChallengeRaceBestLapFormat, index + 1);
    }

    public static void GameServicesTryShowLeaderboards_ChallengeRaceBestLap(int index)
    {
        ShowLeaderboard(GetChallengeRaceBestLapBoard(index));
    }

    /// <summary>
    /// Reports the lap time in milliseconds; no record (float.MaxValue) is not reported.
    /// </summary>
    public static void GameServicesReportScore_ChallengeRaceBestLap(int index, float bestLapTime)
    {
        if (bestLapTime <= 0f || bestLapTime >= float.MaxValue)
            return;

        ReportScore((long)System.Math.Round(bestLapTime * 1000.0), GetChallengeRaceBestLapBoard(index));
    }

    /// <summary>
    /// Reports the stats of the mode just played, and the total distance in metres.
    /// </summary>
    public static void SaveGamesServices(AppConst.GameMode gameMode)
    {
        switch (gameMode)
        {
            case AppConst.GameMode.Thief:
                ReportScore(PlayerPrefsObject.thief_mode_won_count(), leaderboardThiefModeEscapes);
                break;
            case AppConst.GameMode.Police:
                ReportScore(PlayerPrefsObject.police_mode_won_count(), leaderboardPoliceModeCatches);
                break;
        }

        ReportScore((long)PlayerPrefsObject.totalDistance(), leaderboardTotalDistance);
    }

    public static void ReportScore(long score, string board)
    {
        if (!Ready())
        {
            Debug.Log(string.Format("Games services: not initialized, score {0} for {1} not reported", score, board));
            return;
        }

        gamesServices.ReportScore(score, board, success =>
            Debug.Log(string.Format("Games services: score {0} for {1} {2}", score, board, success ? "reported" : "not reported")));
    }

    public static void ShowLeaderboards()
    {
        if (!Ready())
            return;

        Debug.Log("Games services: show leaderboards");
        gamesServices.ShowLeaderboards();
    }

    public static void ShowLeaderboard(string board)
    {
        if (!Ready())
            return;

        Debug.Log("Games services: show leaderboard " + board);
        gamesServices.ShowLeaderboard(board);
    }
}
