/*
 * Tests the store manager against Device.AppStore, where an item counts as paid only after
 * MarkPaidForTest. Covered are initialisation at boot, restore online and offline, purchases that
 * fail, find the item already owned or add a consumable pack, unlocks through the star count, and
 * which items the store screen lists. During a restore or a purchase, DragObserver blocks touches
 * until the result popup is answered with Commands.Popup; restore also keeps the screen dimmed
 * until then. Tests that mark items paid clear them in finally, so later tests start with nothing
 * owned.
 */
using System;
using System.Collections.Generic;
using IAP;
using UnityEngine;
using Xunit;

/// <summary>The in-app store: init, restore, purchases against the unpaid App Store, star unlocks.</summary>
public class StoreTests
{
    static LevelState SecondParkingLevel()
    {
        // Index 1 picks the second level; its state shows whether levels were unlocked.
        return LevelScoreDataManager.Instance.LoadModeScores(GameMode.SimpleParking, GameDifficulty.Easy, VehicleType.DefaultVehicle)[1].levelState;
    }

    [Fact]
    public void StoreIsInitialisedAtStart()
    {
        string boot = TestHost.Capture(() => TestHost.Boot());
        Assert.Contains("initialising in-apps", boot);
        Assert.True(StoreManager.Instance.IsInitialized);
    }

    [Fact]
    public void RestoreLocksTheScreenUntilItsPopupIsAnswered()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Store");
        Commands.Wait(0.5f);
        // The whole restore, with the activity view shown and hidden around the store's answer,
        // completes inside this one tap; only the popup stays open.
        string restore = TestHost.Capture(() => Commands.Tap("Store/Restore"));
        Assert.Contains("ActivityView: shown", restore);
        Assert.Contains("AppStore: restore found 0 purchases", restore);
        Assert.Contains("Popup: Restore complete", restore);
        Assert.Contains("ActivityView: hidden", restore);
        // The activity view is already gone, yet touches stay blocked and the dimmer on while the
        // popup waits.
        Assert.True(DragObserver.Instance.BlockTouches);
        Assert.True(Dimmer.Instance.renderer.enabled);

