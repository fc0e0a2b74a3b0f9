/*
 * Tests the game's bridge to the phone's services through the plugin manager. They cover remote
 * parameters read at start and read again on return from background, native popups whose presses
 * reach PopupButtonClickEvent subscribers, BackFromBackgroundEvent, the hash that depends on local
 * parameters, and how the parameter helpers treat missing or malformed values. Most tests boot
 * through TestHost, drive the game with Commands and read its printed output through
 * TestHost.Capture.
 */
using UnityEngine;
using Xunit;

/// <summary>The phone's services: the plugin manager's config, native popups, background.</summary>
public class PlatformTests
{
    [Fact]
    public void RemoteConfigIsReadAtStartAndVipSwitchIsCheckedAgainOnForeground()
    {
        string start = TestHost.Capture(() => TestHost.Boot());
        Assert.Contains("PluginManager: ready with", start);
        Assert.DoesNotContain("OFF IN PLUGIN MANAGER", start);

        // Overwriting VIP_CLUB after boot means only the foreground check, not the start, can see
        // the switch turned off.
        PlatformPluginManager.Instance.RemoteParameters["VIP_CLUB"] = new PMXmlValue(PMXmlValueType.standard, "FALSE");
        string back = TestHost.Capture(() => { Commands.Execute("background"); Commands.Execute("foreground"); });
        Assert.Contains("OFF IN PLUGIN MANAGER", back);
    }

    [Fact]
    public void PopupPressReachesTheWaitingCode()
    {
        TestHost.Boot();
        string pressed = null;
        AdActionString handler = label => pressed = label;
        // The event is static, so the handler is removed in finally; otherwise it would keep
        // receiving presses in later tests.
        PluginManager.PopupButtonClickEvent += handler;
        try {
            string shown = TestHost.Capture(() => PluginManager.ShowPopup("Title", "Message", "OK"));
            Assert.Contains("Popup: Title | Message [OK]", shown);
            Commands.Execute("popup OK");
            Assert.Equal("OK", pressed);

            // The update popup's own buttons end it and are never forwarded; "Update Now" opens the
            // store page of the local "appId".
            pressed = null;
            PluginManager.ShowPopup("Update", "New version", "Wait", "Update Now");
            string update = TestHost.Capture(() => Commands.Execute("popup Update Now"));
            Assert.Contains("OpenURL: https://itunes.apple.com/app?id=100000001", update);
            Assert.Null(pressed);
        } finally {
            PluginManager.PopupButtonClickEvent -= handler;
        }
    }

    [Fact]
    public void ComingBackFromBackgroundRaisesBackFromBackgroundEvent()
    {
        TestHost.Boot();
        int raised = 0;
        AdAction handler = () => raised++;
        PluginManager.BackFromBackgroundEvent += handler;
        try {
            Commands.Execute("background");
            // Going to background alone raises nothing; the count rises once, on the return to
            // foreground.
            Assert.Equal(0, raised);
            Commands.Execute("foreground");
            Assert.Equal(1, raised);
        } finally {
            PluginManager.BackFromBackgroundEvent -= handler;
        }
    }

    [Fact]
    public void FastHashFollowsLocalParametersOnceReady()
    {
        // A reset without a boot leaves the plugin manager unready, so the hash cannot use local
        // parameters or the device id and must give this fixed digest.
        EngineHost.Reset();
        Assert.False(PluginManager.IsPluginManagerReady);
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", FastHash.GenerateFastUniqueHash("hello"));

        TestHost.Boot();
        Assert.True(PluginManager.IsPluginManagerReady);
        // USE_UDID_TO_HASH=TRUE, UPDATE_VERSION_BELOW_1_4=FALSE: the phone's id joins the text.
        Assert.Equal(FastHash.Md5Sum("score" + SystemInfo.deviceUniqueIdentifier), FastHash.GenerateFastUniqueHash("score"));
    }

    [Fact]
    public void RemoteIntArraySkipsEmptyAndNonNumericEntries()
    {
        TestHost.Boot();
        // Entries are split on semicolons: " 2" still parses despite its space, while "x" and the
        // empty entry are dropped, leaving 1, 2, 3.
        PlatformPluginManager.Instance.RemoteParameters["END_GAME_AD_INTERVAL"] = new PMXmlValue(PMXmlValueType.standard, "1; 2;x;;3");
        Assert.Equal(new[] { 1, 2, 3 }, PluginManagerUtil.GetRemoteParamIntArray("END_GAME_AD_INTERVAL"));
        // An absent parameter yields null here, unlike the string getters in the next test, which
        // give "".
        Assert.Null(PluginManagerUtil.GetRemoteParamIntArray("NO_SUCH_PARAMETER"));
    }

    [Fact]
    public void MissingParameterReadsAsEmpty()
    {
        TestHost.Boot();
        Assert.Equal("", PluginManager.GetRemoteParameter("NO_SUCH_PARAMETER"));
        Assert.Equal("", PluginManager.GetLocalParameter("NO_SUCH_PARAMETER"));
    }

    [Fact]
    public void BrokenXmlCallsTheFailDelegate()
    {
        string failed = null;
        bool loaded = false;
        // The text stops before its closing tags, so parsing fails: the load delegate is never
        // called and the fail delegate gets the name passed as the second argument.
        XmlLoadSystem.Parse("<iospluginmanager><VIP_CLUB>TRUE", "iospluginmanager", p => loaded = true, path => failed = path);
        Assert.False(loaded);
        Assert.Equal("iospluginmanager", failed);
    }
}
