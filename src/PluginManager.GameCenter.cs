/// <summary>
/// Game Center: leaderboards, scores, achievements and the player's world rank.
/// </summary>
public static partial class PluginManager
{
    /// <summary>
    /// The rank, then the leaderboard it belongs to.
    /// </summary>
    public static event AdActionDoubleString GetWorldRankWithLeaderboardKeyEvent;
    /// <summary>
    /// The failure event carries no leaderboard id, so a listener waiting on several ranks cannot
    /// tell which one failed.
    /// </summary>
    public static event AdAction GetWorldRankFailEvent;

    /// <summary>
    /// Every call here forwards to PlatformPluginManager.Instance, so that component must be awake
    /// and initialized first.
    /// </summary>
    public static void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope)
    {
        PlatformPluginManager.Instance.ShowLeaderboard(leaderboardId, timeScope);
    }

    public static void ShowLeaderboards(LeaderboardTimeScope timeScope)
    {
        PlatformPluginManager.Instance.ShowLeaderboards(timeScope);
    }

    public static void ReportScore(int score, string leaderboardId)
    {
        PlatformPluginManager.Instance.ReportScore(score, leaderboardId);
    }

    public static void ReportAchievement(string achievementId, float percent)
    {
        PlatformPluginManager.Instance.ReportAchievement(achievementId, percent);
    }

    public static void ShowAchievements()
    {
        PlatformPluginManager.Instance.ShowAchievements();
    }

    /// <summary>
    /// The answer arrives a frame later through one of the two events above, not as a return value.
    /// </summary>
    public static void GetWorldRank(string leaderboardId)
    {
        PlatformPluginManager.Instance.GetWorldRank(leaderboardId);
    }

    /// <summary>
    /// Called by PlatformPluginManager with the rank already turned into a string. The null checks
    /// let these run when no one is listening.
    /// </summary>
    public static void OnGetWorldRankSucesfull(string rank, string leaderboardId) { if (GetWorldRankWithLeaderboardKeyEvent != null) GetWorldRankWithLeaderboardKeyEvent(rank, leaderboardId); }
    public static void OnGetWorldRankFail() { if (GetWorldRankFailEvent != null) GetWorldRankFailEvent(); }
}
