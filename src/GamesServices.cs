/*
 * Shared leaderboard types for the games services wrappers: query options as enums, and a
 * container that carries one loaded leaderboard page back through a callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GamesServices
{
    /// <summary>
    /// The wrapper converts these enums to the Play Games enums by numeric cast, so each number
    /// here decides which plugin value it becomes.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,

        Social = 2
    }

    public enum LeaderboardStart
    {
        TopScores = 1,

        PlayerCentered = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public class LeaderboardScoreData
    {
        public string id { get; set; }
        public ulong count { get; set; }
        public string title { get; set; }
        public bool valid { get; set; }
        public IScore playerScore { get; set; }
        public IScore[] scores { get; set; }

        /// <summary>
        /// Copies each argument straight into a new instance, with no validation.
        /// </summary>
        public static LeaderboardScoreData Factory(string id, ulong count, string title, bool valid, IScore playerScore, IScore[] scores)
        {
            LeaderboardScoreData leaderboardScoreData = new LeaderboardScoreData();

            leaderboardScoreData.id = id;
            leaderboardScoreData.count = count;
            leaderboardScoreData.title = title;
            leaderboardScoreData.valid = valid;

            leaderboardScoreData.playerScore = playerScore;

            leaderboardScoreData.scores = scores;

            return leaderboardScoreData;
        }
    }
}
