/*
 * Exercises the menu system of the booted menu scene: menus opened as popups or in place of the
 * current one, sliding placements, back navigation, toggle and state buttons, dimmers and raw
 * touch input. Tests tap buttons through Commands and move time on with Commands.Wait, waiting 0.3
 * s for a menu animation to finish. Events subscribes to MenuManager's four open and close events
 * and returns the list they fill. Touch feeds a single touch at a world point and steps one frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Menus, their button commands and the touch input, through the menu scene's buttons.</summary>
public class MenuTests
{
    static Menu MenuNamed(string name)
    {
        return MenuManager.Instance.GetMenu(name);
    }

    static List<string> Events()
    {
        List<string> log = new List<string>();
        // The handlers stay on the MenuManager after the call, and each call adds another set of
        // them.
        MenuManager.Instance.MenuOpen += m => log.Add("open " + m.name);
        MenuManager.Instance.MenuOpened += m => log.Add("opened " + m.name);
        MenuManager.Instance.MenuClose += m => log.Add("close " + m.name);
        MenuManager.Instance.MenuClosed += m => log.Add("closed " + m.name);
        return log;
    }

    static void Touch(Vector3 world, TouchPhase phase)
    {
        // The world point is turned into screen coordinates with the drag observer's camera, so
        // the touch lands where the object is drawn.
        Vector3 screen = DragObserver.Instance.Cam.WorldToScreenPoint(world);
        EngineHost.SetTouch(0, new Vector2(screen.x, screen.y), phase);
        EngineHost.Frame();
    }

    [Fact]
    public void OpenMenuCommandsOpenAsPopupOnTopOrInsteadOfTheCurrentMenu()
    {
        TestHost.Boot();
        List<string> log = Events();
        Commands.Tap("MainMenu/Info");
        Assert.True(MenuNamed("Info").IsAnimating);
        // Open fires at once while the menu animates; Opened comes only once the animation has
        // finished.
        Assert.Equal(new[] { "open Info" }, log);
        Commands.Wait(0.3f);
        Assert.Equal(new[] { "open Info", "opened Info" }, log);
        Assert.Equal(Menu.MenuState.Open, MenuNamed("Info").CurrentMenuState);
        // Info opens as a popup, so MainMenu stays the current menu.
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);

        Commands.Tap("MainMenu/News");
        Commands.Wait(0.3f);
        // News is also a popup, so both it and MainMenu stay active.
        Assert.True(MenuNamed("News").gameObject.activeSelf && MenuNamed("MainMenu").gameObject.activeSelf);
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);

        Commands.Tap("MainMenu/About");
        Commands.Wait(0.3f);
        // About replaces the current menu, so MainMenu is closed and deactivated.
        Assert.False(MenuNamed("MainMenu").gameObject.activeSelf);
        Assert.Equal(Menu.MenuState.Closed, MenuNamed("MainMenu").CurrentMenuState);
        Assert.Equal("About", MenuManager.Instance.CurrentMenu.name);
    }

    [Fact]
    public void OpenMenuWithPlacementSlidesTheMenusInAndOutOfTheScreenInRealTime()
    {
        TestHost.Boot();
        // With the time scale at 0, the slide can only finish if it runs on real time.
        Time.timeScale = 0;
        Commands.Tap("MainMenu/Extras");
        // On the first frame, Extras starts off to the right and MainMenu has begun moving left.
        Assert.True(MenuNamed("Extras").transform.position.x > 7.5f);
        Assert.True(MenuNamed("MainMenu").transform.position.x < 0);
        Commands.Wait(0.3f);
        Assert.Equal(Vector3.zero, MenuNamed("Extras").transform.position);
        Assert.Equal(Vector3.zero, MenuNamed("MainMenu").transform.position);
        Assert.False(MenuNamed("MainMenu").gameObject.activeSelf);
        Assert.Equal("Extras", MenuManager.Instance.CurrentMenu.name);
    }

    [Fact]
    public void CloseMenuCommandIsIgnoredWhileTheMenuAnimates()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Info");
        // A Close tapped while Info is still opening is dropped, so Info ends up open.
        Commands.Tap("Info/Close");
        Commands.Wait(0.3f);
        Assert.Equal(Menu.MenuState.Open, MenuNamed("Info").CurrentMenuState);
        Commands.Tap("Info/Close");
        // Right after a Close that is accepted, the state still reads Open while the closing
        // animation runs.
        Assert.Equal(Menu.MenuState.Open, MenuNamed("Info").CurrentMenuState);
        Commands.Wait(0.3f);
        Assert.Equal(Menu.MenuState.Closed, MenuNamed("Info").CurrentMenuState);
        Assert.False(MenuNamed("Info").gameObject.activeSelf);
    }

    [Fact]
    public void MenuBackReturnsToThePreviousCurrentMenu()
    {
        TestHost.Boot();
        // Back with no earlier menu leaves MainMenu as the current menu.
        Commands.Tap("TopBar/Back");
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
        Commands.Tap("MainMenu/About");
        Commands.Wait(0.3f);
        Commands.Tap("TopBar/Back");
        // During the back transition, About slides out to the right.
        Assert.True(MenuNamed("About").transform.position.x > 0);
        Commands.Wait(0.3f);
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
        Assert.False(MenuNamed("About").gameObject.activeSelf);
        Commands.Tap("TopBar/Back");
        Commands.Wait(0.3f);
        // A second Back after returning to MainMenu stays on it.
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
    }

    [Fact]
    public void MenuBackStillReturnsAfterItReopenedAMenuThatWasOpen()
    {
        TestHost.Boot();
        Commands.Tap("TopBar/HelpToggle");
        Commands.Wait(0.3f);
        Commands.Tap("TopBar/HelpToggle");
        Commands.Wait(0.3f);
        // Help was opened and closed by its toggle before this Back; the later About followed by
        // Back must still return to MainMenu.
        Commands.Tap("TopBar/Back");
        Commands.Wait(0.3f);
        Commands.Tap("MainMenu/About");
        Commands.Wait(0.3f);
        Commands.Tap("TopBar/Back");
        Commands.Wait(0.3f);
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
        Assert.False(MenuNamed("About").gameObject.activeSelf);
    }

    [Fact]
    public void ToggleCommandsOpenAndCloseTheirMenuAndFollowItsOpeningElsewhere()
    {
        TestHost.Boot();
        SwitchButton help = GameObject.Find("TopBar/HelpToggle").GetComponent<SwitchButton>();
        SwitchButton news = GameObject.Find("TopBar/NewsToggle").GetComponent<SwitchButton>();
        Commands.Tap("TopBar/HelpToggle");
        Commands.Wait(0.3f);
        Assert.True(help.State);
        Assert.Equal("Help", MenuManager.Instance.CurrentMenu.name);
        Commands.Tap("TopBar/HelpToggle");
        Commands.Wait(0.3f);
        // The second tap closes Help and makes MainMenu current again.
        Assert.False(help.State || MenuNamed("Help").gameObject.activeSelf);
        Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);

        Commands.Tap("MainMenu/News");
        // Opening News from a menu button sets its toggle at once, before the animation ends.
        Assert.True(news.State);
        Commands.Wait(0.3f);
        Commands.Tap("TopBar/NewsToggle");
        Commands.Wait(0.3f);
        // The toggle then closes News even though another button opened it.
        Assert.False(news.State || MenuNamed("News").gameObject.activeSelf);
        Assert.True(MenuNamed("MainMenu").gameObject.activeSelf);
    }

    [Fact]
    public void SwitchObjectCommandShowsTheObjectOfTheState()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Extras");
        Commands.Wait(0.3f);
        Commands.Tap("Extras/Lights");
        Assert.NotNull(GameObject.Find("Lights/On"));
        Assert.Null(GameObject.Find("Lights/Off"));
        Commands.Tap("Extras/Lights");
        // The off state shows the Off child with its caption and takes On out of the shown scene.
        Assert.Contains("Lights/Off \"LIGHTS OFF\"", TestHost.Capture(Commands.Show));
        Assert.DoesNotContain("Lights/On", TestHost.Capture(Commands.Show));
    }

    /// <summary>
    /// Records each state change as last&gt;new, so the test can check the order of changes and
    /// that they wait for the button delay.
    /// </summary>
    class StateLog : StateControlCommand
    {
        public List<string> changes = new List<string>();

        protected override void HandleControllStateChange(int state, int lastState)
        {
            changes.Add(lastState + ">" + state);
        }
    }

    [Fact]
    public void StateControlStepsAfterTheDelayButtonsDelayAndShowsItsStateChild()
    {
        TestHost.Boot();
        GameObject layouts = null, next = null, previous = null;
        EngineHost.Build(() => {
            // The three layout children make states 0 to 2, and only the child of the current
            // state is found active.
            layouts = new GameObject("Layouts", typeof(EnablingStateControll), typeof(StateLog));
            for (int i = 0; i < 3; i++) {
                Scenes.Child(layouts, "Layout" + i);
            }
            GameObject arrows = new GameObject("Arrows");
            next = Scenes.MenusButton<DelayButton>(arrows, "Next", -2, 4.5f);
            previous = Scenes.MenusButton<DelayButton>(arrows, "Previous", 0.5f, 4.5f);
            next.AddComponent<ChangeSteeringLayoutButtonCommand>().steeringControll = layouts.GetComponent<EnablingStateControll>();
            ChangeSteeringLayoutButtonCommand back = previous.AddComponent<ChangeSteeringLayoutButtonCommand>();
            back.steeringControll = layouts.GetComponent<EnablingStateControll>();
            back.direction = ChangeSteeringLayoutButtonCommand.ChangeDirection.Decrease;
        });
        Assert.NotNull(GameObject.Find("Layouts/Layout0"));
        Commands.Tap("Arrows/Next");
        // The pressed arrow shows frame 1 and nothing has changed yet; 0.25 s later the frame is
        // back to 0 and the step has happened.
        Assert.Equal(1, next.GetComponent<exSpriteAnimation>().frame);
        Assert.Empty(layouts.GetComponent<StateLog>().changes);
        Commands.Wait(0.25f);
        Assert.Equal(0, next.GetComponent<exSpriteAnimation>().frame);
        Assert.NotNull(GameObject.Find("Layouts/Layout1"));
        Assert.Null(GameObject.Find("Layouts/Layout0"));
        Commands.Tap("Arrows/Previous");
        // The two quick taps within one delay make a single step back, giving the changes 0>1 then
        // 1>0.
        Commands.Tap("Arrows/Previous");
        Commands.Wait(0.4f);
        Assert.Equal(new[] { "0>1", "1>0" }, layouts.GetComponent<StateLog>().changes);
        Commands.Tap("Arrows/Previous");
        Commands.Wait(0.4f);
        // Previous from state 0 wraps around to the last layout, 2.
        Assert.NotNull(GameObject.Find("Layouts/Layout2"));
    }

    [Fact]
    public void OpenUrlCommandOpensTheTrimmedAddress()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/About");
        Commands.Wait(0.3f);
        // Carriage returns are removed so the check holds for either line ending, and the trailing
        // newline shows the address was trimmed.
        Assert.Contains("OpenURL: http://www.example.com/game\n", TestHost.Capture(() => Commands.Tap("About/Website")).Replace("\r", ""));
    }

    [Fact]
    public void AnimatedButtonPlaysItsAnimationAndPresses()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Extras");
        Commands.Wait(0.3f);
        exSpriteAnimation animation = GameObject.Find("Extras/Bounce").GetComponent<exSpriteAnimation>();
        Assert.False(animation.isPlaying);
        Commands.Tap("Extras/Bounce");
        Assert.True(animation.isPlaying);
        Assert.Equal("Bounce", animation.clip);
        // Besides playing its Bounce clip, the press opens the Info menu.
        Assert.True(MenuNamed("Info").gameObject.activeSelf);
    }

    [Fact]
    public void CaptionDelayButtonShowsItsTextAndPressesAfterItsDelayInRealTime()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Extras");
        Commands.Wait(0.3f);
        Assert.Contains("Extras/Rate/Caption \"RATE US\"", TestHost.Capture(Commands.Show));
        Time.timeScale = 0;
        // With the time scale at 0 the tap opens nothing at once; the address opens after the 0.25
        // s delay, counted in real time.
        Assert.DoesNotContain("OpenURL", TestHost.Capture(() => Commands.Tap("Extras/Rate")));
        Assert.Contains("OpenURL: http://www.example.com/rate", TestHost.Capture(() => Commands.Wait(0.25f)));
    }

    [Fact]
    public void DimmersFadeWithTheMenusTheyListAndCanBlockTouches()
    {
        TestHost.Boot();
        Mesh dim = GameObject.Find("Dimmer").GetComponent<MeshFilter>().sharedMesh;
        Mesh background = GameObject.Find("Background").GetComponent<MeshFilter>().sharedMesh;
        Dimmer.Instance.EnableDimm(true);
        Commands.Tap("MainMenu/Info");
        // While the dimmer blocks touches, tapping Info opens nothing.
        Assert.False(MenuNamed("Info").gameObject.activeSelf);
        Dimmer.Instance.DisableDimm(true);
        Commands.Wait(0.3f);
        Assert.Equal(0f, dim.colors[0].a);

        Commands.Tap("MainMenu/Info");
        Commands.Wait(0.05f);
        // Partway through the fade the alpha lies between 0 and 0.5, and a fully opened menu
        // brings it to 0.5.
        Assert.InRange(dim.colors[0].a, 0.01f, 0.49f);
        Commands.Wait(0.3f);
        Assert.Equal(0.5f, dim.colors[3].a);
        Commands.Tap("Info/Close");
        Commands.Wait(0.3f);
        Assert.Equal(0f, dim.colors[0].a);
        // On close the dim fades back to 0 and its renderer is switched off.
        Assert.False(Dimmer.Instance.renderer.enabled);

        MenuManager.Instance.EnableMenu("Settings");
        Commands.Wait(0.3f);
        // Settings fades the background to 0.6 instead, compared to three decimals.
        Assert.Equal(0.6f, background.colors[0].a, 3);
        MenuManager.Instance.DisableMenu("Settings");
        Commands.Wait(0.3f);
        Assert.Equal(0f, background.colors[0].a);
    }

    [Fact]
    public void ADragLongerThanTheButtonsDistanceIsNoPress()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Extras");
        Commands.Wait(0.3f);
        GameObject bounce = GameObject.Find("Extras/Bounce");
        Vector3 at = bounce.transform.position;
        Touch(at, TouchPhase.Began);
        // A 1.6 world-unit drag goes past the button's distance, so the press animation plays but
        // Info does not open.
        Touch(at + new Vector3(1.6f, 0, 0), TouchPhase.Moved);
        Touch(at + new Vector3(1.6f, 0, 0), TouchPhase.Ended);
        Assert.True(bounce.GetComponent<exSpriteAnimation>().isPlaying);
        Assert.False(MenuNamed("Info").gameObject.activeSelf);
    }

    [Fact]
    public void ADisabledButtonRaisesNoPress()
    {
        TestHost.Boot();
        // Disabling only the Button component is enough to keep the tap from opening Info.
        GameObject.Find("MainMenu/Info").GetComponent<Button>().enabled = false;
        Commands.Tap("MainMenu/Info");
        Assert.False(MenuNamed("Info").gameObject.activeSelf);
    }
}
