/*
 * Plays levels end to end in the booted game: choosing mode, difficulty and vehicle in the menus,
 * the tutorial, the level list and its locks, the clock under help and pause, retries, scoring and
 * unlocking. The helpers share the one LevelSettings held by GameSettings. Play writes mode and
 * level into it and loads the game scene. Run lets time pass and finishes the level with a given
 * result. Saved reads back the stored score data for a mode under the current difficulty and
 * vehicle. Most tests start from BootPastTutorial, so that neither the tutorial nor the first help
 * popup gets in the way.
 */
using IAP;
using Settings;
using UnityEngine;
using Xunit;

/// <summary>Choosing and playing levels: settings, level list, the run, retries, scores and unlocking.</summary>
public class LevelTests
{
    /// <summary>
    /// A live view of the selection that the menus write and the game scene reads; tests both set
    /// it directly and assert on it.
    /// </summary>
    static LevelSettings Chosen
    {
        get { return GameSettings.Instance.levelSettings; }
    }

    /// <summary>A phone past the tutorial and the first help.</summary>
    static void BootPastTutorial()
    {
        TestHost.Boot();
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        // Marking help as opened keeps the help popup from pausing the first level; the help test
        // boots without this mark to see that popup.
        PlayerPrefs.SetInt(PrefNamesInt.WasHelpOpened.ToString(), 1);
    }

    static void Play(GameMode mode, string level)
    {
        Chosen.GameMode = mode;
        Chosen.LevelName = level;
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        // The short wait lets the loaded scene run before the test acts on it, and it adds 0.1 s
        // to the level's elapsed time.
        Commands.Wait(0.1f);
    }

    static IScore Run(float seconds, string result)
    {
        Commands.Wait(seconds);
        Commands.Finish(result);
        // The score is read straight after Finish with no wait, so tests see what the finish
        // itself produced.
        return GameManager.Instance.Score;
    }

    static LevelScoreData Saved(GameMode mode, int index)
    {
        // The index is zero-based, so index 0 is level1 and index 1 is level2, as the unlock test
        // relies on.
        return LevelScoreDataManager.Instance.LoadModeScores(mode, Chosen.GameDifficulty, Chosen.VehicleType)[index];
    }

    static void OpenLevelList(GameMode mode)
    {
        Commands.Tap("MainMenu/Play");
        Commands.Tap("GameMode/" + mode);
        Commands.Tap("Difficulty/Normal");
        Commands.Tap("Vehicle/Next");
        // The wait covers the menu animations before the level list is read.
        Commands.Wait(0.5f);
    }

    static string Text(string name)
    {
        // GameObject.Find returns null for a missing object, so a missing name fails the test with
        // a null reference.
        return GameObject.Find(name).GetComponent<exSpriteFont>().text;
    }

    [Fact]
    public void ModeDifficultyAndVehicleChosenInTheMenusAreKeptAndTheVehicleShown()
    {
        BootPastTutorial();
        TestHost.Restart();
        Commands.Tap("MainMenu/Play");
        Commands.Tap("GameMode/RoofSports");
        Commands.Tap("Difficulty/Hard");
        Commands.Wait(0.5f);
        // Before any vehicle is tapped, the default vehicle is the one shown.
        Assert.NotNull(GameObject.Find("Vehicle/ShownDefaultVehicle"));
        Assert.Null(GameObject.Find("Vehicle/ShownNissan370z"));

        Commands.Tap("Vehicle/Nissan370z");
        Assert.NotNull(GameObject.Find("Vehicle/ShownNissan370z"));
        Assert.Null(GameObject.Find("Vehicle/ShownDefaultVehicle"));

        // The restart checks that all three choices are kept across a restart, not only in memory.
        TestHost.Restart();
        Assert.Equal(GameMode.RoofSports, Chosen.GameMode);
        Assert.Equal(GameDifficulty.Hard, Chosen.GameDifficulty);
        Assert.Equal(VehicleType.Nissan370z, Chosen.VehicleType);
    }