        Commands.Popup("OK");
        Commands.Wait(0.5f);
        // Answering OK and waiting half a second releases both.
        Assert.False(DragObserver.Instance.BlockTouches);
        Assert.False(Dimmer.Instance.renderer.enabled);
    }

    [Fact]
    public void RestoreOfflineFailsInItsPopupAndTouchesWaitForIt()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Store");
        Commands.Wait(0.5f);
        // Set after the boot, which turns reachability on, so only this restore sees the phone
        // offline.
        EngineHost.InternetReachable = false;
        string restore = TestHost.Capture(() => Commands.Tap("Store/Restore"));
        Assert.Contains("Popup: Restore failed", restore);
        Assert.Contains("ActivityView: hidden", restore);
        // This close tap has no effect because touches stay blocked while the failure popup is
        // open; the store is still there.
        Commands.Tap("Store/Close");
        Assert.True(GameObject.Find("Store") != null);

        Commands.Popup("OK");
        Commands.Wait(0.5f);
        Commands.Tap("Store/Close");
        Commands.Wait(0.5f);
        Assert.Null(GameObject.Find("Store"));
    }

    [Fact]
    public void PurchaseOfUnownedItemEndsUnpaidInTheFailPopup()
    {
        TestHost.Boot();
        string failed = null;
        Action<string> onFail = id => failed = id;
        // The event lives on the singleton across tests, so the handler is removed in finally.
        StoreManager.Instance.InAppPurchuaseFail += onFail;
        try {
            StoreManager.Instance.TryPurchuase(IAPItemID.iap_car2);
            // Touches are blocked as soon as the purchase starts, before the store answers during
            // the next 0.1 s wait.
            Assert.True(DragObserver.Instance.BlockTouches);
            string answer = TestHost.Capture(() => Commands.Wait(0.1f));
            Assert.Contains("AppStore: buy iap_car2: payment failed", answer);
            Assert.Contains("Popup: Purchase failed | The purchase was not completed. [OK]", answer);
            Assert.Equal("iap_car2", failed);
            // A failed purchase leaves the item not owned.
            Assert.False(StoreManager.Instance.ItemPurchuaseCheck(IAPItemID.iap_car2));

            Commands.Popup("OK");
            Assert.False(DragObserver.Instance.BlockTouches);
        } finally {
            StoreManager.Instance.InAppPurchuaseFail -= onFail;
        }
    }

    [Fact]
    public void OwnedItemRaisesAlreadyDoneWithoutABuy()
    {
        TestHost.Boot();
        Device.AppStore.MarkPaidForTest("iap_car3");
        string done = null;
        Action<string> onDone = id => done = id;
        StoreManager.Instance.InAppPurchuaseAlreadyDone += onDone;
        try {
            string output = TestHost.Capture(() => {
                // With the item already paid and true as the second argument, the call raises
                // InAppPurchuaseAlreadyDone and shows its popup without sending a buy.
                StoreManager.Instance.TryPurchuase(IAPItemID.iap_car3, true);
                Commands.Wait(0.1f);
            });
            Assert.Equal("iap_car3", done);
            Assert.DoesNotContain("AppStore: buy", output);
            Assert.Contains("Popup: Already purchased | You already own this item.", output);
            // Unlike a failed purchase, this path leaves touches free even with its popup open.
            Assert.False(DragObserver.Instance.BlockTouches);
        } finally {
            StoreManager.Instance.InAppPurchuaseAlreadyDone -= onDone;
            Device.AppStore.ClearForTest();
        }
    }

    [Fact]
    public void PaidDeluxeUnlocksAllLevelsWhenRestored()
    {
        TestHost.Boot();
        // Locked before the restore, so the later check shows the restore unlocked it.
        Assert.Equal(LevelState.Locked, SecondParkingLevel());
        Device.AppStore.MarkPaidForTest("iap_deluxe");
        try {
            StoreManager.Instance.Restore();
            Commands.Wait(0.1f);
            Commands.Popup("OK");
            // The deluxe item unlocks levels beyond simple parking: every roof license level on
            // hard must be unlocked too.
            Assert.All(LevelScoreDataManager.Instance.LoadModeScores(GameMode.RoofLicense, GameDifficulty.Hard, VehicleType.DefaultVehicle),
                level => Assert.NotEqual(LevelState.Locked, level.levelState));
            Assert.NotEqual(LevelState.Locked, SecondParkingLevel());
        } finally {
            Device.AppStore.ClearForTest();
        }
    }

    [Fact]
    public void PaidConsumableAddsItsPackToTheStoredCount()
    {
        TestHost.Boot();
        // The game ships no consumable: this test sells fuel in packs of 5.
        IAPStoreData.consumablePackSize[IAPItemID.iap_extraFuel] = 5;
        Device.AppStore.MarkPaidForTest("iap_extraFuel");
        try {
            PlayerPrefs.SetInt("iap_extraFuel", 3);
            string output = TestHost.Capture(() => {
                StoreManager.Instance.TryPurchuase(IAPItemID.iap_extraFuel);
                Commands.Wait(0.1f);
            });
            Assert.Contains("AppStore: buy iap_extraFuel: purchased", output);
            Assert.Contains("Popup: Thank you!", output);
            // A stored 3 plus one pack of 5 gives 8: the purchase adds to the PlayerPrefs count
            // under the item's id rather than replacing it.
            Assert.Equal(8, StoreManager.Instance.GetConsumableItemsCount(IAPItemID.iap_extraFuel));
            Commands.Popup("OK");
        } finally {
            IAPStoreData.consumablePackSize.Remove(IAPItemID.iap_extraFuel);
            Device.AppStore.ClearForTest();
        }
    }

    [Fact]
    public void StarsUnlockAnItemOnlyWhenCrossingUpAndOpenTheCongratulations()
    {
        TestHost.Boot();
        List<IAPItemID> unlocked = new List<IAPItemID>();
        Action<IAPItemID> onUnlock = unlocked.Add;
        StoreManager.Instance.ItemUnlockedWithStars += onUnlock;
        try {
            StoreManager.Instance.SetCurencyStarCount(14);
            // At 14 stars nothing has unlocked and no congratulations screen exists.
            Assert.Null(GameObject.Find("StarUnlockCongratulations"));
            StoreManager.Instance.SetCurencyStarCount(15);
            StoreManager.Instance.SetCurencyStarCount(20);
            StoreManager.Instance.SetCurencyStarCount(10);
            StoreManager.Instance.SetCurencyStarCount(12);
            // Only the step from 14 to 15 unlocked car2; rising to 20, dropping to 10 and climbing
            // to 12 without reaching 15 raised nothing more.
            Assert.Equal(new[] { IAPItemID.iap_car2 }, unlocked);
            // The star count is stored as last set, including when it goes down.
            Assert.Equal(12, PlayerPrefs.GetInt("StarCount"));
            // The congratulations screen appears only after a wait, not inside the call that
            // crossed the threshold.
            Commands.Wait(0.5f);
            Assert.NotNull(GameObject.Find("StarUnlockCongratulations"));
        } finally {
            StoreManager.Instance.ItemUnlockedWithStars -= onUnlock;
        }
    }

    [Fact]
    public void StoreShowsItemsOwnedOrReachableWithStars()
    {
        TestHost.Boot();
        // With 30 stars and only car5 paid, the store must list car2, track2 and car5 but not
        // car3.
        PlayerPrefs.SetInt("StarCount", 30);
        Device.AppStore.MarkPaidForTest("iap_car5");
        try {
            Commands.Tap("MainMenu/Store");
            Assert.NotNull(GameObject.Find("Store/Items/iap_car2"));
            Assert.NotNull(GameObject.Find("Store/Items/iap_track2"));
            Assert.NotNull(GameObject.Find("Store/Items/iap_car5"));
            Assert.Null(GameObject.Find("Store/Items/iap_car3"));
        } finally {
            Device.AppStore.ClearForTest();
        }
    }

    [Fact]
    public void UnlockAllLevelsCommandWorksOnlyOnceTheItemIsOwned()
    {
        TestHost.Boot();
        Commands.Tap("MainMenu/Store");
        Commands.Wait(0.5f);
        Commands.Tap("Store/UnlockAllLevels");
        // Before the item is owned, the tap leaves levels locked.
        Assert.Equal(LevelState.Locked, SecondParkingLevel());

        // Marking the item paid is enough; no purchase or restore call is needed before the
        // command works.
        Device.AppStore.MarkPaidForTest("iap_level_all");
        try {
            Commands.Tap("Store/UnlockAllLevels");
            Assert.NotEqual(LevelState.Locked, SecondParkingLevel());
        } finally {
            Device.AppStore.ClearForTest();
        }
    }
}
