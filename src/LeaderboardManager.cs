using UnityEngine;

/// <summary>
/// Reports scores to the game's leaderboard on the platform's game service.
/// </summary>
public class LeaderboardManager
{
    // The leaderboard's id on the game service.
    public static string leaderboardId = "leaderboard_max_score";

    public void postScore(int score)
    {
        Social.ReportScore(score, leaderboardId, success => Debug.Log("Score posted: " + success));
    }
}