    [Fact]
    public void TutorialSceneComesUntilTheTutorialIsPlayedOrSkipped()
    {
        // Boot(false) starts with the tutorial not yet done, so the tutorial path is what the menu
        // offers.
        TestHost.Boot(false);
        Commands.Tap("MainMenu/Tutorial");
        Commands.Wait(0.5f);
        Commands.Tap("Help/Close");
        Assert.Equal(GameMode.Tutorial, Chosen.GameMode);
        // A 5-second successful run completes the tutorial, and the end screen's Continue then
        // loads the plain menu scene.
        Run(5, "Success");
        Commands.Wait(3);
        Commands.Tap("TutorialEnd/Continue");
        Assert.Equal("menu", Application.loadedLevelName);

        // A second Boot(false) expects the tutorial menu scene again; after Skip the plain menu is
        // kept across a restart.
        TestHost.Boot(false);
        Assert.Equal("menuTutorial", Application.loadedLevelName);
        Commands.Tap("MainMenu/SkipTutorial");
        Assert.Equal("menu", Application.loadedLevelName);
        TestHost.Restart();
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelListPlaysAnOpenLevelInItsSceneryAndLockedOnesDoNothing()
    {
        BootPastTutorial();
        TestHost.Restart();
        OpenLevelList(GameMode.RoofStunt);
        Assert.Equal("LEVEL 1", Text("LevelSelect/Level1"));
        Assert.Equal("LEVEL 2 LOCKED", Text("LevelSelect/Level2"));
        // This mode has only two levels, so no third entry exists.
        Assert.Null(GameObject.Find("LevelSelect/Level3"));

        Commands.Tap("LevelSelect/Level2");
        // Tapping a locked level loads nothing, and the menu scene stays.
        Assert.Equal("menu", Application.loadedLevelName);
        Commands.Tap("LevelSelect/Level1");
        // Level 1 of this mode plays in the City scene.
        Assert.Equal("game_City", Application.loadedLevelName);
        Assert.Equal(GameMode.RoofStunt, Chosen.GameMode);
        Assert.Equal("level1", Chosen.LevelName);
    }

    [Fact]
    public void UnlockAllLevelsInTheLevelListOpensThemOnlyWhenOwned()
    {
        BootPastTutorial();
        TestHost.Restart();
        OpenLevelList(GameMode.SimpleParking);
        // The first UnlockAll tap comes before the purchase is marked as paid, so level 3 stays
        // locked.
        Commands.Tap("LevelSelect/UnlockAll");
        Assert.Equal("LEVEL 3 LOCKED", Text("LevelSelect/Level3"));

        Device.AppStore.MarkPaidForTest("iap_level_all");
        try {
            Commands.Tap("LevelSelect/UnlockAll");
            Assert.Equal("LEVEL 3", Text("LevelSelect/Level3"));
            // Owning the unlock also opens levels of other modes: RoofLicense level 2 is stored as
            // unlocked.
            Assert.Equal(LevelState.Unlocked, Saved(GameMode.RoofLicense, 1).levelState);
        } finally {
            // Clearing in finally keeps the paid mark from leaking into other tests.
            Device.AppStore.ClearForTest();
        }
    }

    [Fact]
    public void CurtainKeptFromTheMenuGoesWhenTheGameManagerAwakes()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/SkipTutorial");
        // Exactly one curtain object must exist after leaving the menu; the game scene load then
        // removes it.
        Assert.Single(EngineHost.AllObjects(), go => go.name == "LoadingCurtain");
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Assert.Null(GameObject.Find("LoadingCurtain"));
    }

