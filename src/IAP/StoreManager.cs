/*
 * Manages in-app purchases, restores, consumable counts and star-based unlocks through one lazily
 * created StoreManager that wraps the PluginManager store calls. The constructor subscribes to the
 * plugin's purchase, restore and init events, so store replies arrive in the handlers here, which
 * show popups, update PlayerPrefs and re-raise public events for game code. A purchase starts in
 * TryPurchuase, which locks the screen and stores the popups to use. The later success or fail
 * handler shows the matching popup and subscribes a one-shot button listener that unlocks the
 * screen. Star totals and consumable counts live in PlayerPrefs, keyed by a pref name or by the
 * item's enum name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace IAP
{
    public class StoreManager {

        /// <summary>
        /// Created on first access. Creating it is what subscribes to the plugin events, so store
        /// callbacks that arrive before anything touches Instance have no handler here.
        /// </summary>
        public static StoreManager Instance
        {
            get
            {
                if (instance == null) 
                {
                    instance = new StoreManager();
                }

                return instance;
            }
        }

        #region IAP Purchase triggers

        /// <summary>
        /// Each event is raised through the matching On... method below, which does nothing when
        /// there are no subscribers. String arguments are item ids, except that a fail raised from
        /// a popup button click carries the button text.
        /// </summary>
        public event Action<string> InAppPurchuaseSuccess;
        public event Action<string> InAppPurchuaseFail;
        public event Action<string> InAppPurchuaseAlreadyDone;
        public event Action RestoreSuccess;
        public event Action RestoreFail;
        public event Action<IAPItemID> ItemUnlockedWithStars;
        public event Action<string> ConsumableUsed;
        public event Action<string> ConsumablePurchased;

        #endregion
        
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Set true by TryPurchuase and false by Restore. It gates only the success popup; the fail
        /// popup is always shown.
        /// </summary>
        private bool showPurchuasePopups;

        /// <summary>
        /// The two totals let SetCurencyStarCount detect a requirement being crossed upward between
        /// two consecutive updates.
        /// </summary>
        private int previousStarCount;
        private int currentStarCount;

        /// <summary>
        /// Chosen by the latest TryPurchuase call and used later by the asynchronous success and
        /// fail handlers.
        /// </summary>
        PopupContent currentPopupFail;
        PopupContent currentPopupSuccess;
        PopupContent currentPopupQuestion;
        /// <summary>
        /// The request of the latest TryPurchuase; ShowPopup reads its display name when building
        /// messages.
        /// </summary>
        PurchuaseReques currentPurchuaseRequest;


        #region Singleton

        static StoreManager instance;

        public StoreManager () 
        {
            // Reads the saved star total, which also seeds currentStarCount, so the first
            // SetCurencyStarCount compares against the stored value.
            previousStarCount = GetCurencyStarCount();

            PluginManager.PurchaseSucesfullEvent += HandlePluginManagerPurchaseInappSucesfullEvent;
            PluginManager.PurchaseFailEvent += HandlePluginManagerPurchaseInappFailEvent;

            PluginManager.RestoreInappsSuccessfullEvent += HandlePluginManagerRestoreInappsSuccessfullEvent;
            PluginManager.RestoreInappsFailEvent += HandlePluginManagerRestoreInappsFailEvent;

            PluginManager.InitInappsSuccessfullEvent += HandlePluginManagerInitInappsSuccessfullEvent;

        }

        #endregion

        #region Initialization
        /// <summary>
        /// Registers every IAPItemID name with the plugin. IsInitialized turns true only when the
        /// plugin's init-success event arrives, so calls made before that reach the plugin again.
        /// </summary>
        public void InitInApps()
        {
            if(!IsInitialized)
            {
                string[] iapItemIDs = Enum.GetNames(typeof(IAPItemID));

                PluginManager.InitInapps(iapItemIDs);

            }
        }

        void HandlePluginManagerInitInappsSuccessfullEvent()
        {
            IsInitialized = true;
        }
        #endregion

        #region Restore
        /// <summary>
        /// Shows the restore result popup and keeps the screen dimmed until its button is clicked,
        /// through the one-shot DisableScreenLockAfterPopup. The activity view shown by Restore is
        /// hidden here.
        /// </summary>
        void HandlePluginManagerRestoreInappsSuccessfullEvent ()
        {
            PluginManager.ShowPopup(PopupContent.restoreSuccess.title, PopupContent.restoreSuccess.message, PopupContent.restoreSuccess.buttons);
            PluginManager.PopupButtonClickEvent += DisableScreenLockAfterPopup;

            EtceteraWrapper.HideActivityView();

            OnRestoreSuccess();
        }

        /// <summary>
        /// Mirrors the success handler with the fail popup and the RestoreFail event.
        /// </summary>
        void HandlePluginManagerRestoreInappsFailEvent ()
        {
            PluginManager.ShowPopup(PopupContent.restoreFail.title, PopupContent.restoreFail.message, PopupContent.restoreFail.buttons);
            PluginManager.PopupButtonClickEvent += DisableScreenLockAfterPopup;


            EtceteraWrapper.HideActivityView();

            OnRestoreFail();
        }

        #endregion

        #region Stars

        /// <summary>
        /// Saves the new total, then fires ItemUnlockedWithStars for each not-yet-purchased item
        /// whose requirement lies in (previous, current]. Example: with a requirement of 30, going
        /// from 25 to 32 fires, because 25 &lt; 30 and 32 ≥ 30. A later change from 32 to 35 does
        /// not fire again, and lowering the total never fires.
        /// </summary>
        public void SetCurencyStarCount (int value)
        {
            PlayerPrefs.SetInt(PrefNamesInt.StarCount.ToString(), value);

            previousStarCount = currentStarCount;
            currentStarCount = value;

            foreach (var starRequirement in IAPStoreData.starRequirements)
            {
                Debug.LogWarning("-----> PrevStars: " + previousStarCount + " currentStarCount: " + currentStarCount + " starsNeeded: " + starRequirement.Value);

                Debug.LogWarning("----> itemPuchaseCheck: " + this.ItemPurchuaseCheck(starRequirement.Key));

                if (!this.ItemPurchuaseCheck(starRequirement.Key) && previousStarCount < starRequirement.Value && currentStarCount >= starRequirement.Value)
                {
                    Debug.LogWarning("----> DURNY TEKST");
                    this.OnItemUnlockedWithStars(starRequirement.Key);
                }
            }
        }

        /// <summary>
        /// Also refreshes currentStarCount, so SetCurencyStarCount measures the next change from
        /// this value. A missing pref reads as 0.
        /// </summary>
        public int GetCurencyStarCount ()
        {
            currentStarCount = PlayerPrefs.GetInt(PrefNamesInt.StarCount.ToString());
            return currentStarCount;
        }

        /// <summary>
        /// Sums starCount over the saved scores of one mode, difficulty and vehicle; an empty list
        /// gives 0. This total is separate from the PlayerPrefs total above.
        /// </summary>
        public int GetCurrentStarCount(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType)
        {
            List<LevelScoreData> levelScoreList = LevelScoreDataManager.Instance.LoadModeScores(gameMode, gameDifficulty, vehicleType);
            int starCount = 0;
            for (int i = 0; i < levelScoreList.Count; i++)
            {
                starCount = starCount + levelScoreList[i].starCount;
            }
            return starCount;
        }

        /// <summary>
        /// Returns -1 for items with no star requirement, so callers can tell an item not
        /// unlockable by stars from a real threshold.
        /// </summary>
        public int GetRequiredStarCount (IAPItemID itemID)
        {
            int requiredStarCount;
            
            if (IAPStoreData.starRequirements.TryGetValue(itemID, out requiredStarCount))
            {
                return requiredStarCount;
            }
            
            return -1;
        }
        #endregion

        #region Show popup

        /// <summary>
        /// Holds the item id and display name of the purchase in progress.
        /// </summary>
        private class PurchuaseReques
        {
            public string iapID;
            public string iapDisplaName;

            public PurchuaseReques(string iapID, string iapDisplayName)
            {
                this.iapID = iapID;
                this.iapDisplaName = iapDisplayName;
            }

            public PurchuaseReques():this(string.Empty, string.Empty){}
        }

        /// <summary>
        /// Builds the message through content.GetPopupMessage with the current request's display
        /// name, so currentPurchuaseRequest must be set.
        /// </summary>
        void ShowPopup (PopupContent content)
        {
            PluginManager.ShowPopup (content.title, content.GetPopupMessage(this.currentPurchuaseRequest.iapDisplaName), content.buttons);
        }
        #endregion

        #region Purchuase events

        /// <summary>
        /// The plugin reported a failed purchase. This hides the spinner, shows the fail popup
        /// chosen by TryPurchuase and unlocks the screen when its button is clicked.
        /// </summary>
        void HandlePluginManagerPurchaseInappFailEvent (string value)
        {
            EtceteraWrapper.HideActivityView();
            ShowPopup(currentPopupFail);
            PluginManager.PopupButtonClickEvent += DisableScreenLockAfterPopup;

            OnInAppPutchuaseFail(value);
        }

        /// <summary>
        /// The plugin reported a bought item, and the deluxe item also unlocks all levels.
        /// InAppPurchuaseSuccess is raised before a consumable's count grows, so its subscribers
        /// still see the old count; ConsumablePurchased comes after the update.
        /// </summary>
        void HandlePluginManagerPurchaseInappSucesfullEvent (string value)
        {
            Debug.Log("ZUBRIK IAP:IAP " + value + " BOUGHT!!!");


            if (value == IAPItemID.iap_deluxe.ToString())
            {
                this.UnlockAllLevels();
            }

            // False after Restore, so in that case there is no success popup and no unlock
            // subscription.
            if (showPurchuasePopups)
            {
                EtceteraWrapper.HideActivityView();
                ShowPopup(currentPopupSuccess);
                PluginManager.PopupButtonClickEvent += DisableScreenLockAfterPopup;
            }

            OnInAppPurchaseSuccess(value);

            // Logic for Consumables
            if(IsConsumable(value))
            {
                // Adds one pack to the stored count: for example, 3 stored plus a pack of 5 saves
                // 8 under the item's id.
                int consumableItems = GetConsumableItemsCount(value);
                consumableItems = consumableItems + GetConsumablePackSize(value);
                PlayerPrefs.SetInt(value, consumableItems);

                OnConsumablePurchased(value);
            }
        }

        /// <summary>
        /// One-shot handler that removes itself on the first button click, so each shown popup
        /// unlocks the screen once, then restores the banner and dimmer.
        /// </summary>
        void DisableScreenLockAfterPopup(string button)
        {
            PluginManager.PopupButtonClickEvent -= DisableScreenLockAfterPopup;
            this.UnlockScreen();
        }
        #endregion


        #region Consumable logic
        public bool IsConsumable(IAPItemID iapID)
        {
            return IAPStoreData.consumablePackSize.ContainsKey(iapID);
        }

        /// <summary>
        /// Enum.IsDefined on a string matches enum names exactly, so an unknown id returns false
        /// here instead of making Enum.Parse throw. The string overloads below use the same guard.
        /// </summary>
        public bool IsConsumable(string iapID)
        {
            if (!Enum.IsDefined(typeof(IAPItemID), iapID))
            {
                return false;
            }

            return this.IsConsumable((IAPItemID) Enum.Parse(typeof(IAPItemID), iapID));
        }

        public int GetConsumableItemsCount(string iapID)
        {
            if (!Enum.IsDefined(typeof(IAPItemID), iapID))
            {
                return 0;
            }

            return GetConsumableItemsCount((IAPItemID) Enum.Parse(typeof(IAPItemID), iapID));
        }

        /// <summary>
        /// Reads the count stored under the enum name. Non-consumables and non-positive stored
        /// values give 0.
        /// </summary>
        public int GetConsumableItemsCount(IAPItemID iapID)
        {
            if (IsConsumable(iapID))
            {
                int count = PlayerPrefs.GetInt(iapID.ToString());
                if (count > 0)
                {
                    return count;
                }
                else
                {
                    return 0;
                }
            }

            return 0;
        }


        public int GetConsumablePackSize(string iapID)
        {
            if (!Enum.IsDefined(typeof(IAPItemID), iapID))
            {
                return 0;
            }

            return GetConsumablePackSize((IAPItemID) Enum.Parse(typeof(IAPItemID), iapID));
        }

        /// <summary>
        /// Gives 0 for items not listed as consumable, which also makes the purchase handler add
        /// nothing.
        /// </summary>
        public int GetConsumablePackSize(IAPItemID iapID)
        {
            int packSize;

            if (IAPStoreData.consumablePackSize.TryGetValue(iapID, out packSize))
            {
                return packSize;
            }

            return 0; 
        }

        /// <summary>
        /// Decrements and saves only while at least one item is left. At 0 nothing changes and no
        /// event is raised.
        /// </summary>
        public void UseConsumableItem(IAPItemID iapID)
        {
            int count = this.GetConsumableItemsCount(iapID);
            if (count > 0)
            {
                --count;

                PlayerPrefs.SetInt(iapID.ToString(), count);

                OnConsumableUsed(iapID.ToString());
            }
        }
        #endregion


        #region Logic
        public bool ItemPurchuaseCheck(IAPItemID iapID)
        {
            return ItemPurchuaseCheck(iapID.ToString(), false);
        }

        public bool ItemPurchuaseCheck(IAPItemID iapID, bool checkLocked)
        {
            return ItemPurchuaseCheck(iapID.ToString(), checkLocked);
        }

        public bool ItemPurchuaseCheck(string iapID)
        {
            return ItemPurchuaseCheck(iapID, false);
        }

        /// <summary>
        /// Consumables never count as owned, so TryPurchuase always lets them be bought again. With
        /// checkLocked set and the application initialized, the answer is the plugin's unlock
        /// state; otherwise it is whether the item was bought.
        /// </summary>
        public bool ItemPurchuaseCheck(string iapID, bool checkLocked)
        {
            if (IsConsumable(iapID)) 
            {
                return false;
            }

            if (checkLocked)
            {
                if (ApplicationInitialization.IsInitialized)
                {
                    return !PluginManager.IsInappLock(iapID);
                }
                else
                {
                    Debug.Log("ZUBRIK IAP: IS IAP " + iapID + " BOUGHT: " + PluginManager.IsInappBought(iapID));
                    return PluginManager.IsInappBought(iapID);
                }
            }
            else
            {
                Debug.Log("ZUBRIK IAP: IS IAP " + iapID + " BOUGHT: " + PluginManager.IsInappBought(iapID));
                return PluginManager.IsInappBought(iapID);
            }
        }



        /// <summary>
        /// Follows the same path as ItemPurchuaseCheck, but the bought case asks whether the item
        /// was bought for real money.
        /// </summary>
        public bool ItemRealPurchuaseCheck(string iapID, bool checkLocked)
        {
            if (IsConsumable(iapID))
            {
                return false;
            }

            if (checkLocked)
            {
                if (ApplicationInitialization.IsInitialized)
                {
                    return !PluginManager.IsInappLock(iapID);
                }
                else
                {
                    Debug.Log("ZUBRIK IAP: IS IAP " + iapID + " BOUGHT FOR REAL MONEY: " + PluginManager.InappBoughtForRealMoney(iapID));
                    return PluginManager.InappBoughtForRealMoney(iapID);
                }
            }
            else
            {
                Debug.Log("ZUBRIK IAP: IS IAP " + iapID + " BOUGHT FOR REAL MONEY: " + PluginManager.InappBoughtForRealMoney(iapID));
                return PluginManager.InappBoughtForRealMoney(iapID);
            }
        }
        #endregion

        #region Restore
        /// <summary>
        /// Dims the screen and shows the activity view. A restore handler later hides the view, and
        /// the click on its popup unlocks the screen.
        /// </summary>
        public void Restore ()
        { 
            // Suppresses success popups until the next TryPurchuase.
            showPurchuasePopups = false;

            PluginManager.RestoreInapps();
            LockScreen();
            EtceteraWrapper.ShowActivityView ();
        }
        #endregion

        #region Purchuase
        /// <summary>
        /// The shorter overloads fill in the default query, fail and success popups and convert the
        /// enum id to its name.
        /// </summary>
        public void TryPurchuase (IAPItemID iapID)
        {
            this.TryPurchuase(iapID, false);
        }

        public void TryPurchuase (IAPItemID iapID, bool informIfAlreadyPurchuased)
        {
            this.TryPurchuase (iapID.ToString(), informIfAlreadyPurchuased);
        }

        public void TryPurchuase (string iapID, bool informIfAlreadyPurchuased)
        {
            TryPurchuase (iapID, PopupContent.contentPurchuaseQuery, PopupContent.contentPurchuaseFail, PopupContent.contentPurchuaseSuccess, informIfAlreadyPurchuased);
        }

        public void TryPurchuase(IAPItemID iapID, PopupContent popupQuestion, PopupContent popupFail, PopupContent popupSuccess, bool informIfAlreadyPurchuased)
        {
			TryPurchuase(iapID.ToString(), popupQuestion, popupFail, popupSuccess, informIfAlreadyPurchuased);
        }

        /// <summary>
        /// This is the main purchase path. Owned non-consumables skip the store and raise
        /// InAppPurchuaseAlreadyDone, with a popup only if asked. If the store has not finished
        /// initializing, a not-ready popup is shown and init is restarted, so the caller must try
        /// again. Otherwise the screen stays locked from here until a result popup's button is
        /// clicked.
        /// </summary>
        public void TryPurchuase (string iapID, PopupContent popupQuestion, PopupContent popupFail, PopupContent popupSuccess, bool informIfAlreadyPurchuased)
        {
            this.showPurchuasePopups = true;
            
            currentPurchuaseRequest = new PurchuaseReques(iapID, string.Empty);

            if (!ItemPurchuaseCheck(iapID))
            {
                if (IsInitialized)
                {
                    currentPopupFail = popupFail;
                    currentPopupSuccess = popupSuccess;

                    LockScreen ();

                    // Kept in currentPopupQuestion, which the button-click handler compares the
                    // clicked button against.
                    this.currentPopupQuestion = GetPopupQuestion(iapID);

                    if (currentPopupQuestion != null)
                    {
                        Debug.Log("ZUBRIK IAP1: TRY PURCHASE: " + currentPurchuaseRequest.iapID);
                        PluginManager.BuyInapp(currentPurchuaseRequest.iapID);

                    } else
                    {
                        Debug.Log("ZUBRIK IAP2: TRY PURCHASE: " + currentPurchuaseRequest.iapID);
                        PluginManager.BuyInapp(currentPurchuaseRequest.iapID);
                    }
                }
                else 
                {
                    this.ShowPopup(PopupContent.storeNotReady);

                    InitInApps();
                }
            } 
            else
            {
                if (informIfAlreadyPurchuased)
                {
                    this.ShowPopup(PopupContent.contentPurchuaseAlreadyDone);
                }

                OnInAppPutchuaseAlreadyDone(currentPurchuaseRequest.iapID);
            }
        }

        /// <summary>
        /// Questions are keyed by the item id string; the result is null when none is configured.
        /// </summary>
        private PopupContent GetPopupQuestion(string iapID)
        {
            PopupContent popupContent;

            if (IAPStoreData.popupQuestions.TryGetValue(iapID, out popupContent))
            {
                return popupContent;
            }

            return null;
        }

        /// <summary>
        /// One-shot handler that unsubscribes itself first. A click on the question's second button
        /// starts the purchase. Any other button drops the request, unlocks the screen and raises
        /// the fail event with the button text.
        /// </summary>
        void HandlePluginManagerPopupButtonClickEvent (string value)
        {
            PluginManager.PopupButtonClickEvent -= HandlePluginManagerPopupButtonClickEvent;

            if(value == this.currentPopupQuestion.buttons[1] && currentPurchuaseRequest != null)
            {
                EtceteraWrapper.ShowActivityView ();

                Debug.Log("ZUBRIK IAP: TRY PURCHASE2: " + currentPurchuaseRequest.iapID);
                PluginManager.BuyInapp(currentPurchuaseRequest.iapID);
            }
            else 
            {
                currentPurchuaseRequest = null;

                UnlockScreen();
                OnInAppPutchuaseFail(value);
            }
        }

        /// <summary>
        /// Refreshes the level list and game manager only when those instances exist, since either
        /// may be absent.
        /// </summary>
        public void UnlockAllLevels()
        {
            LevelScoreDataManager.Instance.UnlockAllLevels();

            if(LevelListManager.Instance != null)
            {
                LevelListManager.Instance.UpdateAllLevelData();
                LevelListManager.Instance.ReloadList();
            }

            if(GameManager.Instance != null)
            {
                GameManager.Instance.ReloadCurrentLevelsData();

            }
        }

        /// <summary>
        /// levelID is 1-based here and is shifted to 0-based, so 3 unlocks index 2.
        /// </summary>
        public void UnlockLevel(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, int levelID)
        {
            LevelScoreDataManager.Instance.UnlockLevel(gameMode, gameDifficulty, vehicleType, levelID - 1);

            if(LevelListManager.Instance != null)
            {
                LevelListManager.Instance.UpdateAllLevelData();
                LevelListManager.Instance.ReloadList();
            }

            if(GameManager.Instance != null)
            {
                GameManager.Instance.ReloadCurrentLevelsData();

            }
        }


        /// <summary>
        /// LockScreen and UnlockScreen form a pair: hide the banner and dim while the store is
        /// busy, then reverse both.
        /// </summary>
        private void LockScreen ()
        {
            AdManager.HideBanner();

            Dimmer.Instance.EnableDimm (true);
        }

        private void UnlockScreen ()
        {
            AdManager.ShowBanner();

            Dimmer.Instance.DisableDimm (true);
        }
        #endregion

        #region Event triggers
        public void OnInAppPurchaseSuccess(string iapID)
        {
            if (InAppPurchuaseSuccess != null)
            {
                InAppPurchuaseSuccess(iapID);
            }
        }

        public void OnInAppPutchuaseFail(string iapID)
        {
            if (InAppPurchuaseFail != null)
            {
                InAppPurchuaseFail(iapID);
            }
        }

        public void OnInAppPutchuaseAlreadyDone(string iapID)
        {
            if (InAppPurchuaseAlreadyDone != null)
            {
                InAppPurchuaseAlreadyDone(iapID);
            }
        }

        public void OnRestoreSuccess ()
        {
            if (this.RestoreSuccess != null)
            {
                this.RestoreSuccess();
            }
        }

        public void OnRestoreFail ()
        {
            if (this.RestoreFail != null)
            {
                this.RestoreFail();
            }
        }

        private void OnItemUnlockedWithStars(IAPItemID itemID)
        {
            if(ItemUnlockedWithStars != null)
            {
                ItemUnlockedWithStars(itemID);
            }
        }

        private void OnConsumableUsed(string itemID)
        {
            if(ConsumableUsed != null)
            {
                ConsumableUsed(itemID);
            }
        }

        private void OnConsumablePurchased(string itemID)
        {
            if(ConsumablePurchased != null)
            {
                ConsumablePurchased(itemID);
            }
        }
        #endregion
    }
}
