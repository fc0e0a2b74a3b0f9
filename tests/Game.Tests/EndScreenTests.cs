/*
 * Plays level 1 of simple parking through PlayLevel, ends it with Commands.Finish("Success") or
 * ("Crashed"), and reads the end menu's labels from the exSpriteFont texts under EndGameMenu.
 * Sounds are checked through the "audio: play" lines in the captured log. Every call to PlayLevel
 * boots the game again, so two plays in one test are separate runs. The last test points the
 * game's server host at a GameServer on this machine through UNITY_HOST_MAP.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Settings;
using UnityEngine;
using Xunit;

/// <summary>The end of a level: the end menu's results, sounds, ranks, comments and world bests.</summary>
public class EndScreenTests
{
    /// <summary>Level 1 of simple parking (target 20 s), help already seen, driven for some seconds.</summary>
    static void PlayLevel(float seconds, Action saved = null)
    {
        TestHost.Boot();
        // The callback runs after the boot and before the level loads, so the scores it saves are
        // the ones the end screen reads.
        if (saved != null) saved();
        // The cached world best list is static, so it is cleared to keep a list fetched in an
        // earlier test from being used.
        BestScoresHelper.bestScoresList = null;
        PlayerPrefs.SetInt(PrefNamesInt.WasHelpOpened.ToString(), 1);
        LevelSettings settings = GameSettings.Instance.levelSettings;
        settings.GameMode = GameMode.SimpleParking;
        settings.GameDifficulty = GameDifficulty.Easy;
        settings.VehicleType = VehicleType.DefaultVehicle;
        settings.LevelName = "level1";
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Commands.Wait(0.5f + seconds);
    }

    static string Text(string path)
    {
        return GameObject.Find("EndGameMenu/" + path).GetComponent<exSpriteFont>().text;
    }

    [Fact]
    public void SuccessShowsTimesScoresCareerTotalsStarsAndSounds()
    {
        // Level 2 of the mode was driven before: 20 s, 1000 points.
        PlayLevel(12, () => {
            // Index 1 is level 2; index 0 is the level 1 that is about to be played.
            var levels = LevelScoreDataManager.Instance.LoadModeScores(GameMode.SimpleParking, GameDifficulty.Easy, VehicleType.DefaultVehicle);
            levels[1].time = 20;
            levels[1].scoreFinal = 1000;
            LevelScoreDataManager.Instance.SaveModeScores(GameMode.SimpleParking, GameDifficulty.Easy, VehicleType.DefaultVehicle, levels);
        });

        // Five seconds of capture after the finish cover the whole end animation, so every star
        // sound and the highscore sound fall inside it.
        string end = TestHost.Capture(() => { Commands.Finish("Success"); Commands.Wait(5); });
        float time = GameManager.Instance.ElapsedTime;
        int score = GameManager.Instance.Score.finalScore;
        // Twelve seconds against a 20 s target gives three stars.
        Assert.Equal(3, GameManager.Instance.Score.StarCount);
        Assert.Equal(StringUtils.TimeFormater(time), Text("Time"));
        Assert.Equal("00:20.00", Text("TargetTime"));
        // Level 1 had no earlier result, so the personal bests are this run's own time and score.
        Assert.Equal(StringUtils.TimeFormater(time), Text("PersonalBest"));
        Assert.Equal(score.ToString(), Text("PersonalBestScore"));
        Assert.Equal(score.ToString(), Text("ElementsSuccess/TimeScore"));
        // The career totals add level 2's saved 20 s and 1000 points to this run, which gives time
        // + 20 and score + 1000.
        Assert.Equal(StringUtils.TimeFormater(time + 20), Text("CareerBestTime"));
        Assert.Equal((score + 1000).ToString(), Text("CareerBest"));
        Assert.Equal("SIMPLEPARKING: LEVEL 1", Text("LevelName"));
        Assert.NotNull(GameObject.Find("EndGameMenu/ElementsSuccess/Star3"));
        Assert.NotNull(GameObject.Find("EndGameMenu/ButtonsSuccess/Next"));
        Assert.Null(GameObject.Find("EndGameMenu/ButtonsFailure"));
        Assert.Null(GameObject.Find("EndGameMenu/ElementsFailure"));
        // Contains checks only that each sound played, not the order in which they played.
        foreach (string sound in new[] { "Star1", "Star2", "Star3", "Highscore", "Star4" }) {
            Assert.Contains("audio: play " + sound, end);
        }
        // The time scale is 0 once the end screen is up.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void CrashShowsFailSignYouCrashedAndFailureElements()
    {
        PlayLevel(3);
        string end = TestHost.Capture(() => { Commands.Finish("Crashed"); Commands.Wait(4); });
        GameObject sign = GameObject.Find("EndGameMenu/ElementsFailure/FailSign");
        Assert.NotNull(sign);
        // After 4 s the fail sign has reached full scale and full opacity.
        Assert.Equal(Vector3.one, sign.transform.localScale);
        Assert.Equal(1f, sign.GetComponent<exSprite>().color.a);
        Assert.Equal("YOU CRASHED", Text("ElementsFailure/YouCrashed"));
        Assert.Contains("audio: play Fail", end);
        Assert.Null(GameObject.Find("EndGameMenu/ElementsSuccess"));
        Assert.NotNull(GameObject.Find("EndGameMenu/ButtonsFailure/Retry"));
        Assert.Null(GameObject.Find("EndGameMenu/ButtonsSuccess"));
    }

    [Fact]
    public void WorldRanksFillTheRankLabels()
    {
        PlayLevel(12);
        Commands.Finish("Success");
        Commands.Wait(1);
        // One second after the finish, before any rank answer has arrived, both labels show "1".
        Assert.Equal("1", Text("WorldRanks/WorldRank"));
        Assert.Equal("1", Text("WorldRanks/TimeRank"));

        string scoreBoard = LeaderboardManager.Instance.GetCurrentLeaderboardID(true);
        string timeBoard = LeaderboardManager.Instance.GetCurrentLeaderboardID(false);
        PluginManager.OnGetWorldRankSucesfull("100000", scoreBoard);
        PluginManager.OnGetWorldRankSucesfull("99999", timeBoard);
        // An answer of 100000 is shown as "100k+", while 99999 is shown as it is, so the cut is at
        // 100000.
        Assert.Equal("100k+", Text("WorldRanks/WorldRank"));
        Assert.Equal("99999", Text("WorldRanks/TimeRank"));
        // A non-numeric answer for the time board alone sets both labels to "N/A".
        PluginManager.OnGetWorldRankSucesfull("unknown", timeBoard);
        Assert.Equal("N/A", Text("WorldRanks/WorldRank"));
        Assert.Equal("N/A", Text("WorldRanks/TimeRank"));
    }

    [Fact]
    public void CommentsFollowTheTimeAndTheScore()
    {
        PlayLevel(12);
        Commands.Finish("Success");
        // The comments are read with no wait after Finish. Twelve seconds with success gives the
        // top comments; 40 s ending in a crash gives "GOOD PACE" and no score.
        Assert.Equal("LIGHTNING FAST!", GameObject.Find("EndScreen/TimeComment").GetComponent<exSpriteFont>().text);
        Assert.Equal("PERFECT!", GameObject.Find("EndScreen/TotalComment").GetComponent<exSpriteFont>().text);

        PlayLevel(40);
        Commands.Finish("Crashed");
        Assert.Equal("GOOD PACE", GameObject.Find("EndScreen/TimeComment").GetComponent<exSpriteFont>().text);
        Assert.Equal("NO SCORE THIS TIME", GameObject.Find("EndScreen/TotalComment").GetComponent<exSpriteFont>().text);
    }

    [Fact]
    public void SecondFinishDuringTheAnimationStartsNoOther()
    {
        PlayLevel(12);
        Commands.Finish("Success");
        // The second finish comes 0.3 s into the end animation of the first.
        Commands.Wait(0.3f);
        string second = TestHost.Capture(() => { Commands.Finish("Crashed"); Commands.Wait(5); });
        Assert.DoesNotContain("CALLING END GAME", second);
        Assert.DoesNotContain("audio: play Fail", second);
        // The success screen keeps the first run's score, and no failure elements appear.
        Assert.Equal(GameManager.Instance.Score.finalScore.ToString(), Text("ElementsSuccess/TimeScore"));
        Assert.Null(GameObject.Find("EndGameMenu/ElementsFailure"));
    }

    [Fact]
    public void LevelLoadStopsTheAnimation()
    {
        PlayLevel(12);
        Commands.Finish("Success");
        Commands.Wait(0.3f);
        // Retry is tapped in the middle of the animation. The sounds that are still to come must
        // not play after the level reloads.
        string after = TestHost.Capture(() => { Commands.Tap("EndGameMenu/ButtonsSuccess/Retry"); Commands.Wait(5); });
        Assert.Contains("LEVEL LOADED", after);
        Assert.DoesNotContain("audio: play Star", after);
        Assert.DoesNotContain("audio: play Lowscore", after);
        Assert.Null(GameObject.Find("EndGameMenu"));
        // The reload sets the time scale back to 1 from the end screen's 0.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WorldBestsComeFromTheServerAndBetterScoresGoToIt()
    {
        // Port 0 makes the system choose a free port. The probe is stopped so that GameServer can
        // listen on that same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // False makes checkVip.php answer "FALSE".
        GameServer server = new GameServer(false);
        server.Start(port);
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "www.gamestudio.example=127.0.0.1:" + port);
        try {
            PlayLevel(12);
            string level = BestScoresHelper.CurrentLevelKey;
            // Seeds the server with a best of 10.5 s and 100 points under this level's key.
            server.Scores.Add(new GameServer.ScoreEntry { Level = level, Time = 10.5f, Score = 100 });
            // The first end screen only asks for the list; its world bests stay N/A.
            Commands.Finish("Success");
            Commands.Wait(5);
            Assert.Equal("N/A", Text("WorldBestTime"));
            // After 5 s the list has arrived, even though this end screen still shows N/A.
            Assert.NotNull(BestScoresHelper.bestScoresList);

            int own = GameManager.Instance.Score.finalScore;
            Commands.Tap("EndGameMenu/ButtonsSuccess/Retry");
            // The second run lasts about 15 s, slower than the seeded 10.5 s, so the world best
            // time stays "00:10.50".
            Commands.Wait(15);
            Commands.Finish("Success");
            Commands.Wait(5);
            Assert.Equal("00:10.50", Text("WorldBestTime"));
            // The first run's score beat the seeded 100, and it was sent to the server under the
            // current level's key.
            Assert.Equal(own.ToString(), Text("WorldBestDrift"));
            GameServer.ScoreEntry sent = server.Scores.Find(s => s.Score == own);
            Assert.Equal(level, sent.Level);
        } finally {
            // This runs even when an assert fails, so later tests are not sent to this port.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
            server.Stop();
        }
    }
}
