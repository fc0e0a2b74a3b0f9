/// <summary>
/// Leaderboard time windows with explicit values 0 to 2; all is the default.
/// </summary>
public enum LeaderboardTimeScope {
    all = 0,
    today = 1,
    week = 2
}
