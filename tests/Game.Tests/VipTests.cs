/*
 * Runs the VIP club flow against a local game server on a free port, with the game's host name
 * mapped to it through UNITY_HOST_MAP for each test and unmapped afterwards. The club menu opens
 * from the third start, takes an email address, sends it to the server and records completion in
 * the DoneVIP preference. The tests cover a bad address, a failed send, skipping, and each
 * condition that keeps the menu closed on return from background.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The VIP club against the game's server stand-in, with the shipped remote config.</summary>
public class VipTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own server, stopped in
    /// Dispose.
    /// </summary>
    readonly GameServer server = new GameServer(true);
    readonly int port;

    public VipTests()
    {
        // Binding to port 0 lets the system choose a free port, which is read and released so the
        // server can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server.Start(port);
        // This mapping replaces the default TestHost would set, which sends requests to a port
        // where they are refused.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "www.gamestudio.example=127.0.0.1:" + port);
    }

    public void Dispose()
    {
        // Clearing the variable lets the next start fall back to TestHost's default mapping.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        server.Stop();
    }

    static bool Open(string menu)
    {
        return MenuManager.Instance.GetMenu(menu).CurrentMenuState == Menu.MenuState.Open;
    }

    /// <summary>Starts the phone the given number of times, the first on fresh PlayerPrefs.</summary>
    static void Starts(int count)
    {
        TestHost.Boot();
        // With count 3, Boot is the first start and two restarts follow, each after a one-second
        // wait so the previous start finishes first.
        for (int i = 1; i < count; i++) {
            Commands.Wait(1);
            TestHost.Restart();
        }
        Commands.Wait(1);
    }

    static int DoneVip()
    {
        return PlayerPrefs.GetInt(PrefNamesInt.DoneVIP.ToString());
    }

    [Fact]
    public void VipOpensFromTheThirdStartAndSendsAGoodAddressOnce()
    {
        Starts(2);
        // After two starts the menu stays closed; the third start opens it.
        Assert.False(Open("VIP"));
        TestHost.Restart();
        Commands.Wait(1);
        Assert.True(Open("VIP"));
        Button send = GameObject.Find("VIP/Send").GetComponent<Button>();

        Commands.Tap("VIP/Mail");
        Assert.Contains("Incorrect email", TestHost.Capture(() => Commands.Type("not an address")));
        // Send is disabled for a bad address, so the tap below sends nothing.
        Assert.False(send.enabled);
        Commands.Popup("OK");
        Commands.Tap("VIP/Send");
        Assert.Empty(server.VipEmails);

        Commands.Tap("VIP/Mail");
        Commands.Type("player@mail.example.org");
        Assert.True(send.enabled);
        // The shown text is cut to its first 17 characters plus three dots, while the full address
        // is what gets sent.
        Assert.Equal("player@mail.examp...", GameObject.Find("VIP/Mail").GetComponent<exSpriteFont>().text);
        Commands.Tap("VIP/Send");
        Commands.Wait(1);
        Assert.Equal(new[] { "player@mail.example.org" }, server.VipEmails);
        // DoneVIP set to 1 after a good send keeps the menu closed on the next start.
        Assert.Equal(1, DoneVip());
        Assert.False(Open("VIP"));
        Assert.True(Open("VIPThanks"));

        TestHost.Restart();
        Commands.Wait(1);
        Assert.False(Open("VIP"));
    }

    [Fact]
    public void ASendThatFailsEndsTheScreenAndTheNextSendGoesThrough()
    {
        Starts(3);
        Commands.Tap("VIP/Mail");
        Commands.Type("player@mail.example.org");
        // With the server stopped, the send fails, yet the thanks screen still opens, no exception
        // is raised and DoneVIP stays 0.
        server.Stop();
        Commands.Tap("VIP/Send");
        Commands.Wait(1);
        Assert.Empty(EngineHost.Exceptions);
        Assert.True(Open("VIPThanks"));
        Assert.Equal(0, DoneVip());

        server.Start(port);
        // Because DoneVIP stayed 0, returning from background opens the menu again, with the
        // address typed earlier still in place for this send.
        Assert.True(CheckAgain());
        Commands.Tap("VIP/Send");
        Commands.Wait(1);
        Assert.Equal(new[] { "player@mail.example.org" }, server.VipEmails);
        Assert.Equal(1, DoneVip());
    }

    [Fact]
    public void SkipClosesTheClubForGood()
    {
        Starts(3);
        Assert.True(Open("VIP"));
        Commands.Tap("VIP/Skip");
        Commands.Wait(0.5f);
        Assert.False(Open("VIP"));
        // Skipping also sets DoneVIP, which keeps the menu from opening again.
        Assert.Equal(1, DoneVip());
        Assert.Empty(server.VipEmails);
    }

    /// <summary>The check again on coming back from background; whether the menu opened.</summary>
    static bool CheckAgain()
    {
        Commands.Execute("background");
        Commands.Execute("foreground");
        Commands.Wait(1);
        return Open("VIP");
    }

    [Fact]
    public void NothingOpensOfflineWithVipClubOffOrTheServerNotInviting()
    {
        Starts(3);
        Commands.Tap("VIP/Skip");
        Commands.Wait(0.5f);
        // Deleting the key makes the club eligible again, so each condition below is the only
        // thing keeping the menu closed.
        PlayerPrefs.DeleteKey(PrefNamesInt.DoneVIP.ToString());

        EngineHost.InternetReachable = false;
        Assert.False(CheckAgain());
        EngineHost.InternetReachable = true;
        PlatformPluginManager.Instance.RemoteParameters["VIP_CLUB"] = new PMXmlValue(PMXmlValueType.standard, "FALSE");
        Assert.Contains("OFF IN PLUGIN MANAGER", TestHost.Capture(() => Assert.False(CheckAgain())));
        PlatformPluginManager.Instance.RemoteParameters["VIP_CLUB"] = new PMXmlValue(PMXmlValueType.standard, "TRUE");
        // With the server not inviting, nothing opens; restoring the invite opens it, showing the
        // other conditions were cleared.
        server.VipInvites = false;
        Assert.False(CheckAgain());
        server.VipInvites = true;
        Assert.True(CheckAgain());
    }
}
