/*
 * Checks the start sequence, the choice of game scene and the game's own rules that can run
 * without a scene. TestHost.Boot and Restart start the game, and PlayerPrefs written between them
 * are read by the next start. Malformed commands, and commands with nothing to act on, each get an
 * answer line starting with "? ". ScoreRules, LevelRules and FlagsHelper are called directly, with
 * no engine frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the scene choice and the game.s own rules that need no scene.</summary>
public class CoreTests
{
    [Fact]
    public void StartBootsLoadingThenMenuAndKeepsPrefsToTheNextStart()
    {
        // The boot itself is captured, so the ApplicationInitialization line logged during the
        // start is in the log.
        string log = TestHost.Capture(() => TestHost.Boot(false));
        Assert.Contains("ApplicationInitialization", log);
        Assert.True(ApplicationInitialization.IsInitialized);
        Assert.Equal("menuTutorial", Application.loadedLevelName);

        // The pref is written after the first start and read by the restart, which then opens menu
        // instead of menuTutorial.
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        TestHost.Restart();
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void StartAnswersMistypedAndOutOfLevelCommandsAndGoesOn()
    {
        TestHost.Boot();
        string answers = TestHost.Capture(() => {
            // "axis Vertical" has no value and "wait x" has no number. After Boot alone no level
            // is loaded, so the last three commands have nothing to act on.
            foreach (string line in new[] { "axis Vertical", "wait x", "drift 100", "hit", "control Throttle 1" }) {
                Commands.Execute(line);
            }
        });
        // Five lines starting with "? " means exactly one answer for each command, and the loop
        // reaching every command shows that none of them stopped the run.
        Assert.Equal(5, answers.Split('\n').Count(line => line.StartsWith("? ")));
    }

    [Fact]
    public void GameSceneIsTheSceneryOneOnlyOnPhonesAboveMedium()
    {
        TestHost.Boot();
        // The scenery name is read from the level settings before loading, because the game
        // scene's name is built from it.
        string scenery = Settings.GameSettings.Instance.levelSettings.SceneryName;
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Assert.Equal("game_" + scenery, Application.loadedLevelName);
        // The previous scene is menu because Boot ended there.
        Assert.True(UnitySceneManager.PreviousSceneEquals("menu"));

        // These values are classed Medium_Fast. After the first argument is changed to 1, the game
        // scene loaded is plain "game" instead of the scenery one.
        EngineHost.SetSystemInfo(2, 512);
        Assert.Equal(Performance.DevicePerformanceClass.Medium_Fast, Performance.DevicePerformance.Instance.PerformanceClass);
        EngineHost.SetSystemInfo(1, 512);
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Assert.Equal("game", Application.loadedLevelName);
        Assert.True(UnitySceneManager.CurrentSceneEquals("game"));
    }

    [Fact]
    public void ScoreRulesKeepOneEntryPerLevel()
    {
        var stored = new SerializableDictionary<VehicleType, LevelScoreData>();
        stored[VehicleType.RoofTrucker] = new LevelScoreData { scoreFinal = 5 };
        var scores = new List<SerializableDictionary<VehicleType, LevelScoreData>> { stored, new SerializableDictionary<VehicleType, LevelScoreData>() };

        // Each dictionary in the list is one level. Level 0 has only a RoofTrucker entry, yet
        // extracting for Nissan370z gives its 5. The empty level 1 gives a score of 0.
        List<LevelScoreData> extracted = ScoreRules.ExtractScores(VehicleType.Nissan370z, scores);
        Assert.Equal(5, extracted[0].scoreFinal);
        Assert.Equal(0, extracted[1].scoreFinal);

        // Applying 7 and 3 for Nissan370z overwrites level 0's existing RoofTrucker entry with 7
        // and adds no second key. The empty level 1 gets a new Nissan370z entry holding 3.
        ScoreRules.ApplyScores(VehicleType.Nissan370z, new List<LevelScoreData> { new LevelScoreData { scoreFinal = 7 }, new LevelScoreData { scoreFinal = 3 } }, ref scores);
        Assert.Equal(7, scores[0][VehicleType.RoofTrucker].scoreFinal);
        Assert.Single(scores[0]);
        Assert.Equal(3, scores[1][VehicleType.Nissan370z].scoreFinal);
    }

    [Fact]
    public void LevelRulesParseLevelNames()
    {
        // In RoofStunt, "level12" gives the "roof-drift" scenery, while "bonus" gives back the
        // "City" that was passed in.
        Assert.Equal("roof-drift", LevelRules.GetScenery("level12", GameMode.RoofStunt, default(GameDifficulty), "City"));
        Assert.Equal("City", LevelRules.GetScenery("bonus", GameMode.RoofStunt, default(GameDifficulty), "City"));
        Assert.Equal(VehicleType.RoofTrucker, LevelRules.GetVehicle("level3", GameMode.RoofStunt, default(GameDifficulty), VehicleType.RoofTrucker));
    }

    [Fact]
    public void FlagsHelperSetsTestsAndClearsBits()
    {
        // flags is binary 101. The asserts work as a mask test: 5 & 6 = 4 gives true, and 5 & 2 =
        // 0 gives false. Setting mask 2 gives 7, and unsetting it gives 5 again.
        int flags = 5;
        Assert.True(FlagsHelper.IsSet(flags, 6));
        Assert.False(FlagsHelper.IsSet(flags, 2));
        FlagsHelper.Set(ref flags, 2);
        Assert.Equal(7, flags);
        FlagsHelper.Unset(ref flags, 2);
        Assert.Equal(5, flags);
    }
}
