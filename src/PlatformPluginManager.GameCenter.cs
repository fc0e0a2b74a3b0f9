/*
 * Passes Game Center requests from PluginManager on to a GameCenter object, giving time scopes by
 * their enum names. The world rank is read one frame after the request, and the result goes back
 * to PluginManager either as a rank string or as a failure.
 */
using UnityEngine;
using System.Collections;
using Device;

/// <summary>
/// Game Center straight through the phone's service. A world rank comes back a frame later, as the
/// service answers the game on the phone.
/// </summary>
public partial class PlatformPluginManager
{
    GameCenter gameCenter;

    partial void InitGameCenter()
    {
        // Created by Initialize; any call made before it finds gameCenter null.
        gameCenter = new GameCenter();
    }

    public void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope)
    {
        gameCenter.ShowLeaderboard(leaderboardId, timeScope.ToString());
    }

    public void ShowLeaderboards(LeaderboardTimeScope timeScope)
    {
        gameCenter.ShowLeaderboards(timeScope.ToString());
    }

    public void ReportScore(int score, string leaderboardId)
    {
        gameCenter.ReportScore(score, leaderboardId);
    }

    public void ReportAchievement(string achievementId, float percent)
    {
        gameCenter.ReportAchievement(achievementId, percent);
    }

    public void ShowAchievements()
    {
        gameCenter.ShowAchievements();
    }

    public void GetWorldRank(string leaderboardId)
    {
        StartCoroutine(WorldRankAnswer(leaderboardId));
    }

    IEnumerator WorldRankAnswer(string leaderboardId)
    {
        // Waits one frame so that the answer never arrives inside the call that asked for it.
        yield return null;
        int rank;
        if (gameCenter.TryGetWorldRank(leaderboardId, out rank))
        {
            PluginManager.OnGetWorldRankSucesfull(rank.ToString(), leaderboardId);
        }
        else
        {
            PluginManager.OnGetWorldRankFail();
        }
    }
}
