/*
 * Declares the single contract the game uses for native platform services: ads and banners, store
 * purchases, leaderboards and achievements, popups and prompts, gameplay video recording, offer
 * walls, notifications, remote config, rating and sharing. Most requests return void, so their
 * outcomes reach callers only through the events declared first, and a handler added after an
 * event fires does not receive it. Events reuse the AdAction delegate family, so handlers take
 * zero, one or two typed arguments. Remote and local parameter tables are exposed through
 * getter-only properties, and IsPluginManagerReady lets a caller check readiness directly.
 */
using System.Collections;
using System.Collections.Generic;

public interface IPlatformPluginManager {

    #region Events

    /// <summary>
    /// CheckThatAppsAreInstalled returns void, so a batch answer can only come through an event
    /// such as this string-array one; AppIsInstalled answers for a single id synchronously.
    /// </summary>
    event AdActionStrings CheckAppsInstalledEvent;

    event AdAction DisableAllTouchesEvent;
    event AdAction EnableAllTouchesEvent;

    event AdAction EndOfAdEvent;
    event AdAction AdFailEvent;

    /// <summary>
    /// Rank events carry two strings here and one string on the success events below; GetWorldRank
    /// and GetLeaderboardBestScore return void, so handlers must be attached before calling them.
    /// </summary>
    event AdActionDoubleString GetWorldRankWithLeaderboardKeyEvent;
    event AdActionDoubleString GetBestRankWithLeaderboardEvent;
    event AdActionString GetWorldRankSucesfullEvent;
    event AdAction GetWorldRankFailEvent;
    event AdActionString GetBestRankSuccessEvent;
    event AdAction GetBestRankFailEvent;

    /// <summary>
    /// Lifecycle events carry no payload; a caller that subscribes late can read
    /// IsPluginManagerReady instead of waiting for PluginManagerIsReadyEvent.
    /// </summary>
    event AdAction BackFromBackgroundEvent;
    event AdAction PluginManagerMakePauseEvent;
    event AdAction PluginManagerIsReadyEvent;

    #region Inapps events

    /// <summary>
    /// Store events with a string payload; the restore and init events below carry none, so their
    /// handlers cannot tell which keys were involved.
    /// </summary>
    event AdActionString StoreFailToOpenEvent;
    event AdActionString StoreIsOpenEvent;
    event AdActionString StoreWasClosedEvent;
    event AdActionString PurchaseSucesfullEvent;
    event AdActionString PurchaseFailEvent;
    event AdAction RestoreInappsSuccessfullEvent;
    event AdAction RestoreInappsFailEvent;
    event AdAction InitInappsSuccessfullEvent;
    event AdAction InitInappsFailEvent;

    #endregion

    #region Popup events

    /// <summary>
    /// ShowPopup and ShowPrompt return void; the chosen button or entered text can reach the caller
    /// only as strings on these events, with separate no-argument events for cancelling.
    /// </summary>
    event AdActionString PopupButtonClickEvent;
    event AdAction PopupCancelledEvent;

    event AdActionString PromptWithOneFieldFinishedEvent;
    event AdActionDoubleString PromptWithTwoFieldFinishedEvent;
    event AdAction PromptCancelledEvent;

    event AdAction UpdatePopupFinnishedEvent;

    #endregion

    #region Propeller events

    event AdAction PropellerFailEvent;
    event AdAction PropellerEndGUIEvent;
    event AdAction PropellerStartMatchEvent;
    /// <summary>
    /// GetChallengeCounts returns void, so any count it produces has to come back through an event
    /// such as this int one.
    /// </summary>
    event AdActionInt PropellerUpdateChallengeCountEvent;

    #endregion

    #region Watch video events

    /// <summary>
    /// The same three video outcome events, with an int only on success, are also declared on
    /// IVideoAds.
    /// </summary>
    event AdActionInt VideoWatchedWithSuccessEvent;
    event AdAction FailWhileWathchingVideoEvent;
    event AdAction VideoWatchingCaneceledEvent;

    #endregion

    #region Offer wall events

    event AdAction FailWhileShowingOfferWallEvent;

    /// <summary>
    /// Point events carry an int, an int plus a string, or an int; the variant-taking
    /// GetOfferWallPoints returns void.
    /// </summary>
    event AdActionInt EarnPointsByOfferWallEvent;
    event AdAction<int, string> GetOfferWallPointsEvent;
    event AdActionInt GetAllOfferWallPointsEvent;
    event AdAction FailToGetOfferWallPointsEvent;

    #endregion

    #region VideoManager events
	
    /// <summary>
    /// TakeThumbnail and LoadThumbnailFromFile return void; a thumbnail can come back as a file
    /// path string, as a Texture2D, or as an error event.
    /// </summary>
    event AdActionString ThumbnailReadyAtFilePathEvent;
    event AdAction ThumbnailLoadErrorEvent;
    event AdAction<UnityEngine.Texture2D> ThumbnailLoadSuccessEvent;

