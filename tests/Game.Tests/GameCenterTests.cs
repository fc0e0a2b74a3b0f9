/*
 * Drives the booted game through menu taps and simulated level runs, then checks two things: the
 * leaderboard and achievement lines captured from the log, and the world-rank events the plugin
 * layer raises. BootToMainMenu boots, sets the tutorial flag and restarts, so the main menu comes
 * up instead of the tutorial. The rank test hooks handlers onto static PluginManager events and
 * removes them in finally, so they cannot fire during later tests.
 */
using System.Collections.Generic;
using Settings;
using UnityEngine;
using Xunit;

/// <summary>Leaderboards, achievements and world ranks, from the menu buttons and the level's end.</summary>
public class GameCenterTests
{
    /// <summary>A start past the tutorial: the main menu is up.</summary>
    public static void BootToMainMenu()
    {
        TestHost.Boot();
        // The flag is set between Boot and Restart so that the restarted game reads it and opens
        // the main menu rather than the tutorial scene.
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        TestHost.Restart();
    }

    [Fact]
    public void LeaderboardsButtonShowsTheLeaderboards()
    {
        BootToMainMenu();
        Assert.Contains("GameCenter: leaderboards (all)", TestHost.Capture(() => Commands.Tap("MainMenu/Leaderboards")));
    }

    [Fact]
    public void CurrentLeaderboardButtonShowsTheBoardOfTheChosenModeDifficultyVehicleAndLevel()
    {
        BootToMainMenu();
        LevelSettings settings = GameSettings.Instance.levelSettings;
        settings.GameMode = GameMode.RoofStunt;
        settings.GameDifficulty = GameDifficulty.Hard;
        settings.VehicleType = VehicleType.Nissan370z;
        settings.LevelName = "level2";
        // The expected key joins mode, difficulty, vehicle and level with dots and ends with the
        // board kind, here score.
        Assert.Contains("GameCenter: leaderboard grp.lb.RoofStunt.Hard.Nissan370z.level2.score (all)",
            TestHost.Capture(() => Commands.Tap("MainMenu/CurrentLeaderboard")));
    }

    [Fact]
    public void AchievementsButtonShowsTheAchievements()
    {
        BootToMainMenu();
        Assert.Contains("GameCenter: achievements, 0 reported", TestHost.Capture(() => Commands.Tap("MainMenu/Achievements")));
    }

    [Fact]
    public void RegisterAchievementReportsAchievement01At100WithItsId()
    {
        BootToMainMenu();
        string log = TestHost.Capture(() => Commands.Tap("MainMenu/RegisterAchievement"));
        Assert.Contains("======ACH Achievement01 for (achievement plist ID: grp.ach.01)", log);
        Assert.Contains("GameCenter: achievement grp.ach.01 at 100%", log);
    }

    [Fact]
    public void FinishedLevelGetsTheRanksOfItsTimeAndScoreBoards()
    {
        TestHost.Boot();
        List<string> ranks = new List<string>();
        int fails = 0;
        AdActionDoubleString onRank = (rank, board) => ranks.Add(board + " " + rank);
        AdAction onFail = () => fails++;
        PluginManager.GetWorldRankWithLeaderboardKeyEvent += onRank;
        PluginManager.GetWorldRankFailEvent += onFail;
        try {
            // A crash reports nothing, so no board has a rank yet.
            PlayLevel(2, "Crashed");
            // The expected 2 matches the two boards, score and time, each reporting a failure for
            // the one crashed run.
            Assert.Equal(2, fails);
            Assert.Empty(ranks);

            PlayLevel(2, "Success");
            string board = "grp.lb.SimpleParking.Normal.DefaultVehicle.level1.";
            // The first success ranks 1 on both boards, and the events arrive with the score board
            // before the time board.
            Assert.Equal(new[] { board + "score 1", board + "time 1" }, ranks);

            // A slower run ranks below the first on both boards: more time, lower score.
            ranks.Clear();
            PlayLevel(4, "Success");
            // The 4-second run ranks 2 on both boards, below the earlier 2-second run.
            Assert.Equal(new[] { board + "score 2", board + "time 2" }, ranks);
        } finally {
            PluginManager.GetWorldRankWithLeaderboardKeyEvent -= onRank;
            PluginManager.GetWorldRankFailEvent -= onFail;
        }
    }

    static void PlayLevel(float seconds, string result)
    {
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Commands.Wait(seconds);
        Commands.Finish(result);
        // The half second after Finish gives the end-of-level reporting time to raise its events
        // before the caller asserts.
        Commands.Wait(0.5f);
    }
}
