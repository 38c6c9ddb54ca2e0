using System;

/// <summary>
/// A games service (leaderboards and sign-in): Google Play Games where it runs, a dummy elsewhere.
/// </summary>
public interface IGamesServices
{
    bool initialized { get; }
    bool isAuthenticated { get; }

    void Init();
    void Authenticate(Action<bool> callback);
    void SignOut();
    void ReportScore(long score, string board, Action<bool> callback);
    void ShowLeaderboards();
    void ShowLeaderboard(string id);
    void LoadLeaderboardScores(string id, GamesServices.LeaderboardStart leaderboardStart, int rowCount, GamesServices.LeaderboardCollection leaderboardCollection, GamesServices.LeaderboardTimeSpan leaderboardTimeSpan, Action<GamesServices.LeaderboardScoreData> callback);
}