    event AdAction StartRecordingVideoEvent;
    event AdAction StopRecordingVideoEvent;

    event AdActionInt UploadVideoDidStartEvent;
    /// <summary>
    /// Upload progress carries an int and a float; start and complete carry only the int.
    /// </summary>
    event AdAction<int, float> UploadVideoDidProgressEvent;
    event AdActionInt UploadVideoDidCompleteEvent;
    event AdAction VideoManagerWasClosedEvent;
	#endregion

    #region Launch after events

    event AdAction LaunchAfterNotificationEvent;
    event AdAction LaunchAfterRemoteNotificationEvent;
    /// <summary>
    /// The payload is the non-generic IDictionary, so handlers must cast keys and values
    /// themselves.
    /// </summary>
    event AdAction<System.Collections.IDictionary> LaunchAfterRemoteNotificationWithParamsEvent;

    #endregion

    #region Refresh config events

    event AdAction RefreshConfigSuccessEvent;
    event AdAction RefreshConfigFailEvent;

    #endregion

    #region Rate This App events

    event AdAction RateThisAppSuccessEvent;
    event AdAction RateThisAppFailEvent;
    #endregion

    #region Interactive ico events

    /// <summary>
    /// Each event carries two ints, the same count as the x and y passed to
    /// RegisterInteractiveIconPlace.
    /// </summary>
    event AdAction<int, int> InteractiveIconWasShowEvent;
    event AdAction<int, int> InteractiveIconWasHideEvent;
    #endregion
    #endregion
    #region Properties
    /// <summary>
    /// The properties are getter-only, but the dictionaries they return can still be modified by
    /// callers. The remote table has the same shape as the one XmlLoadSystem builds, keyed by
    /// element name.
    /// </summary>
    Dictionary<string, PMXmlValue>	RemoteParameters	{get;}
    Dictionary<string, string>		LocalParameters	{get;}

    bool IsPluginManagerReady	{get;}

    #endregion

    #region Methods

    bool IsOptimizationOn();

    void Initialize();

    void IsInitialized();

    void ShowAdIfPossible(bool rateIsAppAvaileable);

    /// <summary>
    /// alwaysShow is passed alongside the variant name, and no result is returned.
    /// </summary>
    void ShowAdWithVariant(string adVariant, bool alwaysShow);

    void ShowBanner(BannerParameters bannerParameters);

    void ShowBannerWithVariant(string bannerVariant, BannerParameters bannerParameters);

    void HideBanner();

    /// <summary>
    /// Returns bool, unlike the variant overload below, which returns void and reports nothing.
    /// </summary>
    bool ShowInteractiveAd();

    void ShowInteractiveAdWithVariant(string variant);

    void HideInteractiveAd();

    void BlockAllAds();

    void UnlockAllAds();

    #region Game center methods

