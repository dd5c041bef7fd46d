public static class GPGSIds
{
    /// <summary>
    /// Must be replaced with the real leaderboard id from the Play Games console before scores can
    /// be posted.
    /// </summary>
    public const string leaderboard_score_rank = "YOUR_LEADERBOARD_ID"; // <-- Put your leaderboard Id here
}