    [Fact]
    public void TargetTimeShowsTheLevelsFirstThreshold()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level2");
        // The target is shown as minutes, seconds and hundredths; level2's first threshold, 25 s,
        // is also what BestTime returns.
        Assert.Equal("00:25.00", Text("LevelHud/TargetTime"));
        Assert.Equal(25f, GameManager.Instance.BestTime);
    }

    [Fact]
    public void HelpOpensOnTheFirstLevelAndHoldsItPausedUntilClosed()
    {
        TestHost.Boot();
        Play(GameMode.SimpleParking, "level1");
        Assert.NotNull(GameObject.Find("Help"));
        Commands.Wait(1);
        // While help is open the time scale is 0, so after a second of waiting the elapsed time is
        // still 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, GameManager.Instance.ElapsedTime);

        Commands.Tap("Help/Close");
        Commands.Wait(1);
        Assert.Equal(1f, Time.timeScale);
        // The range of 0.5 to 1 s allows for time lost around closing the help during the
        // one-second wait.
        Assert.InRange(GameManager.Instance.ElapsedTime, 0.5f, 1f);

        Play(GameMode.SimpleParking, "level1");
        // Help appears only the first time; a second play of level1 opens without it.
        Assert.Null(GameObject.Find("Help"));
    }

    [Fact]
    public void PauseMenuHoldsTheLevelStillWhileOpen()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level1");
        Commands.Tap("GameMenu/Pause");
        Commands.Wait(3);
        Assert.Equal(0f, Time.timeScale);
        Commands.Tap("PauseMenu/Resume");
        Commands.Wait(1);
        // The three paused seconds add nothing: only the 0.1 s from Play and the 1 s after Resume
        // count, hence the range of 1 to 1.5 s.
        Assert.InRange(GameManager.Instance.ElapsedTime, 1f, 1.5f);
    }

    [Fact]
    public void StarsWonInALevelOpenTheCongratulationsThere()
    {
        BootPastTutorial();
        // The run starts from a stored balance of 13 stars, which its won stars then add to.
        StoreManager.Instance.SetCurencyStarCount(13);
        Play(GameMode.SimpleParking, "level1");
        // Only the game scene's watcher opens it, not the one of the menu scene left before.
        int opened = 0;
        // Subscribed after the game scene has loaded; counting exactly one opening checks that
        // only a single watcher opens the menu.
        MenuManager.Instance.MenuOpen += menu => { if (menu.name == "StarUnlockCongratulations") opened++; };
        Run(5, "Success");
        Commands.Wait(0.5f);
        Assert.NotNull(GameObject.Find("GameScene/StarUnlockCongratulations"));
        Assert.Equal(1, opened);
    }

    [Fact]
    public void RetryAfterACrashRestartsTheLevel()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level1");
        Run(2, "Crashed");
        // The 3-second wait lets the end menu with the failure buttons appear before Retry is
        // tapped.
        Commands.Wait(3);
        GameManager first = GameManager.Instance;
        bool restarted = false;
        first.GameRestart += () => restarted = true;

        Commands.Tap("EndGameMenu/ButtonsFailure/Retry");
        Commands.Wait(0.5f);
        Assert.True(restarted);
        // Retry reloads the scene: a new GameManager, time running again, and elapsed time back
        // near zero.
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(GameManager.Instance.ElapsedTime, 0.1f, 0.5f);
    }

    [Fact]
    public void EveryThirdRetryOpensTheGameModeMenuWhoseClosingUndoesTheCountAndTheChoice()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level2");
        string key = PrefNamesInt.RetryCountSinceModePopup.ToString();
        Commands.Tap("LevelHud/Retry");
        Commands.Tap("LevelHud/Retry");
        // Each HUD retry adds one to the counter stored in PlayerPrefs; at two, nothing opens yet.
        Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.Null(GameObject.Find("GameMode"));

        Commands.Tap("LevelHud/Retry");
        Commands.Wait(0.5f);
        Assert.NotNull(GameObject.Find("GameMode"));
        // The third retry opens the game mode menu and resets the counter to 0.
        Assert.Equal(0, PlayerPrefs.GetInt(key));
        // The mode is changed here so the test can check that Close restores the mode and level
        // being played and does not count again.
        Chosen.GameMode = GameMode.RoofStunt;
        Commands.Tap("GameMode/Close");
        Commands.Wait(0.5f);
        Assert.Equal(0, PlayerPrefs.GetInt(key));
        Assert.Equal(GameMode.SimpleParking, Chosen.GameMode);
        Assert.Equal("level2", Chosen.LevelName);

        for (int i = 0; i < 3; i++) {
            Commands.Tap("LevelHud/Retry");
        }
        Commands.Wait(0.5f);
        Commands.Tap("GameMode/RoofLicense");
        // Picking a mode in the popup starts that mode's first level; RoofLicense plays in the
        // Harbour scene.
        Assert.Equal("game_Harbour", Application.loadedLevelName);
        Assert.Equal("level1", Chosen.LevelName);
    }

    [Fact]
    public void NextLevelButtonPlaysTheLevelAWonRunUnlocked()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level1");
        Run(5, "Success");
        Commands.Wait(3);
        Commands.Tap("EndGameMenu/ButtonsSuccess/Next");
        Assert.Equal("level2", Chosen.LevelName);
        // Winning level1 unlocks level2, which plays in the Desert scene.
        Assert.Equal("game_Desert", Application.loadedLevelName);
    }

    [Fact]
    public void LevelScoreGivesPointsByTimeAgainstTheTargetAndStarsByPoints()
    {
        BootPastTutorial();
        foreach (var run in new[] { new { time = 10f, stars = 3 }, new { time = 30f, stars = 2 }, new { time = 45f, stars = 1 } }) {
            Play(GameMode.SimpleParking, "level1");
            IScore score = Run(run.time, "Success");
            // Points are round(5000 × 20 / elapsed). For example, 10 s of play plus the 0.1 s from
            // Play gives round(100000 / 10.1) = 9901; the three runs get 3, 2 and 1 stars.
            Assert.Equal(Mathf.RoundToInt(5000 * 20 / GameManager.Instance.ElapsedTime), score.finalScore);
            Assert.Equal(run.stars, score.StarCount);
            // Only the first, 3-star run beats the stored score, so only it counts as a highscore.
            Assert.Equal(run.stars == 3, score.isHighscore);
        }
        Play(GameMode.SimpleParking, "level1");
        IScore crash = Run(5, "Crashed");
        Assert.Equal(0, crash.finalScore);
        Assert.Equal(0, crash.StarCount);
        // The crash neither scores nor overwrites the stored best, which keeps 3 stars and more
        // than 9000 points.
        Assert.Equal(3, Saved(GameMode.SimpleParking, 0).starCount);
        Assert.True(Saved(GameMode.SimpleParking, 0).scoreFinal > 9000);
    }

    [Fact]
    public void DriftScoreIsTheDriftPointsAndCollisionsOrSlownessCostStars()
    {
        BootPastTutorial();
        Play(GameMode.RoofDriftTraining, "level1");
        Commands.Drift("1234.4");
        IScore score = Run(10, "Success");
        // 1234.4 drift points become a final score of 1234.
        Assert.Equal(1234, score.finalScore);
        Assert.Equal(3, score.StarCount);
        Commands.Wait(3);
        Assert.Equal("1234", Text("EndGameMenu/ElementsSuccess/TimeScore"));

        Play(GameMode.RoofDriftTraining, "level1");
        Commands.Hit();
        // A single collision drops an otherwise equal run to 2 stars.
        Assert.Equal(2, Run(10, "Success").StarCount);

        Play(GameMode.RoofDriftTraining, "level1");
        // A 45-second run also drops to 2 stars, even with no collision.
        Assert.Equal(2, Run(45, "Success").StarCount);

        Play(GameMode.RoofDriftFreestyle, "level1");
        PointsManager.Instance.AddPoints(50);
        score = Run(10, "Success");
        Assert.Equal(50, score.finalScore);
        // In freestyle the 50 added points are the score, yet they earn no stars.
        Assert.Equal(0, score.StarCount);
    }

    [Fact]
    public void OnlyAWonRunUnlocksTheNextLevelAndItIsKept()
    {
        BootPastTutorial();
        Play(GameMode.SimpleParking, "level1");
        Run(5, "Crashed");
        Assert.False(GameManager.Instance.NextUnlocked);
        // A crash leaves level2 locked in the stored data.
        Assert.Equal(LevelState.Locked, Saved(GameMode.SimpleParking, 1).levelState);

        Play(GameMode.SimpleParking, "level1");
        Run(5, "Success");
        Assert.True(GameManager.Instance.NextUnlocked);
        // NextWasUnlocked is false on the first win because level2 was still locked before this
        // run.
        Assert.False(GameManager.Instance.NextWasUnlocked);
        // The first 3-star win adds its three stars to the stored count.
        Assert.Equal(3, StoreManagerStars());

        TestHost.Restart();
        Assert.Equal(LevelState.Gold, Saved(GameMode.SimpleParking, 0).levelState);
        Assert.Equal(LevelState.Unlocked, Saved(GameMode.SimpleParking, 1).levelState);
        Assert.Equal(LevelState.Locked, Saved(GameMode.SimpleParking, 2).levelState);
        // Winning here unlocks only within the mode, so RoofStunt level2 stays locked.
        Assert.Equal(LevelState.Locked, Saved(GameMode.RoofStunt, 1).levelState);

        Play(GameMode.SimpleParking, "level1");
        Run(5, "Success");
        Assert.True(GameManager.Instance.NextWasUnlocked);
        // Winning again with the same 3 stars adds none, and the count stays at 3.
        Assert.Equal(3, StoreManagerStars());

        Play(GameMode.SimpleParking, "level3");
        Run(5, "Success");
        // Winning level3 reports no next level unlocked.
        Assert.False(GameManager.Instance.NextUnlocked);
    }

    static int StoreManagerStars()
    {
        // Reads the stored star count straight from PlayerPrefs under its pref name.
        return PlayerPrefs.GetInt(PrefNamesInt.StarCount.ToString());
    }
}