    /// <summary>
    /// The LeaderboardTimeScope argument selects all, today or week.
    /// </summary>
    void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope);

    void ShowLeaderboards(LeaderboardTimeScope timeScope);

    bool IsAchievementReached(string achievementId);

    /// <summary>
    /// Progress is given as a float percent rather than a reached flag.
    /// </summary>
    void ReportAchievement(string achevemenetId, float percent);

    void ResetAchievements();

    void ShowAchievements();

    void ReportScore(int score, string leaderboardId);

    void GetWorldRank(string leaderboard);

    void GetLeaderboardBestScore(string leaderboardId, LeaderboardTimeScope timeScope);

    string GetGameCenterPlayerName();

    #endregion

    #region Inapps methods

    /// <summary>
    /// Takes the whole key array at once, while BuyInapp and the query methods below each take a
    /// single key string.
    /// </summary>
    void InitInapps(string[] keys);

    void BuyInapp(string key);

    bool IsInappBought(string key);

    bool InappBoughtForRealMoney(string key);

    bool IsInappLock(string key);

    void RestoreInapps();

    #endregion

    void DisplayAppInStore(string appId);

    void DisplayAppInStore(string appId, string banner);

    void ShowMoreGames();

    void ShowPopup(string title, string message, string[] buttons);

    void ShowPrompt(string title, string message, string[] placeHolders, bool autocomplete);

    #region Update popup methods

    void ShowUpdatePopup();

    #endregion

    #region Mail composer methods

    bool ShowMailComposer(string toAddress, string subject, string text, bool isHTML);

    bool ShowMailComposerWithAttachment(string filePathToAttachment,
                                               string attachmentMimeType,
                                               string attachmentFilename,
                                               string toAddress,
                                               string subject,
                                               string body,
                                               bool isHTML);
    #endregion

    /// <summary>
    /// Returns the price text and, through the out parameter, priceSymbol; getFormattedPrice
    /// selects the form of the returned string. C# requires every implementation to assign
    /// priceSymbol before returning.
    /// </summary>
    string GetInappPrice(string key, bool getFormattedPrice, out string priceSymbol);

    string GetAppLink();

    //return true if Valvitix prompt is availeable
    bool ShowValvitixPrompt(bool now);

    //returns true if Valvitix prompt is availeable
    bool ShowValvitixPrompt(string variant, bool now);

    #region Propeler methods

    /// <summary>
    /// Both launches return bool; the after-match form also passes the finished score.
    /// </summary>
    bool LaunchPropeller();

    bool LaunchPropellerAferMatch(int score);

    void GetChallengeCounts();

    #endregion

    #region RefreshConfig methods

    void RefreshConfig();

    /// <summary>
    /// An overload that takes an explicit config URL; both forms return void.
    /// </summary>
    void RefreshConfig(string configUrl);

    #endregion

    bool IsInReview();

    void UnlockInapp(string key);

    void DisableInappUnlocking(string key);

    void ShowVideoManager();

    /// <summary>
    /// Rozpoczyna nagrywanie filmu z rozgrywki.
    /// </summary>
    void StartRecordingVideo();
    /// <summary>
    /// Kończy nagrywanie filmu z rozgrywki.
    /// </summary>
    void StopRecordingVideo();


    void PlayLastRecordingVideo();
    /// <summary>
    /// Wykonuje zdjęcie garfiki z rozgrywki.
    /// </summary>
    void TakeThumbnail();
    /// <summary>
    /// Ładuje zdjęcie z pliku
    /// </summary>
    /// <param name="fileName">Nazwa pliku ze zdjęciem</param>
    void LoadThumbnailFromFile(string fileName);
    /// <summary>
    /// Wywołuje okno z ostatnio nagranym filmem. Umożliwia jego play oraz opublikowanie.
    /// </summary>
    void VideoSharingModal();

    void PauseRecordingVideo();
    void ResumeRecordingVideo();

    bool IsRecordingVideoPaused();
    bool IsDuringRecordingVideo();

    /// <summary>
    /// Keys come from VideoManagerMetadata, and values are strings, so a numeric score must be
    /// formatted by the caller.
    /// </summary>
    void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue);

    /// <summary>
    /// Sprawdza czy urządzenie pozwala na nagrywanie filmu z rozgrywki.
    /// </summary>
    bool IsRecordingSupported();
    /// <summary>
    /// Sprawdza czy urządzenie pozwala na nagrywanie i pobieranie grafiki z rozgrywki i obsługę filmu z rozgrywki.
    /// </summary>
    bool IsVideoManagerSupported();

    void SetDisableCoreDevicesForVideoRecording(bool disabled);
    void SetLowMemoryDeviceForVideoRecording(bool state);

    void CheckThatAppsAreInstalled(string[] appIds);

    bool AppIsInstalled(string appId);
    
    
    /// <summary>
    /// Video-ad and offer-wall calls take a variant string; only IsAnyVideoAdAvaileable answers
    /// directly, and the rest return void.
    /// </summary>
    bool IsAnyVideoAdAvaileable(string variant);
    void ShowVideoForCoin(string variant);

    void ShowOfferWall(string variant);

    void GetOfferWallPoints(string variant);

    /// <summary>
    /// Parameters are string pairs, so numeric values must be converted to text before logging.
    /// </summary>
    void LogEvent(string eventName, Dictionary<string, string> parameters);

    bool IsOpenGL2Enabled();

    /// <summary>
    /// Reports the device model either as PMDeviceType or as a string.
    /// </summary>
    PMDeviceType GetDeviceType();

    string GetDeviceTypeString();

    #region Interactive icon methods

    void RegisterInteractiveIconPlace(int x, int y, int iconSize);

    /// <summary>
    /// Places are removed by x and y only, with a float timeToHide; the icon size given at
    /// registration is not passed again.
    /// </summary>
    void UnregisterInteractiveIconPlace(int x, int y, float timeToHide);

    void UnregisterAllInteractiveIconPlaces(float timeToHide);
    #endregion

    #region Rate this app methods

    bool CanShowRateThisApp();

    void ShowRateThisApp();
    #endregion

    #region Virality
    /// <summary>
    /// Określa, czy funkcjonalność jest dostępna w recenzji
    /// </summary>
    /// <param name="functionality">Enum z PMFunctionality</param>
    /// <returns>true - jest dostępna, false - nie jest</returns>
    bool IsFunctionalityEnableInReview(PMFunctionality functionality);
    /// <summary>
    /// Określa, czy funkcjonalość jest dostępna poza recenzją, czyli zawsze
    /// </summary>
    /// <param name="functionality">Enum z PMFunctionality</param>
    /// <returns>true - jest dostępna, false - nie jest</returns>
    bool IsFunctionalityEnable(PMFunctionality functionality);
    #endregion

    /// <summary>
    /// Four overloads combine the items array with an optional mail title and an optional Vector2
    /// position.
    /// </summary>
    void OpenSharePanel(string[] items);

    void OpenSharePanel(string[] items, string mailTitle);

    void OpenSharePanel(string[] items, UnityEngine.Vector2 position);

    void OpenSharePanel(string[] items, string mailTitle, UnityEngine.Vector2 position);

    void ChangeNotificationText(string text);
    #endregion
}
