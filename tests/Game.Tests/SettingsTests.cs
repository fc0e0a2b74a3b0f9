/*
 * Taps the settings menu's controls and checks the effect in the printed sound output, in each
 * switch's State, and in PlayerInput and SteeringOptionsManager. Tests then restart with
 * PlayerPrefs kept, to show each choice was saved. OpenSettings either boots fresh or restarts,
 * and in both cases ends with the menu open after a short wait. The last test skips the menu and
 * feeds on-screen control values to the car in the game scene.
 */
using UnityEngine;
using Xunit;

/// <summary>The settings menu: sound and music, gearshift, steering hand and layout.</summary>
public class SettingsTests
{
    /// <summary>A first start past the tutorial, the settings menu open.</summary>
    static void OpenSettings(bool firstStart = true)
    {
        // A fresh boot clears PlayerPrefs, so only a test's first call may use it; later calls
        // pass false to keep what the test saved.
        if (firstStart) {
            TestHost.Boot();
            Commands.Wait(0.5f);
        } else {
            TestHost.Restart();
        }
        Commands.Tap("MainMenu/Settings");
        Commands.Wait(0.5f);
    }

    static bool On(string name)
    {
        // Reads the state the switch shows, found by its path under the open Settings object.
        return GameObject.Find("Settings/" + name).GetComponent<SwitchButton>().State;
    }

    static string PlayedSound()
    {
        // Plays the button sound and returns just its trimmed printed line; the volume in it
        // follows the sound switch.
        return TestHost.Capture(() => AudioManager.Instance.Play(Sound.Button)).Trim();
    }

    [Fact]
    public void AudioSwitchesAndSlidersChangeTheVolumeAndTheChangeSurvivesARestart()
    {
        OpenSettings();
        Assert.Equal("audio: play Button at volume 1", PlayedSound());
        Commands.Tap("Settings/Sound");
        Assert.Equal("audio: play Button at volume 0", PlayedSound());
        // The middle of the music slider: 0.5 of its 0..0.8.
        Assert.Contains("audio: MenuMusic volume 0.4", TestHost.Capture(() => Commands.Tap("Settings/MusicSlider")));

        // The restart keeps PlayerPrefs, so menu music at 0.4 and the button at 0 show both audio
        // choices were stored.
        string start = TestHost.Capture(TestHost.Restart);
        Assert.Contains("audio: play MenuMusic (loop) at volume 0.4", start);
        Assert.Equal("audio: play Button at volume 0", PlayedSound());
        OpenSettings(false);
        Assert.False(On("Sound"));
        Assert.True(On("Music"));
        // Reopening the menu leaves the stored sound choice as it was.
        Assert.Equal("audio: play Button at volume 0", PlayedSound());
        Commands.Tap("Settings/Sound");
        Assert.Equal("audio: play Button at volume 1", PlayedSound());
    }

    [Fact]
    public void GearshiftSwitchSetsManualReverse()
    {
        OpenSettings();
        Assert.False(PlayerInput.Instance.ManualReverse);
        Commands.Tap("Settings/Gearshift");
        Assert.True(PlayerInput.Instance.ManualReverse);
        OpenSettings(false);
        // Manual reverse is still on after a restart, so the choice is saved and not only set on
        // PlayerInput.
        Assert.True(PlayerInput.Instance.ManualReverse);
    }

    [Fact]
    public void SteeringSwitchesShowTheSavedChoiceKeepOneOnAndSaveItPerSetup()
    {
        OpenSettings();
        Assert.True(On("HandRight") && !On("HandLeft") && On("Type0"));
        Commands.Tap("Settings/HandLeft");
        Commands.Tap("Settings/Type2");
        // Tapping Type2 turned Type0 off: the type switches keep exactly one on, as the two hand
        // switches do.
        Assert.True(!On("HandRight") && On("HandLeft"));
        Assert.True(!On("Type0") && !On("Type1") && On("Type2"));

        // Each steering setup keeps its own hand and type: switching to Boat shows the Boat
        // values, left hand and type 1, not the Car choices just made.
        SteeringOptionsManager.Instance.SetSteeringSetup(SteeringSetupName.Boat);
        Assert.True(On("HandLeft") && On("Type1") && !On("Type2"));
        Commands.Tap("Settings/HandRight");

        OpenSettings(false);
        // The chosen setup survives the restart, and Car still holds the left hand and type 2 set
        // before Boat was chosen.
        Assert.Equal(SteeringSetupName.Boat, SteeringOptionsManager.Instance.CurrentSteeringSetup.name);
        Assert.True(On("HandRight") && !On("HandLeft") && On("Type1"));
        SteeringOptionsManager.Instance.SetSteeringSetup(SteeringSetupName.Car);
        Assert.True(!On("HandRight") && On("HandLeft") && On("Type2"));
        Assert.Equal(SteeringHand.Left, SteeringOptionsManager.Instance.steeringHand);
        Assert.Equal(2, SteeringOptionsManager.Instance.steeringType);
    }

    [Fact]
    public void ChangeSteeringLayoutButtonsStepTheLayoutAfterTheirDelay()
    {
        OpenSettings();
        Assert.NotNull(GameObject.Find("Settings/Layouts/Layout0"));
        Commands.Tap("Settings/LayoutNext");
        // The layout changes only after a delay: right after the tap Layout0 is still shown, and
        // 0.3 s later Layout1 has replaced it.
        Assert.NotNull(GameObject.Find("Settings/Layouts/Layout0"));
        Commands.Wait(0.3f);
        Assert.NotNull(GameObject.Find("Settings/Layouts/Layout1"));
        Commands.Tap("Settings/LayoutPrevious");
        Commands.Wait(0.3f);
        Commands.Tap("Settings/LayoutPrevious");
        Commands.Wait(0.3f);
        // Two steps back from Layout1 end on Layout2 with Layout0 gone, so stepping back from
        // Layout0 wraps around to Layout2.
        Assert.NotNull(GameObject.Find("Settings/Layouts/Layout2"));
        Assert.Null(GameObject.Find("Settings/Layouts/Layout0"));
    }

    [Fact]
    public void OnScreenControlsDriveThePlayerInput()
    {
        TestHost.Boot();
        UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
        Commands.Control("Throttle 0.7");
        Commands.Control("Steer -0.5");
        Commands.Wait(0.1f);
        CubeCarController car = GameObject.Find("Vehicle").GetComponent<CubeCarController>();
        // Throttle and steer reach the car unchanged within 0.1 s, and the brake stays at zero
        // because none was given.
        Assert.Equal(new[] { 0.7f, 0f, -0.5f }, new[] { car.throttle, car.breaks, car.steer });
    }
}
