/*
 * Boots the game with TestHost, drives it with Commands and checks AdNetwork's log lines and its
 * BannerVisible flag. xUnit makes a new instance for each test and disposes it afterwards, so
 * AppStore.ClearForTest runs after every test and an item marked paid in one test is not still
 * owned in the next. The store's lock is started with Restore and ended by pressing the first
 * button of the restoreSuccess popup.
 */
using System;
using Device;
using IAP;
using UnityEngine;
using Xunit;

/// <summary>Ads: the more-games page and the banner around the store's screen lock.</summary>
public class AdTests : IDisposable
{
    public void Dispose()
    {
        AppStore.ClearForTest();
    }

    [Fact]
    public void MoreGamesButtonShowsTheMoreGamesPage()
    {
        TestHost.Boot();
        // CoreTests shows that with TutorialCompleted set, the next start opens the menu scene
        // instead of menuTutorial, and that is the scene where the MoreGames button is tapped.
        PlayerPrefs.SetInt("TutorialCompleted", 1);
        TestHost.Restart();
        string log = TestHost.Capture(() => Commands.Execute("tap MoreGames"));
        Assert.Contains("AdNetwork: more games shown", log);
        Assert.Contains("AdNetwork: more games closed", log);
    }

    [Fact]
    public void BannerIsHiddenWhileTheStoreLocksTheScreenAndBackAfter()
    {
        TestHost.Boot();
        StoreManager.Instance.Restore();
        // The banner is already hidden right after Restore is called, before any game time has
        // run.
        Assert.False(AdNetwork.BannerVisible);
        Commands.Execute("wait 0.1");
        // The restore is ended only after 0.1 s of game time, by pressing the restoreSuccess
        // popup's first button; the banner is back right after that press.
        Commands.Execute("popup " + PopupContent.restoreSuccess.buttons[0]);
        Assert.True(AdNetwork.BannerVisible);
    }

    [Fact]
    public void NoBannerWhileAnAdLockingItemIsOwned()
    {
        TestHost.Boot();
        // With iap_no_ads marked paid before the restore, ending the lock must not bring the
        // banner back.
        AppStore.MarkPaidForTest(IAPItemID.iap_no_ads.ToString());
        StoreManager.Instance.Restore();
        Commands.Execute("wait 0.1");
        string log = TestHost.Capture(() => Commands.Execute("popup " + PopupContent.restoreSuccess.buttons[0]));
        // This checks that the capture did see the press, so the missing "banner shown" line is
        // not just the result of an empty log.
        Assert.Contains("Popup: pressed", log);
        Assert.DoesNotContain("AdNetwork: banner shown", log);
        Assert.False(AdNetwork.BannerVisible);
    }
}
