/*
 * Tests replay recording through the plugin manager across a level run. Recording starts with the
 * level on a capable phone, pauses with the pause menu, stops at the finish and starts again on a
 * restart. It is skipped in the tutorial and on a low-spec phone. The tests also check that the
 * end game menu's play and share buttons carry the level, mode name and final score, and that the
 * replay thumbnail falls back to a default texture when its file is missing.
 */
using Settings;
using UnityEngine;
using Xunit;

/// <summary>The replay video of a level run: recording, pausing, playing, sharing, its thumbnail.</summary>
public class VideoTests
{
    static void StartLevel()
    {
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        // One second lets the scene load and the level begin, so the recording state is settled
        // before the checks.
        Commands.Wait(1);
    }

    [Fact]
    public void LevelOnAFastPhoneIsRecordedPausedWithThePauseMenuAndStoppedAtTheFinish()
    {
        TestHost.Boot();
        StartLevel();
        Assert.True(PluginManager.IsDuringRecordingVideo());

        Commands.Tap("GameMenu/Pause");
        Commands.Wait(0.5f);
        Assert.True(PluginManager.IsRecordingVideoPaused());
        Commands.Tap("PauseMenu/Resume");
        Commands.Wait(0.5f);
        Assert.False(PluginManager.IsRecordingVideoPaused());
        Assert.True(PluginManager.IsDuringRecordingVideo());

        Commands.Finish("Success");
        // Finishing stops the recording without any wait.
        Assert.False(PluginManager.IsDuringRecordingVideo());
    }

    [Fact]
    public void RestartStopsTheRecordingAndTheNewRunIsRecorded()
    {
        TestHost.Boot();
        StartLevel();
        string log = TestHost.Capture(() => { GameManager.Instance.RestartLevel(); Commands.Wait(1); });
        // The stop line must be printed before the new start line, so the old recording has ended
        // before the new one begins.
        Assert.True(log.IndexOf("Everyplay: recording stopped") < log.IndexOf("Everyplay: recording started"));
        Assert.True(PluginManager.IsDuringRecordingVideo());
    }

    [Fact]
    public void TutorialAndSlowPhonesAreNotRecorded()
    {
        TestHost.Boot();
        GameSettings.Instance.levelSettings.GameMode = GameMode.Tutorial;
        StartLevel();
        Assert.False(PluginManager.IsDuringRecordingVideo());

        GameSettings.Instance.levelSettings.GameMode = GameMode.SimpleParking;
        // System info lowered from the 2 and 1024 set at start to 1 and 512 is enough for no
        // recording to start.
        EngineHost.SetSystemInfo(1, 512);
        StartLevel();
        Assert.False(PluginManager.IsDuringRecordingVideo());
    }

    [Fact]
    public void PlayAndShareButtonsShowTheLastRecordingWithLevelModeAndScore()
    {
        TestHost.Boot();
        GameSettings.Instance.levelSettings.GameMode = GameMode.RoofStunt;
        StartLevel();
        Commands.Finish("Success");
        Commands.Wait(1);
        // Level 1 and the name Stunt go with the roof stunt mode; the score is read back from the
        // game, so the text matches whatever the run scored.
        string metadata = "level=1 level_name=Stunt score=" + GameManager.Instance.CurrentScoreData.scoreFinal;
        Assert.NotEqual(0, GameManager.Instance.CurrentScoreData.scoreFinal);
        // Both button names must give the same output.
        foreach (string button in new[] { "PlayVideoReplay", "PlayVideoReply" }) {
            Assert.Matches("Everyplay: playing the last recording \\([0-9.]+ s\\) " + metadata, TestHost.Capture(() => Commands.Tap("EndGameMenu/" + button)));
        }
        foreach (string button in new[] { "ShareVideoReplay", "ShareVideoReply" }) {
            Assert.Matches("Everyplay: sharing the last recording \\([0-9.]+ s\\) " + metadata, TestHost.Capture(() => Commands.Tap("EndGameMenu/" + button)));
        }
    }

    [Fact]
    public void VideoReplaysButtonOpensTheVideoManager()
    {
        GameCenterTests.BootToMainMenu();
        Assert.Contains("Everyplay: video manager shown", TestHost.Capture(() => Commands.Tap("MainMenu/VideoReplays")));
    }

    [Fact]
    public void ThumbnailGoesOnTheMaterialOrTheDefaultTextureOnAnError()
    {
        TestHost.Boot();
        StartLevel();
        Material mat = GameObject.Find("ReplayThumbnail").GetComponent<LoadVideoReplayThumbnail>().mat;
        // The texture name comes from the recording's thumbnail file and ends in a number.
        Assert.Matches("everyplay-.*-thumbnail[0-9]+\\.png", mat.mainTexture.name);

        // A missing file makes the load fail, and the material gets the default texture instead.
        PluginManager.LoadThumbnailFromFile("/nonexistent/thumbnail.png");
        Assert.Equal("VideoReplayDefault", mat.mainTexture.name);
    }
}
