/*
 * Drives ads, the store, Game Center, sharing, popups and video recording on iOS by building one
 * GameObject per service and forwarding calls to it. Initialize reads provider keys from the app's
 * plist into providerKey, which the provider-setup methods then index by tag. Ad networks go into
 * the shared providers dictionary under their sequence tags. Ads and banners are shown by walking
 * ad sequences and trying each provider through location, percentage and plain calls. Provider
 * events update shared flags such as bannerShowed, and FalseBackFromBackgroundEvent blocks
 * backgroundSemafor so the next resume skips OnBackFromBackground.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class IOSPluginManager : PlatformPluginManager
{
    #region Service Providers
    /// <summary>
    /// Maps a provider tag such as "CB" or "AdMob" to the key strings that ParsePlist reads from
    /// the plist. The init methods index it directly, so a tag missing here throws
    /// KeyNotFoundException when that provider is set up.
    /// </summary>
    Dictionary<string,string[]> providerKey;
    /// <summary>
    /// Created only in InitAdProviders when the game_center functionality is enabled, which is why
    /// every Game Center wrapper below checks that functionality before touching it.
    /// </summary>
    GameCenterProvider gameCenter;
    UnityGameCenterProvider unityGameCenter;
    IOSFlurryProvider flurry;
    StoreKitProvider storeKit;
    IOSEtceteraProvider etcetera;
    /// <summary>
    /// Tested with Unity's object-to-bool conversion in every recording wrapper, so each call is
    /// skipped when this component is null or destroyed.
    /// </summary>
    IOSKamcordProvider kamcord;
    IOSSharingProvider sharing;
    PropellerSDKProvider propeller;
    #endregion
    #region Parameters
    /// <summary>
    /// Last known optimization state. GetOptimizationState loads it from PlayerPrefs during
    /// provider setup, and OnXmlIsReady compares it with the live value and then overwrites it.
    /// While it is false, InitAdProviders also creates the VAL video provider.
    /// </summary>
    bool optimizationOn=false;
    /// <summary>
    /// Store ids paired with product names. For an id found here, AppIsInstalled checks both the
    /// name and the id; for any other id it checks only the id.
    /// </summary>
    Dictionary<string,string> oldApps = new Dictionary<string,string>() {
        {"824104696","ItalianCity"}, 
        {"824125737","DT25"},
        {"827721826","FlightSimPRO"},
        {"828374838","ConstructionSimple"},
        {"829533352","Navy"},
        {"830311123","Mafia"},
        {"836544603","TrialGames"},
        {"834865145","SportsCarDriver"},
        {"843232040","SportsCarDriverPRO"},
        {"840130166","Navy"},
        {"840843901","PoliceParking"},
        {"664619960","TruckerConstruction"},
        {"617470040","trucker"},
        {"790219426","RoofDrift"},
    };
    /// <summary>
    /// Blocked by BlockBackFromBackground when a provider or the store opens UI outside the game.
    /// On resume, OnApplicationPause reads it to decide whether to raise OnBackFromBackground, then
    /// unblocks it.
    /// </summary>
    Semafor backgroundSemafor;
    /// <summary>
    /// Last ad, more-games screen and banner that a provider reported as shown. actualBanner is the
    /// one that HideBanner and the banner-hiding steps look up in providers.
    /// </summary>
    protected Ad actualAd;
    protected Ad actualMoreGames;
    protected Ad actualBanner;
    #endregion
    #region Life Cycle Functions
    void Start()
    {
    }

    void Update()
    {
    }
    #endregion
    #region Social Gaming
    /// <summary>
    /// Always reports signed in on this platform, after logging that it is not implemented.
    /// </summary>
    public override bool IsSocialGamingSignedIn()
    {
        Logger.Log("Not implemented on IOS");
        return true;
    }
    #endregion
    #region Initialization
    /// <summary>
    /// Remote parameters are read first and the local OPTIMIZATION_OFF parameter only afterwards,
    /// so a server TRUE for OPTIMIZATION_ON wins over the local switch. With isOldDevice false as
    /// set here, the trace is: OPTIMIZATION_ON or NEW_DEVICES_OPTIMIZATION_ON equal to TRUE in any
    /// letter case returns true, and otherwise the method returns false.
    /// </summary>
    public override bool IsOptimizationOn()
    {
        bool isOldDevice = false;
        //check server parameters
        if (PluginManager.GetRemoteParameter("OPTIMIZATION_ON").ToUpper() == "TRUE")
        {
            return true;
        }
        if (!isOldDevice && PluginManager.GetRemoteParameter("NEW_DEVICES_OPTIMIZATION_ON").ToUpper() == "TRUE")
        {
            return true;
        }
        if (isOldDevice && PluginManager.GetRemoteParameter("OLD_DEVICES_OPTIMIZATION_ON").ToUpper() == "TRUE")
        {
            return true;
        }
        if (isOldDevice && PluginManager.GetRemoteParameter("OLD_DEVICES_OPTIMIZATION_OFF").ToUpper() == "TRUE")
        {
            return false;
        }

        //allows switching optimization off from the game xcode parameter
        if (PluginManager.GetLocalParameter("OPTIMIZATION_OFF").ToUpper() == "TRUE")
        {
            return false;
        }
        if (isOldDevice)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets up shared state in a fixed order. providerKey must exist before InitPlist fills it,
    /// backgroundSemafor must exist before any provider can call BlockBackFromBackground, and
    /// OnXmlIsReady is subscribed before base.Initialize runs.
    /// </summary>
    public override void Initialize()
    {
        providerKey=new Dictionary<string,string[]>();
        // A hidden helper object whose PMMakePauseEvent is forwarded to OnPluginManagerMakePause
        // through the anonymous delegate below.
        GameObject go = new GameObject("IOSPauseCollector",new Type[]{typeof(IOSPauseCollector)});
        ((IOSPauseCollector)go.GetComponent(typeof(IOSPauseCollector))).PMMakePauseEvent+=delegate {
            OnPluginManagerMakePause();
        };
        
        if (Logger.DEBUG)
        {
            Logger.Log("initialize ios");
        }
        // If the plist cannot be parsed, InitPlist logs an error and asks the application to quit.
        InitPlist();
        backgroundSemafor = new Semafor();
        // OnXmlIsReady removes itself from this event, so its remote-parameter work runs once per
        // subscription.
        PluginManager.PluginManagerIsReadyEvent += OnXmlIsReady;
        base.Initialize();
    }

    #region Ads

    #region Banner
    /// <summary>
    /// Cancels a pending retry started by OnBannerIsNotShown, then walks bannerSequence until a
    /// provider shows a banner. The counter starts at 0 and the loop breaks only once tryCount
    /// exceeds Count, so a sequence with Count 3 gets up to five TryShowBanner calls (tryCount 0 to
    /// 4). The parameters are stored for later retries and resumes even when nothing could be
    /// shown.
    /// </summary>
    public override void ShowBanner(BannerParameters bannerParameters)
    {
        base.ShowBanner(bannerParameters);
        // The string form is needed because OnBannerIsNotShown starts the retry coroutine by name,
        // and only a coroutine started by name can be stopped by name.
        StopCoroutine("TryShowBannerAgainCoroutine");
        if (IsShowingBannerPossible())
        {
            Ad banner = bannerSequence.GetNextAd();
            int tryCount=0;
            while (!TryShowBanner(banner,bannerParameters))
            {
                if(tryCount>bannerSequence.Count)
                {
                    break;
                }
                banner = bannerSequence.GetNextAd();
                tryCount++;
            }
        }
        // Resetting the counter restarts the save-sequence pacing in TryShowBannerAgainCoroutine,
        // whose 10 second pause comes only after failBannerCounter reaches the save sequence
        // count.
        failBannerCounter=0;
        lastBannerParameters = bannerParameters;
    }

    /// <summary>
    /// Same bounded walk as ShowBanner, but over the sequence registered under bannerVariant in
    /// bannerSequences.
    /// </summary>
    public override void ShowBannerWithVariant(string bannerVariant, BannerParameters bannerParameters)
    {
        base.ShowBannerWithVariant(bannerVariant,bannerParameters);
        if (Logger.DEBUG)
        {
            Logger.Log("ShowBannerWithVariant");
        }
        // Default choice, replaced only when the variant is found, so an unknown or missing
        // variant name still shows banners from the standard sequence.
        AdSequenceReader sequence = bannerSequence;
        if (bannerSequences == null)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("There is no collections with sequnces application will use standard banner sequence");
            }
        }
        else
        {
            if (!bannerSequences.ContainsKey(bannerVariant))
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("There is no sequence on server with this name, please check xml with configuration application will use standard banner sequence");
                }
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("Using " + bannerVariant + " sequnece");
                }
                sequence = bannerSequences[bannerVariant];
            }
        }
        if (IsShowingBannerPossible())
        {
            Ad banner = sequence.GetNextAd();
            int tryCount=0;
            while (!TryShowBanner(banner,bannerParameters))
            {
                if(tryCount>sequence.Count)
                {
                    break;
                }
                banner = sequence.GetNextAd();
                tryCount++;
            }
        }
        failBannerCounter=0;
        lastBannerParameters = bannerParameters;
    }

    /// <summary>
    /// Each guard returns quietly. Hiding is therefore a no-op when no banner was ever shown, when
    /// the banner's provider is not registered, has been disabled (for example by OnXmlIsReady) or
    /// is not an ad provider, or when bannerShowed is already false. The base call runs first,
    /// whatever the guards decide.
    /// </summary>
    public override void HideBanner()
    {
        base.HideBanner();
        if (providers == null) 
        {
            return;
        }
        if (actualBanner == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(actualBanner.Name))
        {
            return;
        }
        if (!providers.ContainsKey(actualBanner.Name))
        {
            return;
        }
        if(!providers[actualBanner.Name].IsProviderEnable)
        {
            return;
        }
        if (!(providers[actualBanner.Name] is IAdsProvider))
        {
            return;
        }
        if(!bannerShowed)
        {
            return;
        }
        (providers[actualBanner.Name] as IAdsProvider).HideBanner();
    }

    public override void BlockAllAds()
    {
        base.BlockAllAds();
    }

    public override void UnlockAllAds()
    {
        base.UnlockAllAds();
    }

    /// <summary>
    /// Tries one ad in three stages and stops at the first that succeeds: a location ad, then a
    /// percentage ad, then a plain ad or more-games screen. An alternative tag may replace the ad
    /// first. Returns false without trying when the provider is disabled or is not an IAdsProvider.
    /// On success the ad is marked shown and kept in actualAd.
    /// </summary>
    protected override bool TryShowAd(Ad ad)
    {
        Ad alternativeAd;
        // CheckAlternativeAdVersion may swap in an Ad constructed from one of ad.Alternative's
        // registered tags alone. From here on, location, percentage and AlwaysMoreGames come from
        // that new Ad rather than the original.
        if (CheckAlternativeAdVersion(ad, out alternativeAd))
        {
            ad = alternativeAd;
        }
        //this is needed for case than the plugin manager not initialized and banner is showed, but video is still not played
        if (bannerIsVisible && bannerShowed && providers[actualBanner.Name] is IAdsProvider)
        {
            (providers[actualBanner.Name] as IAdsProvider).HideBanner();
        }
        if (!providers[ad.Name].IsProviderEnable)
        {
            Logger.Log(ad.Name+" provider is disable");
            return false;
        }
        if(providers[ad.Name] is IAdsProvider)
        {
            bool result=false;
            // result is still false here. The location path is used only when the ad names a
            // location and the provider supports locations.
            if (!result && !string.IsNullOrEmpty(ad.Location) && providers[ad.Name] is ILocationAdsProvider)
            {
                if(ad.Percentage>0)
                {
                    if(Logger.DEBUG)
                    {
                        Logger.Log("Percentage="+ad.Percentage);
                    }
                    // Random.value lies in [0, 1], so Percentage 0.25 takes this path about a
                    // quarter of the time. Otherwise result stays false and the later stages still
                    // run.
                    if(UnityEngine.Random.value<=ad.Percentage)
                    {
                        result=(providers[ad.Name] as ILocationAdsProvider).ShowAdWithLocation(ad.Location);
                    }
                }
                else
                {
                    result=(providers[ad.Name] as ILocationAdsProvider).ShowAdWithLocation(ad.Location);
                }
            }
            // Reached when the location stage was skipped or failed. The provider receives the raw
            // Percentage and decides for itself.
            if(!result && ad.Percentage>0 && providers[ad.Name] is IPercentageAds)
            {
                result=(providers[ad.Name] as IPercentageAds).ShowPercentageAd(ad.Percentage);
            }
            if(!result)
            {
                // AlwaysMoreGames turns the plain fallback into a more-games screen instead of an
                // ad.
                if (!ad.AlwaysMoreGames)
                {
                    result = (providers[ad.Name] as IAdsProvider).ShowAd();
                }
                else
                {
                    result = (providers[ad.Name] as IAdsProvider).ShowMoreGames();
                }
            }
            // actualAd records only successful shows, so a failed attempt leaves the previous
            // value in place.
            if (result)
            {
                ad.AdShowed();
                actualAd = ad;
            }
            return result;
        }
        return false;
    }

    /// <summary>
    /// Works like TryShowAd but for more-games screens. It hides a visible banner, skips disabled
    /// or non-ad providers, tries the location variant when the ad has a location and the provider
    /// supports it, then falls back to the plain ShowMoreGames call. There is no percentage stage
    /// and no alternative-tag swap here.
    /// </summary>
    protected override bool TryShowMoreGames(Ad ad)
    {
        //this is needed for case than the plugin manager not initialized and banner is showed, but video is still not played
        if (bannerIsVisible && bannerShowed && providers[actualBanner.Name] is IAdsProvider)
        {
            (providers[actualBanner.Name] as IAdsProvider).HideBanner();
        }
        if (!providers[ad.Name].IsProviderEnable)
        {
            Logger.Log(ad.Name+" provider is disable");
            return false;
        }
        if (providers[ad.Name] is IAdsProvider)
        {
            if(Logger.DEBUG)
            {
                Logger.Log("TryShowMoreGames("+ad.Name+")");
            }
            bool result = false;
            if (!string.IsNullOrEmpty(ad.Location) && providers[ad.Name] is ILocationAdsProvider)
            {
                result = (providers[ad.Name] as ILocationAdsProvider).ShowMoreGamesWithLocation(ad.Location);    
            }
            if(!result)
            {
                result = (providers[ad.Name] as IAdsProvider).ShowMoreGames();
            }
            if (result)
            {
                actualMoreGames = ad;
                actualMoreGames.AdShowed();
            }
            return result;
        }
        return false; 
    }
    #endregion
    #endregion
    #region Social Gaming

    #region GameCenter
    public override void ShowLeaderboard(string leaderboardId, LeaderboardTimeScope timeScope)
    {
        // gameCenter exists only when this functionality is enabled, so the check also keeps the
        // calls below from reaching an unassigned field.
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        if (IsShowingLeaderboardPossible())
        {
            // A visible banner is hidden before the Game Center view opens. The same three-part
            // test appears before every full-screen view in this class.
            if (bannerIsVisible && bannerShowed && providers[actualBanner.Name] is IAdsProvider)
            {
                (providers[actualBanner.Name] as IAdsProvider).HideBanner();
            }
            gameCenter.ShowLeaderboard(leaderboardId, timeScope);
        }
    }
    public override void ShowLeaderboards(LeaderboardTimeScope timeScope)
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        if (IsShowingLeaderboardPossible())
        {
            if (bannerIsVisible && bannerShowed && providers[actualBanner.Name] is IAdsProvider)
            {
                (providers[actualBanner.Name] as IAdsProvider).HideBanner();
            }
            gameCenter.ShowLeaderboards(timeScope);
        }
    }

    public override bool IsAchievementReached(string achievementId)
    {
        // Returns false when Game Center is disabled, so callers cannot tell a disabled service
        // from an unreached achievement.
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return false; }
        return gameCenter.IsAchievementReached(achievementId);
    }
    public override void ReportAchievement(string achievementId, float percent)
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        gameCenter.ReportAchievement(achievementId, percent);
    }

    public override void ResetAchievements()
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        gameCenter.ResetAchievements();
    }
    public override void ShowAchievements()
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        if (IsShowingLeaderboardPossible())
        {
            if (bannerIsVisible && bannerShowed && providers[actualBanner.Name] is IAdsProvider)
            {
                (providers[actualBanner.Name] as IAdsProvider).HideBanner();
            }
            gameCenter.ShowAchievements();
        }
    }

    public override void ReportScore(int score, string leaderboardId)
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        gameCenter.ReportScore(score, leaderboardId);
    }

    public override void GetWorldRank(string leaderboard)
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        gameCenter.GetWorldRank(leaderboard);
    }

    public override void GetLeaderboardBestScore(string leaderboardId, LeaderboardTimeScope timeScope)
    {
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return; }
        gameCenter.GetLeaderboardBestScore(leaderboardId, timeScope);
    }
    public override string GetGameCenterPlayerName()
    {
        // Returns an empty string, not null, when Game Center is disabled.
        if (!IsFunctionalityEnable(PMFunctionality.game_center)) { return string.Empty; }
        return gameCenter.GetGameCenterPlayerName();
    }
    #endregion
    #endregion
    #region Inapps
    /// <summary>
    /// These purchase calls forward to storeKit, which is assigned only in InitUtilityProviders.
    /// </summary>
    public override void InitInapps(string[] keys)
    {
        storeKit.InitInapps(keys);
    }
    
    /// <summary>
    /// A purchase request made while an ad, a more-games screen or freePoints is on screen is
    /// dropped, not queued. Only a debug log records it, so the caller must request it again.
    /// </summary>
    public override void BuyInapp(string key)
    {
        if (adShowed.IsBlocked || moreGamesShowed || freePoints.IsDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now ad or offer wall or video or more games is displayed must wait some time before ad will hide");
            }
            
        }
        else
        {
            storeKit.BuyInapp(key);
        }
    }
    
    public override bool IsInappBought(string key)
    {
        return storeKit.IsInappBought(key);
    }

    public override void RestoreInapps()
    {
        storeKit.RestoreInapps();
    }

    public override void DisplayAppInStore(string appId)
    {
        storeKit.DisplayAppInStore(appId);
    }
    /// <summary>
    /// This overload also blocks the background semaphore, so the next resume does not raise
    /// OnBackFromBackground. The single-argument overload does not do this.
    /// </summary>
    public override void DisplayAppInStore(string appId, string banner)
    {
        storeKit.DisplayAppInStore(appId,banner);
        BlockBackFromBackground();
    }
    #endregion
    #region Interactive Environment
    #region Etcetera
    /// <summary>
    /// Setting etceteraDisplayed makes IsShowingBannerPossible and IsShowingLeaderboardPossible
    /// refuse while the flag is true.
    /// </summary>
    public override void ShowPopup(string title, string message, string[] buttons)
    {
        etceteraDisplayed=true;
        etcetera.ShowPopup(title, message, buttons);
        
    }
    

    public override void ShowPrompt(string title, string message, string[] placeHolders, bool autocomplete)
    {
        etceteraDisplayed=true;
        etcetera.ShowPrompt(title, message, placeHolders, autocomplete);
    }

    /// <summary>
    /// Passes the store version and update text held by the base class to the popup provider.
    /// </summary>
    public override void ShowUpdatePopup()
    {
        etcetera.ShowUpdatePopup(actualVersionOnAppstore,updateString);
    }
    public override bool ShowMailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        if(Logger.DEBUG)
        {
            Logger.Log("IOSPluginManager ShowMailComposer");
        }
        return etcetera.ShowMailComposer(toAddress,subject,text,isHTML);
    }
    public override bool ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML)
    {
        if(Logger.DEBUG)
        {
            Logger.Log("ShowMailComposerWithAttachment ShowMailComposer");
        }
        return etcetera.ShowMailComposerWithAttachment(filePathToAttachment,attachmentMimeType,attachmentFilename,toAddress,subject,body,isHTML);
    }
    #endregion
    #endregion
    #region Miscelenious
    #region applink
    /// <summary>
    /// Price lookup is delegated to storeKit, which also fills priceSymbol.
    /// </summary>
    public override string GetInappPrice(string key, bool getFormattedPrice, out string priceSymbol)
    {
        return storeKit.GetInappPrice(key, getFormattedPrice, out priceSymbol);
    }
    
    public override string GetAppLink()
    {
        // The link appends appId, read from the plist in ParsePlist, to the store's app URL
        // prefix.
        return "https://itunes.apple.com/app/id" + appId;
    }
    #endregion

    /// <summary>
    /// The propeller field is assigned in InitAdProviders. These wrappers forward directly and pass
    /// the provider's result back.
    /// </summary>
    public override bool LaunchPropeller()
    {
        return (propeller.LaunchPropeller());
    }
    public override bool LaunchPropellerAferMatch(int score)
    {
        return (propeller.LaunchPropellerAferMatch(score));
    }

    public override void GetChallengeCounts()
    {
        propeller.GetChallengeCounts();
    }
    #endregion
    #region Kamcord

    /// <summary>
    /// storeKit is told first, then the base class records the unlock.
    /// </summary>
    public override void UnlockInapp(string key)
    {
        storeKit.UnlockInapp(key);
        base.UnlockInapp(key);
    }
    
    public override void DisableInappUnlocking(string key)
    {
        storeKit.DisableInappUnlocking(key);
    }

    public override void ShowVideoManager()
    {
        // Unity's object-to-bool conversion makes this false for a null or destroyed component.
        // Without the component, every recording call below is silently skipped.
        if (kamcord)
        {
            kamcord.ShowVideoManager();
            if (Logger.DEBUG)
            {
                Logger.Log("ShowVideoManager Possible");
            }
        }
    }

    public override void StartRecordingVideo()
    {
        if (kamcord)
        {
            kamcord.StartRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("StartRecordingVideo Possible");
            }
        }
    }

    public override void StopRecordingVideo()
    {
        if (kamcord)
        {
            kamcord.StopRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("StopRecordingVideo Possible");
            }
        }
    }

    public override void PlayLastRecordingVideo()
    {
        if (kamcord)
        {
            kamcord.PlayLastRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("PlayLastRecordingVideo Possible");
            }
        }
    }
    public override void PauseRecordingVideo()
    {
        if (kamcord)
        {
            kamcord.PauseRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("PauseRecordingVideo Possible");
            }
        }
    }

    public override void ResumeRecordingVideo()
    {
        if (kamcord)
        {
            kamcord.ResumeRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("ResumeRecordingVideo Possible");
            }
        }
    }

    /// <summary>
    /// Query wrappers default to false when the recording component is absent.
    /// </summary>
    public override bool IsRecordingVideoPaused()
    {
        bool result = false;
        if (kamcord)
        {
            result = kamcord.IsRecordingVideoPaused();
            if (Logger.DEBUG)
            {
                Logger.Log("IsRecordingVideoPaused Possible");
            }
        }
	    return result;
    }

	public override bool IsDuringRecordingVideo()
    {
        bool result = false;
        if (kamcord)
        {
            result = kamcord.IsDuringRecordingVideo();
            if (Logger.DEBUG)
            {
                Logger.Log("IsDuringRecordingVideo Possible");
            }
        }
	    return result;
    }

    public override void TakeThumbnail()
    {
        if (kamcord)
        {
            kamcord.TakeThumbnail();
            if (Logger.DEBUG)
            {
                Logger.Log("TakeThumbnail Possible");
            }
        }
    }
    public override void LoadThumbnailFromFile(string fileName)
    {
        if (kamcord)
        {
            kamcord.LoadThumbnailFromFile(fileName);
            if (Logger.DEBUG)
            {
                Logger.Log("LoadThumbnailFromFile Possible");
            }
        }
    }

    public override void VideoSharingModal()
    {
        if (kamcord)
        {
            kamcord.VideoSharingModal();
            if (Logger.DEBUG)
            {
                Logger.Log("VideoSharingModal Possible");
            }
        }
    }

    public override void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue)
    {
        if (kamcord)
        {
            kamcord.SetVideoManagerMetadata(metadataKey, metadataValue);
            if (Logger.DEBUG)
            {
                Logger.Log("VideoManagerMetadata Possible");
            }
        }
    }

    public override bool IsRecordingSupported()
    {
        bool result = false;
        if (kamcord)
        {
            result = kamcord.IsRecordingSupported();
            if (Logger.DEBUG)
            {
                Logger.Log("IsRecordingSupported Possible");
            }
        }
	    return result;
    }

	public override bool IsVideoManagerSupported()
    {
        bool result = false;
        if (kamcord)
        {
            result = kamcord.IsVideoManagerSupported();
            if (Logger.DEBUG)
            {
                Logger.Log("IsVideoManagerSupported Possible");
            }
        }
	    return result;
    }

    public override void SetDisableCoreDevicesForVideoRecording(bool disabled)
    {
        if (kamcord)
        {
            kamcord.SetDisableCoreDevicesForVideoRecording(disabled);
            if (Logger.DEBUG)
            {
                Logger.Log("SetDisableCoreDevicesForVideoRecording Possible");
            }
        }
    }

    public override void SetLowMemoryDeviceForVideoRecording(bool state)
    {
        if (kamcord)
        {
            kamcord.SetLowMemoryDeviceForVideoRecording(state);
            if (Logger.DEBUG)
            {
                Logger.Log("SetLowMemoryDeviceForVideoRecording Possible");
            }
        }
    }
    #endregion

    #region
    /// <summary>
    /// Reports installed apps through OnCheckAppsInstalled rather than a return value. Offline, an
    /// empty array is sent at once. Online, each id is checked with PluginManager.AppIsInstalled
    /// and the matches are sent after SendInstalledApps waits for two frame ends. For ids A, B and
    /// C where only B is installed, listeners receive [B].
    /// </summary>
    public override void CheckThatAppsAreInstalled(string[] appIds)
    {
        if (Logger.DEBUG)
        {
            Logger.Log("Try VideoSharingModal for IOS");
        }
        // With no network the check is skipped entirely and every id counts as not installed.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnCheckAppsInstalled(new string[0]);
        }
        else
        {
            List<string> apps = new List<string>();
            for(int i=0;i!=appIds.Length;i++)
            {
                if(PluginManager.AppIsInstalled(appIds[i]))
                {
                    apps.Add(appIds[i]);
                }
            }
            // The online result reaches listeners asynchronously, after two frame ends, while the
            // offline result arrives during this call.
            StartCoroutine(SendInstalledApps(apps.ToArray()));
        }
    }
    /// <summary>
    /// For an id listed in oldApps, the app counts as installed if either the product-name check or
    /// the id check succeeds. Other ids use only the id check.
    /// </summary>
    public override bool AppIsInstalled(string appId)
    {
        if(oldApps.ContainsKey(appId))
        {
            return PlistAndAppVerReader.HasAppInstalled(oldApps[appId])||
                PlistAndAppVerReader.HasAppInstalledById(appId);
        }
        return PlistAndAppVerReader.HasAppInstalledById(appId);
    }
    #endregion
    #region Flurry

    /// <summary>
    /// A null parameters dictionary selects the overload that takes only the event name. A missing
    /// component only logs a warning.
    /// </summary>
    public override void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        // Uses Unity's object-to-bool conversion, which is false when flurry was never created or
        // has been destroyed.
        if (flurry)
        {
            if (parameters == null)
            {
                flurry.LogEvent(eventName);

            }
            else
            {
                flurry.LogEvent(eventName, parameters);
            }
        }
        else
        {
            Debug.LogWarning("FLURRY OBJECt DON'T EXIST");
        }
    }
    #endregion

    #region Additional Information
    public override bool IsOpenGL2Enabled()
    {
        return PlistAndAppVerReader.IsOpenGL2Enabled();
    }
    public override PMDeviceType GetDeviceType()
    {
        return PlistAndAppVerReader.GetDeviceType();
    }

    public override string GetDeviceTypeString()
    {
        return PlistAndAppVerReader.GetDeviceTypeString();
    }
    #endregion
    #region Sharing
    /// <summary>
    /// All four overloads forward to sharing only when that component exists, and do nothing
    /// otherwise.
    /// </summary>
    public override void OpenSharePanel(string[] items)
    {
        if (sharing)
        {
            sharing.OpenSharePanel(items);
        }
    }
    public override void OpenSharePanel(string[] items, string mailTitle)
    {
        if (sharing)
        {
            sharing.OpenSharePanel(items, mailTitle);
        }
    }

    public override void OpenSharePanel(string[] items, Vector2 position)
    {
        if (sharing)
        {
            sharing.OpenSharePanel(items, position);
        }
    }
    public override void OpenSharePanel(string[] items, string mailTitle, Vector2 position)
    {
        if (sharing)
        {
            sharing.OpenSharePanel(items, mailTitle, position);
        }
    }
    #endregion
    #endregion

    #region Background
    /// <summary>
    /// On resume, OnBackFromBackground is raised only if the semaphore was not blocked, and the
    /// semaphore is then unblocked. If bannerIsVisible is set but no banner is marked shown, the
    /// banner is requested again with the last parameters. The base handler runs for both pause and
    /// resume.
    /// </summary>
    public override void OnApplicationPause(bool pause)
    {
        Logger.Log("OVERRIDED ON APPLICATION PAUSE");
        if (!pause)
        {
            if (!backgroundSemafor.IsBlocked)
            {
                OnBackFromBackground();
            }
            // Unblocking after the check means a BlockBackFromBackground call suppresses the
            // back-from-background event of the next resume, not of every later one.
            backgroundSemafor.Unblock();
            // When bannerIsVisible is set but bannerShowed is false, ShowBanner runs again with
            // the stored parameters, which also resets failBannerCounter.
            if (!bannerShowed && bannerIsVisible)
            {
                ShowBanner(lastBannerParameters);
            }
        }
        base.OnApplicationPause(pause);
    }
    /// <summary>
    /// Subscribed to FalseBackFromBackgroundEvent of the store, sharing, popup, Game Center and
    /// most ad providers, and called after DisplayAppInStore with a banner. Returning from their UI
    /// is therefore not treated as a return from background.
    /// </summary>
    public void BlockBackFromBackground()
    {
        backgroundSemafor.Block();
    }
    #endregion
    #region CheckingInstalledApps
    /// <summary>
    /// Delays the report by two WaitForEndOfFrame yields before raising OnCheckAppsInstalled with
    /// the ids found.
    /// </summary>
    IEnumerator SendInstalledApps(string[] appIds)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        OnCheckAppsInstalled(appIds);
    }

    /// <summary>
    /// Starts one CheckAppInstalled lookup per id, blocking the shared semafor before each start.
    /// Each lookup unblocks it when done, and this loop polls at every frame end until IsBlocked is
    /// false, then reports the ids collected in apps. An empty appIds array never blocks the
    /// semafor, so the empty result is reported without waiting.
    /// </summary>
    IEnumerator CheckAppsInstalled(string[] appIds)
    {
        Semafor semafor = new Semafor();
        List<string> apps = new List<string>();
        int i = 0;
        while (i != appIds.Length)
        {
            semafor.Block();
            StartCoroutine(CheckAppInstalled(appIds[i], semafor, apps));
            ++i;
        }
        while (semafor.IsBlocked)
        {
            yield return new WaitForEndOfFrame();
        }
        OnCheckAppsInstalled(apps.ToArray());
    }

    IEnumerator CheckAppInstalled(string appId, Semafor semafor, List<string> apps)
    {
        // Queries the public store lookup service for this id. GetProductNameFromAppInfo then
        // searches the returned text for the bundleId field.
        WWW www = new WWW("https://itunes.apple.com/lookup?id=" + appId);
        yield return www;
        // A network or HTTP error only logs a warning, so the id is treated as not installed.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string appInfo = www.text;
            string productName = GetProductNameFromAppInfo(appInfo);
            if (PlistAndAppVerReader.HasAppInstalled(productName))
            {
                // apps is shared with the other lookups started by CheckAppsInstalled. Unity
                // coroutines run on the main thread, so these adds do not interleave.
                apps.Add(appId);
            }
        }
        else
        {
            Debug.LogWarning(("WARNING problem with connections to get itunes info about app " + appId));
        }
        // Unblocks on both success and error, so a failed lookup still lets CheckAppsInstalled
        // finish waiting.
        semafor.Unblock();
    }

    /// <summary>
    /// Extracts the last dot-separated segment of the bundleId value by plain string search rather
    /// than JSON parsing. A bundle id of com.example.game yields "game", which is then matched
    /// against installed product names. Returns null when the text has no bundleId field.
    /// </summary>
    string GetProductNameFromAppInfo(string appInfo)
    {
        string findString = "bundleId\":\"";
        int index = appInfo.IndexOf(findString);
        if (index == -1)
        {
            return null;
        }
        index += findString.Length;
        // The value ends at the next double quote after the opening one.
        int endIndex = appInfo.IndexOf('"', index);
        string bundle = appInfo.Substring(index, endIndex - index);
        // A bundle id without dots comes back whole, as the single segment.
        string[] bundleParts = bundle.Split('.');
        return bundleParts[bundleParts.Length - 1];
    }
    #endregion

    #region AdlternativeAds
    /// <summary>
    /// Replaces an ad with one of its alternative tags at random, counting only tags registered in
    /// providers, and the original stays in play as one extra outcome. With two registered
    /// alternatives, Random.Range(0, 3) yields 0, 1 or 2: 0 and 1 pick an alternative and 2 keeps
    /// the original, each with probability one third. Returns false when there are no alternatives,
    /// none is registered, or the original wins.
    /// </summary>
    bool CheckAlternativeAdVersion(Ad ad, out Ad alternative)
    {
        if(Logger.DEBUG)
        {
            Logger.Log("CheckAlternativeAdVersion");
        }
        // The out parameter must be assigned on every path, so a placeholder Ad is set here.
        // Callers use it only when the method returns true.
        alternative=new Ad("RM");
        if(ad.Alternative==null)
        {
            return false;
        }
        if(ad.Alternative.Length<=0)
        {
            return false;
        }

        // The first pass counts registered alternatives so the array below can be sized exactly.
        // The second pass fills it in the same order.
        int alternativesCount=0;
        for(int i=0;i!=ad.Alternative.Length;i++)
        {
            if(providers.ContainsKey(ad.Alternative[i]))
            {
                alternativesCount++;
            }                 
        }
        if (Logger.DEBUG)
        {
            Logger.Log("CheckAlternativeAdVersion alternatives count="+alternativesCount);
        }
        if(alternativesCount<=0)
        {
            return false;
        }

        string[] alternatives=new string[alternativesCount];
        int index=0;
        for(int i=0;i!=ad.Alternative.Length;i++)
        {
            if(providers.ContainsKey(ad.Alternative[i]))
            {
                alternatives[index]=ad.Alternative[i];
                index++;
            }
        }
        // The int overload of Random.Range excludes its upper bound, so the result lies in 0
        // through alternativesCount, and the top value stands for the original ad.
        int random=UnityEngine.Random.Range(0,alternativesCount+1);
        if(random==alternativesCount)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("CheckAlternativeAdVersion alternatives original");
            }
            return false;
        }
        alternative=new Ad(alternatives[random]);
        if (Logger.DEBUG)
        {
            Logger.Log("CheckAlternativeAdVersion alternatives ad=" + alternative);
        }
        return true;
    }
    #endregion
    
    #region Events
    /// <summary>
    /// Runs once the plugin manager reports ready. It hooks the prompt's back-from-background
    /// event, unsubscribes itself, compares and persists the optimization state, and may then
    /// disable ad providers by OS version. Providers are disabled only when DISABLED_AD_PROVIDERS
    /// and OS_VERSION_TO_DISABLE_PROVIDERS are both set, the version parses, and the device OS
    /// version is at least that value.
    /// </summary>
    void OnXmlIsReady()
    {
        if (valvitixPrompt != null)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("ValvitixPrompt !!! Block Back From BAckground");
            }
            valvitixPrompt.BackFromBackgroundEvent += BlockBackFromBackground;
        }
        // Removing the handler here keeps the work below from repeating if the ready event fires
        // again.
        PluginManager.PluginManagerIsReadyEvent -= OnXmlIsReady;
        if (Logger.DEBUG)
        {
            Debug.Log("is OPTIMIZATION ON=" + optimizationOn);
            Debug.Log("is OPTIMIZATION ON PluginManager.IsOptimizationOn()=" + PluginManager.IsOptimizationOn());
        }
        // OptimizationWasDisabled is called only on a change from on to off: the saved state from
        // GetOptimizationState was on and the live value is now off.
        if (optimizationOn != PluginManager.IsOptimizationOn() && optimizationOn)
        {
            OptimizationWasDisabled();
        }
        // The live value replaces the saved one and is written to PlayerPrefs, so the next
        // launch's provider setup starts from it.
        optimizationOn = PluginManager.IsOptimizationOn();
        SaveOptimizationState();
        if (string.IsNullOrEmpty(PluginManager.GetRemoteParameter("DISABLED_AD_PROVIDERS")) || string.IsNullOrEmpty(PluginManager.GetRemoteParameter("OS_VERSION_TO_DISABLE_PROVIDERS")))
        {
            return;
        }
        // A comma and a dot both separate major from minor, so "8.1" and "8,1" parse the same way.
        // Parts after the second are ignored.
        string[] versionParts = PluginManager.GetRemoteParameter("OS_VERSION_TO_DISABLE_PROVIDERS").Split(new char[] { ',', '.' });
        if (versionParts.Length <= 0)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("OnXmlIsReady wrong version in parameter OS_VERSION_TO_DISABLE_PROVIDERS");
            }
            return;
        }        
        float integer, floating, version;
        if (float.TryParse(versionParts[0], out integer))
        {
            version = integer;
            if (versionParts.Length > 1 && float.TryParse(versionParts[1], out floating))
            {
                // The minor part counts as tenths: "8.1" becomes 8 + 1 × 0.1 = 8.1, while "9"
                // alone becomes 9.
                version = version + (floating * 0.1f);
            }
        }
        else
        {
            if (Logger.DEBUG)
            {
                Logger.Log("OnXmlIsReady parsing version problem in parameter OS_VERSION_TO_DISABLE_PROVIDERS");
            }
            return;
        }
        // Devices below the threshold keep every provider. For a threshold of 8.1, a device at 8.0
        // returns here, and one at 8.1 or later goes on to disable providers.
        if (PlistAndAppVerReader.GetOSVersion() < version)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Device Version=" + PlistAndAppVerReader.GetOSVersion() + " deisbaled version="+version);
            }
            if (Logger.DEBUG)
            {
                Logger.Log("OnXmlIsReady correct version, all providers are enable");
            }
            return;
        }
        // Tags are separated by semicolons, for example "CB;AL". A tag with no registered provider
        // is skipped. TryShowAd, TryShowMoreGames, TryShowBanner and HideBanner then refuse the
        // disabled providers.
        string[] providerTags = PluginManager.GetRemoteParameter("DISABLED_AD_PROVIDERS").Split(';');
        for (int i = 0; i != providerTags.Length; i++)
        {
            if (providers == null)
            {
                break;
            }
            if (!providers.ContainsKey(providerTags[i]))
            {
                continue;
            }
            providers[providerTags[i]].IsProviderEnable = false;
        }
    }

    /// <summary>
    /// Handler for providers' BannerHideEvent. Clearing bannerShowed lets IsShowingBannerPossible
    /// allow a new banner.
    /// </summary>
    public void OnBannerHide()
    {
        bannerShowed = false;
    }

    /// <summary>
    /// Handler for BannerIsNotShownEvent. It marks no banner as shown and starts the retry
    /// coroutine by name, so that ShowBanner can cancel it.
    /// </summary>
    public void OnBannerIsNotShown()
    {
        if (Logger.DEBUG)
        {
            Logger.Log("FAIL WITH BANNER");
        }
        bannerShowed = false;
        StartCoroutine("TryShowBannerAgainCoroutine");
    }

    /// <summary>
    /// Retries a failed banner. Without a SAVE_BANNERS_SEQUENCE remote parameter, it waits 10
    /// seconds and reruns ShowBanner. With one, it retries at once from saveBannersSequence until
    /// failBannerCounter reaches that sequence's Count; then it waits 10 seconds and resets the
    /// counter. The counter grows by each failed attempt plus one per run, so a string of failures
    /// is paced by the pause.
    /// </summary>
    IEnumerator TryShowBannerAgainCoroutine()
    {
        // Comparing with string.Empty selects between the two retry modes, and the same test is
        // repeated after any wait.
        if(PluginManager.GetRemoteParameter("SAVE_BANNERS_SEQUENCE")==string.Empty)
        {
            yield return new WaitForSeconds(10);
        }
        else
        {
            if (failBannerCounter >= saveBannersSequence.Count)
            {
                yield return new WaitForSeconds(10);
                failBannerCounter = 0;
            }
        }
        
        if (Logger.DEBUG)
        {
            Logger.Log("TRY SHOW SAVE BANNER with actual banner with fail");
        }
        if(PluginManager.GetRemoteParameter("SAVE_BANNERS_SEQUENCE")!=string.Empty)
        {
            if (IsShowingBannerPossible())
            {
                // Same bounded walk as ShowBanner, over the save sequence with the last stored
                // banner parameters. Each failed attempt also advances failBannerCounter.
                Ad banner = saveBannersSequence.GetNextAd();
                int tryCount=0;
                while (!TryShowBanner(banner,lastBannerParameters))
                {
                    if(tryCount>saveBannersSequence.Count)
                    {
                        break;
                    }
                    banner = saveBannersSequence.GetNextAd();
                    failBannerCounter++;
                    tryCount++;
                }
            }
            failBannerCounter++;
        }
        else
        {
            // Without a save sequence, the full ShowBanner path runs again, which resets
            // failBannerCounter and stores the parameters again.
            ShowBanner(lastBannerParameters);
        }
    }

    /// <summary>
    /// Tries one banner tag in three stages, as TryShowAd does: location banner, then percentage
    /// banner, then plain banner. Unlike TryShowAd, a failed location or percentage call returns
    /// false at once instead of falling through. Unknown, disabled or non-ad providers return
    /// false. Each success sets bannerShowed, marks the ad shown and records it in actualBanner.
    /// </summary>
    public bool TryShowBanner(Ad banner, BannerParameters bannerParameters)
    {
        if (!providers.ContainsKey(banner.Name))
        {
            return false;
        }
        if(!providers[banner.Name].IsProviderEnable)
        {
            return false;
        }
        if (!(providers[banner.Name] is IAdsProvider))
        {
            return false;
        }
        if(!string.IsNullOrEmpty(banner.Location) && providers[banner.Name] is ILocationBannersProvider)
        {
            // A Percentage of 0 or below means always. Otherwise Random.value must fall below it,
            // so 0.3 takes the location path about 30% of the time and the rest fall through to
            // the later stages.
            if(banner.Percentage<=0 || UnityEngine.Random.value<banner.Percentage)
            {
                // haveAdditionalParameters selects the overload that also passes a suggested size
                // and whether to show only in that size.
                if (bannerParameters.haveAdditionalParameters)
                {
                    if (!(providers[banner.Name] as ILocationBannersProvider).ShowBannerWithLocation(banner.Location, bannerParameters.position, bannerParameters.aditinalParameters.suggestedSize, bannerParameters.aditinalParameters.showOnlyInSuggestedSize))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!(providers[banner.Name] as ILocationBannersProvider).ShowBannerWithLocation(banner.Location, bannerParameters.position))
                    {
                        return false;
                    }
                }
                if (Logger.DEBUG)
                {
                    Logger.Log("BANNER SHOWED "+banner.Name);
                }
                banner.AdShowed();
                bannerShowed = true;
                actualBanner = banner;
                return true;
            }
        }
        // Reached when there is no location, the provider has no location support, or the
        // percentage roll above failed.
        if(banner.Percentage>0 && providers[banner.Name] is IPercentageAds)
        {
            if (bannerParameters.haveAdditionalParameters)
            {
                if(!(providers[banner.Name] as IPercentageAds).ShowPercentageBanner(banner.Percentage,bannerParameters.position,bannerParameters.aditinalParameters.suggestedSize,bannerParameters.aditinalParameters.showOnlyInSuggestedSize))
                {
                    return false;
                }
            }
            else
            {
                if(!(providers[banner.Name] as IPercentageAds).ShowPercentageBanner(banner.Percentage,bannerParameters.position))
                {
                    return false;
                }
            }
            banner.AdShowed();
            bannerShowed = true;
            actualBanner = banner;
            return true;
        }
        // Plain fallback, reached by any ad provider when neither earlier stage applies.
        if (bannerParameters.haveAdditionalParameters)
        {
            if (!(providers[banner.Name] as IAdsProvider).ShowBanner(bannerParameters.position,bannerParameters.aditinalParameters.suggestedSize,bannerParameters.aditinalParameters.showOnlyInSuggestedSize))
            {
                return false;
            }
        }
        else
        {
            if (!(providers[banner.Name] as IAdsProvider).ShowBanner(bannerParameters.position))
            {
                return false;
            }
        }
        banner.AdShowed();
        bannerShowed = true;
        actualBanner = banner;
        return true;
    }
    #endregion
    #region Helpers
    /// <summary>
    /// Gate for every banner attempt, checked in this order: freePoints display, XML read,
    /// initialization, a banner already shown, an ad or more-games screen, blockAllAds, Game
    /// Center, a popup, and a running purchase. The first true condition refuses, with a debug log.
    /// </summary>
    public bool IsShowingBannerPossible()
    {
        if (freePoints.IsDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now VIDEO AD or OFFER WALL is displayed must wait some time before this will hide");
            }
            return false;
        }


        if (!isXMLReaded)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("XML is not readed, wait for reading xml or error from server");
            }
            return false;
        }
        if (!isInitialized)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Plugin Manager is still not initialized, wiat some moment, initialization in progress.");
            }
            return false;
        }

        // Stops a second banner while one is marked shown. OnBannerHide and OnBannerIsNotShown
        // clear the flag.
        if (bannerShowed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now banner is showed, we will dont show same banner twice");
            }
            return false;
        }
        if (adShowed.IsBlocked || moreGamesShowed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now " + (moreGamesShowed ? "More Games Ad" : "Ad") + " is displayed wait before showing banner");
            }
            return false;
        }
        if (blockAllAds)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now all ads are blocked, we must wait before showing banner");
            }
            return false;
        }
        if (gameCenterDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now GameCenter is displayed must wait some time before showing banner");
            }
            return false;
        }
        if (etceteraDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now etcetera is displayedmust wait some time before game center will hide");
            }
            return false;
        }
        if (buyingInAppInProgress)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now Buying of InApp is in progress  must wait some time before showing banner");
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same gate as IsShowingBannerPossible without the XML, initialization and banner-shown
    /// checks. It is used before opening Game Center views.
    /// </summary>
    public bool IsShowingLeaderboardPossible()
    {
        if (freePoints.IsDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now VIDEO AD or OFFER WALL is displayed must wait some time before this will hide");
            }
            return false;
        }
        if (adShowed.IsBlocked || moreGamesShowed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now " + (moreGamesShowed ? "More Games Ad" : "Ad") + " is displayed must wait some time before ad will hide");
            }
            return false;
        }
        if (blockAllAds)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now all ads are blocked, we must wait for unlock of ads");
            }
            return false;
        }
        if (gameCenterDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now GameCenter is displayed must wait some time before game center will hide");
            }
            return false;
        }
        if (etceteraDisplayed)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now etcetera is displayedmust wait some time before game center will hide");
            }
            return false;
        }
        if (buyingInAppInProgress)
        {
            if (Logger.DEBUG)
            {
                Logger.Log("Now Buying of InApp is in progress  must wait some time before purchase finished");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// A value saved in PlayerPrefs wins over the live setting; the live PluginManager value is
    /// used only when nothing has been saved yet. The default of 1 passed to GetInt is never used,
    /// because HasKey was checked first.
    /// </summary>
    bool GetOptimizationState()
    {
        if (PlayerPrefs.HasKey("PM_OPTIMIZATION_ON"))
        {
            if (PlayerPrefs.GetInt("PM_OPTIMIZATION_ON", 1) == 1)
            {
                return true;
            }
            return false;
        }
        return PluginManager.IsOptimizationOn();
    }

    /// <summary>
    /// Stores the live state as 1 or 0 under the key that GetOptimizationState reads.
    /// </summary>
    void SaveOptimizationState()
    {
        if (PluginManager.IsOptimizationOn())
        {
            PlayerPrefs.SetInt("PM_OPTIMIZATION_ON", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PM_OPTIMIZATION_ON", 0);
        }
    }

    void OptimizationWasDisabled()
    {

    }
    #endregion

    #region Init Provider
    /// <summary>
    /// Creates the GM, push, store, sharing, popup and Valvitix providers, plus an empty ad
    /// provider. Of these, only the empty provider is added to providers; the others are kept in
    /// fields or only wired to events. It reads providerKey["GM"], so InitPlist must have run
    /// first.
    /// </summary>
    protected override void InitUtilityProviders()
    {
        if (providers == null)
        {
            providers = new Dictionary<string, IProvider>();
        }
        // optimizationOn is loaded from the saved state here, before OnXmlIsReady compares it with
        // the live value.
        optimizationOn = GetOptimizationState();
        // The app-activation call is made only when some network is reachable.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            PlistAndAppVerReader.FBActivateApp();
        }
        //************** GM *******************
        GameObject go = new GameObject("GrowMobileProvider", new Type[] { typeof(IOSGrowMobileProvider) });
        // Indexes providerKey directly. If plist parsing stopped before the GM keys, this tag is
        // absent and the lookup throws.
        go.GetComponent<IOSGrowMobileProvider>().Initialize(base.transform, providerKey["GM"]);
        //************** Pushwoosh *******************
        go = new GameObject("PushwooshProvider", new Type[] { typeof(IOSPushwooshProvider) });
        go.GetComponent<IOSPushwooshProvider>().Initialize(base.transform,null);
        //************* StoreKit ***************
        go = new GameObject("StoreKit", new Type[] { typeof(StoreKitProvider) });
        storeKit = go.GetComponent<StoreKitProvider>();
        storeKit.Initialize(base.transform);
        // Store events are routed to base-class handlers. FalseBackFromBackgroundEvent blocks the
        // background semaphore, so the store's own trips outside the app do not count as a return
        // from background.
        storeKit.PurchaseSucesfullEvent += OnPurchaseSucesfull;
        storeKit.PurchaseFailEvent += OnPurchaseFail;
        storeKit.RestoreInappsFailEvent += OnRestoreInappsFail;
        storeKit.RestoreInappsSuccessfullEvent += OnRestoreInappsSuccesssfull;
        storeKit.FalseBackFromBackgroundEvent += BlockBackFromBackground;
        storeKit.InitInappsSuccessfullEvent += OnInitInappsSuccessfull;
        storeKit.InitInappsFailEvent += OnInitInappsFail;
        storeKit.DisableAllTouchesEvent += OnDisableAllTouches;
        storeKit.EnableAllTouchesEvent += OnEnableAllTouches;
        storeKit.StoreIsOpenEvent += OnStoreIsOpen;
        storeKit.StoreWasClosedEvent += OnStoreWasClosed;
        storeKit.StoreFailToOpenEvent += OnStoreFailToOpen;
        //**************Sharing provider
        go = new GameObject("Sharing", new Type[] { typeof(IOSSharingProvider) });
        sharing = go.GetComponent<IOSSharingProvider>();
        sharing.Initialize(base.transform);
        sharing.FalseBackFromBackgroundEvent+=BlockBackFromBackground;
        //*************Etcetera provider
        go = new GameObject("EtceteraProvider",new Type[]{typeof(IOSEtceteraProvider)});
        etcetera = go.GetComponent<IOSEtceteraProvider>();
        etcetera.Initialize(base.transform);
        etcetera.PopupButtonClickEvent+=OnPopupClick;
        etcetera.PopupCancelledEvent+=OnPopupCancelled;
        etcetera.PromptCancelledEvent+=OnPomptCancelled;
        etcetera.PromptWithOneFieldFinishedEvent+=OnPomptFinished;
        etcetera.PromptWithTwoFieldFinishedEvent+=OnPomptFinished;
        etcetera.UpdatePopupFinnishedEvent+=OnUpdatePopupFinnished;
        etcetera.FalseBackFromBackgroundEvent+=BlockBackFromBackground;
        if (Logger.DEBUG)
        {
            Logger.Log("BEFORE KC");
        }

        // This provider is wired to the ad-end and banner handlers but is not added to providers,
        // so sequences cannot reach it by tag.
        go = new GameObject("ValvitixAdsProvider", new Type[] { typeof(ValvitixAdsProvider) });
        IAdsProvider valvitix = go.GetComponent<ValvitixAdsProvider>();
        ((IProvider)valvitix).Initialize(base.transform, null);
        valvitix.EndOfAdEvent += EndOfAd;
        valvitix.BannerIsNotShownEvent += OnBannerIsNotShown;
        valvitix.BannerHideEvent += OnBannerHide;

        // The bubble manager gets the CB and RM providers only if they are already registered and
        // implement ICustomAdsProvider, so registration order matters here.
        if (ValvitixBanner.Instance != null && ValvitixBanner.Instance.bubbleManager != null)
        {
            if (providers.ContainsKey("CB") && providers["CB"] is ICustomAdsProvider)
            {
                ValvitixBanner.Instance.bubbleManager.chartboost = providers["CB"] as ICustomAdsProvider;
            }
            if (providers.ContainsKey("RM") && providers["RM"] is ICustomAdsProvider)
            {
                ValvitixBanner.Instance.bubbleManager.revmob = providers["RM"] as ICustomAdsProvider;
            }
        }
        else
        {
            if (Logger.DEBUG)
            {
                Logger.Log("ValvitixBanner od BubbleManager is not initialized");
            }
        }

        // One EmptyAdProvider component is registered under three spellings and initialized once.
        // "Empty", "empty" and "EMPTY" in a sequence all resolve to the same object.
        go = new GameObject("EmptyAdProvider", new Type[] { typeof(EmptyAdProvider) });
        providers.Add("Empty", go.GetComponent<EmptyAdProvider>());
        providers.Add("empty", go.GetComponent<EmptyAdProvider>());//for P31Editor worm
        providers.Add("EMPTY", go.GetComponent<EmptyAdProvider>());//for P31Editor worm
        providers["Empty"].Initialize(base.transform, null);
        (providers["Empty"] as IAdsProvider).EndOfAdEvent += EndOfAd;
        (providers["Empty"] as IAdsProvider).BannerHideEvent += OnBannerHide;

        

    }

    /// <summary>
    /// Builds a provider from a PMProvider description. Each key comes from the remote parameter
    /// PM_NEW_KEY_ plus the key name, falling back to the local parameter. It returns null when a
    /// key is empty in both, a field is missing, or the class name is unknown. The type is created
    /// by name with Type.GetType, so className must resolve from this assembly or be
    /// assembly-qualified.
    /// </summary>
    protected IProvider InitProvider(PMProvider provider)
    {
        if (providers == null)
        {
            providers = new Dictionary<string, IProvider>();
        }
        if (!provider.HaveAllFields())
        {
            if(Logger.DEBUG)
            {
                Logger.Log("InitProvider "+provider.providerName+" fail, don't have all fields");
            }
            return null;
        }
        // keys keeps the order of provider.keys, so the provider's Initialize receives them by
        // position.
        string[] keys = new string[provider.keys.Length];
        for (int i = 0; i != provider.keys.Length; i++)
        {
            string key=PluginManager.GetRemoteParameter("PM_NEW_KEY_"+provider.keys[i]);
            if (string.IsNullOrEmpty(key))
            {
                key = PluginManager.GetLocalParameter(provider.keys[i]);
            }
            if (!string.IsNullOrEmpty(key))
            {
                keys[i] =key;
            }
            else
            {
                return null;
            }
        }
        Type objType;
        try
        {
            // throwOnError true turns a missing type into an exception, which is caught below and
            // reported as null.
            objType = Type.GetType(provider.className, true);
        }
        catch(Exception)
        {
            if(Logger.DEBUG)
            {
                Logger.Log("InitProvider "+provider.providerName+" fail, type "+provider.className+" don't exist");
            }
            return null;
        }
        GameObject go = new GameObject(provider.providerName, new Type[] { objType });
        IProvider newProvider = ((IProvider)go.GetComponent(objType));
        newProvider.Initialize(base.transform, keys);
        // Every provider built here blocks the background semaphore through its
        // FalseBackFromBackgroundEvent. Ad providers also get the ad-end, fail, banner and
        // more-games handlers.
        newProvider.FalseBackFromBackgroundEvent += BlockBackFromBackground;
        if (newProvider is IAdsProvider)
        {
            (newProvider as IAdsProvider).EndOfAdEvent += EndOfAd;
            (newProvider as IAdsProvider).AdFailEvent += AdFail;
            (newProvider as IAdsProvider).BannerHideEvent += OnBannerHide;
            (newProvider as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
            (newProvider as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
        }

        if (!providers.ContainsKey(tag))
        {
            providers.Add(tag, newProvider);
        }
        return newProvider;
    }

    /// <summary>
    /// Creates Game Center (when enabled), the Propeller provider, and each ad network whose tag
    /// appears in AdSequenceReader.usedTags and whose plist keys are non-empty. Each block is
    /// skipped if its tag is already registered, so a second run adds only what is missing. Several
    /// networks are registered under more than one tag for one component, such as TJ and TapJoy or
    /// RTA and Rate.
    /// </summary>
    protected override void InitAdProviders()
    {
        GameObject go;
        string appId;
        string secretKey;
        // The device type excludes the TJ and FL blocks on iPodTouch4.
        PMDeviceType deviceType = PluginManager.GetDeviceType();
        optimizationOn = GetOptimizationState();
        if (providers == null)
        {
            providers = new Dictionary<string, IProvider>();
        }

        if (Logger.DEBUG)
        {
            Logger.Log("AFTER FB");
        }
        //GKGameCenter
        if (IsFunctionalityEnable(PMFunctionality.game_center))
        {
            go = new GameObject("GameCenterProivider", new Type[] { typeof(GameCenterProvider) });
            gameCenter = go.GetComponent<GameCenterProvider>();
            gameCenter.Initialize(base.transform);
            gameCenter.GetWorldRankFailEvent += OnGetWorldRankFail;
            gameCenter.GetWorldRankSucesfullEvent += OnGetWorldRankSucesfull;
            gameCenter.FalseBackFromBackgroundEvent += BlockBackFromBackground;
            gameCenter.GetBestRankFailEvent += OnGetBestRankFail;
            gameCenter.GetBestRankSuccessEvent += OnGetBestRankSuccess;
            gameCenter.GetBestRankWithLeaderboardEvent += OnGetBestRankSuccess;
            gameCenter.GetWorldRankWithLeaderboardKeyEvent += OnGetWorldRankSucesfull;
        }
        
        // Created unconditionally and not added to providers. providerKey["Propeller"] must be
        // present from ParsePlist.
        go = new GameObject("PropellerSDKProvider", new Type[] { typeof(PropellerSDKProvider) });
        propeller = go.GetComponent<PropellerSDKProvider>();
        propeller.Initialize(base.transform,providerKey["Propeller"]);
        propeller.FailEvent += OnPropellerFail;
        propeller.StartMatchEvent += OnPropellerStartMatch;
        propeller.UpdateChallengeCountEvent += OnPropellerUpdateChallengeCount;
        propeller.EndGUIEvent += OnPropellerEndGUI;
        propeller.FalseBackFromBackgroundEvent += BlockBackFromBackground;
        //SDK INIT
        //*************** Tapjoy***************
        if (!providers.ContainsKey("TJ") && !providers.ContainsKey("TapJoy") && deviceType != PMDeviceType.iPodTouch4)
        {
            // This block does not check usedTags. The provider is registered under TJ and TapJoy
            // even when its ids are empty; only its Initialize call is skipped.
            go = new GameObject("TapjoyProvider", new Type[] { typeof(IOSTapjoyProvider) });
            appId = PluginManager.GetLocalParameter("Tapjoy_appId");
            secretKey = PluginManager.GetLocalParameter("Tapjoy_secretKey");
            if (appId != string.Empty && secretKey != string.Empty)
            {
                go.GetComponent<IOSTapjoyProvider>().Initialize(base.transform, new string[] { appId, secretKey });
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("WARNING Tapjoy ID IS EMPTY");
                }
            }
            providers.Add("TJ", go.GetComponent<IOSTapjoyProvider>());
            providers["TJ"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            providers.Add("TapJoy", providers["TJ"]);
        }
        if (Logger.DEBUG)
        {
            Logger.Log("AFTER TJ");
        }

        //**************Flurry*******************
        if (!providers.ContainsKey("FL")/*this is special case for dual ad&analytics services*/ && deviceType != PMDeviceType.iPodTouch4)
        {
            // An existing flurry component is reused rather than created twice.
            if (flurry == null)
            {
                go = new GameObject("FlurryProvider", new Type[] { typeof(IOSFlurryProvider) });
                flurry = go.GetComponent<IOSFlurryProvider>();
            }
            appId = PluginManager.GetLocalParameter("Flurry_appId");
            if (appId != string.Empty)
            {
                flurry.InitNormal(base.transform, new string[] { appId });
                // A PlayerPrefs flag makes the FirstStart event fire once per install, with the
                // local time and advertising id as parameters.
                if (PlayerPrefs.GetInt("PM_FlurryFirstStart", 0) == 0)
                {
                    PlayerPrefs.SetInt("PM_FlurryFirstStart", 1);
                    
                    
                    flurry.LogEvent("FirstStart", new Dictionary<string, string>(){
                        {"date",DateTime.Now.ToLongTimeString()},
                        {"advertId",PlistAndAppVerReader.GetAdvertisingId()}
                    });
                }
                // flurry is initialized for analytics whenever an app id exists. It is registered
                // as an ad provider under FL and Flurry only when a sequence uses either tag and
                // the FL key is non-empty.
                if (AdSequenceReader.usedTags.Contains("FL") || AdSequenceReader.usedTags.Contains("Flurry"))
                {
                    if (providerKey["FL"][0] != string.Empty)
                    {
                        providers.Add("FL", flurry);
                        providers.Add("Flurry", flurry);
                        providers["FL"].Initialize(base.transform, providerKey["FL"]);
                    }
                }
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("WARNING Flurry ID IS EMPTY");
                }
            }
        }
        // Registered whether or not any sequence uses II, and given only the banner-hide handler.
        if(!providers.ContainsKey("II"))
        {
            go = new GameObject("InteractiveIconsProvider",new Type[]{typeof(InteractiveIconsProvider)});
            providers.Add("II",go.GetComponent<InteractiveIconsProvider>());
            providers["II"].Initialize(base.transform,null);
            (providers["II"] as IAdsProvider).BannerHideEvent+=OnBannerHide;
        }
        /*****************InMobi***************/
        if (!providers.ContainsKey("IM") && AdSequenceReader.usedTags.Contains("IM"))
        {
            // An empty first key skips the network and only logs a warning. The same pattern
            // guards most keyed networks below.
            if(providerKey["IM"][0]!=string.Empty)
            {
                go = new GameObject("InMobiProvider", new Type[] {typeof(IOSInMobiProvider)});
                providers.Add("IM", go.GetComponent<IOSInMobiProvider>());
                providers["IM"].Initialize(base.transform, providerKey["IM"]);
                providers["IM"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
                (providers["IM"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["IM"] as IAdsProvider).AdFailEvent += AdFail;
            }
            else
            {
                if(Logger.DEBUG)
                {
                    Logger.Log("WARNING InMobi ID IS EMPTY");
                }
            }
        }
        /*****************ChartBoost***************/
        if (!providers.ContainsKey("CB") && AdSequenceReader.usedTags.Contains("CB"))
        {
            if(providerKey["CB"][0]!=string.Empty && providerKey["CB"][1]!=string.Empty)
            {
                go = new GameObject("ChartBoostProivider",new Type[]{typeof(IOSChartBoostProvider)});
                providers.Add("CB",go.GetComponent<IOSChartBoostProvider>());
                providers["CB"].Initialize(base.transform, providerKey["CB"]);
                (providers["CB"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["CB"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["CB"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
                providers["CB"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            }
            else
            {
                if(Logger.DEBUG)
                {
                    Logger.Log("WARNING Chartboost ID IS EMPTY");
                }
            }
        }
        /*****************Xplode***************/
        if(!providers.ContainsKey("XP") && AdSequenceReader.usedTags.Contains("XP"))
        {
            if(providerKey["XP"][0]!=string.Empty && providerKey["XP"][1]!=string.Empty)
            {
                go = new GameObject("XplodeProvider",new Type[]{typeof(IOSXplodeProvider)});
                providers.Add("XP",go.GetComponent<IOSXplodeProvider>());
                providers["XP"].Initialize(base.transform, providerKey["XP"]);
                providers["XP"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
                (providers["XP"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["XP"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["XP"] as IAdsProvider).BannerHideEvent += OnBannerHide;
                (providers["XP"] as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
                (providers["XP"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
                //special case for XPLODE which has custom promoting interface
                providers.Add("Promo",go.GetComponent<IOSXplodeProvider>());
                // The XP component is also registered as Promo and PROMO.
                providers.Add("PROMO",go.GetComponent<IOSXplodeProvider>());       
            }
        }
        if (!providers.ContainsKey("EP") && AdSequenceReader.usedTags.Contains("EP"))
        {
            // The tag is EP in providers, but its keys are stored under EPA in providerKey.
            if (providerKey["EPA"][0] != string.Empty)
            {
                go = new GameObject("IOSEveryplayAds", new Type[] { typeof(IOSEveryplayAdsProvider) });
                providers.Add("EP", go.GetComponent<IOSEveryplayAdsProvider>());
                providers["EP"].Initialize(base.transform, providerKey["EPA"]);
                providers["EP"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
                (providers["EP"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["EP"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["EP"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
            }
        }

        //**********Interactive Adds**************
        if (!providers.ContainsKey("IA") && !providers.ContainsKey("IAD_ADS"))
        {
            // Either tag in a sequence creates the provider, which needs no keys and is registered
            // under both tags.
            if (AdSequenceReader.usedTags.Contains("IA") || AdSequenceReader.usedTags.Contains("IAD_ADS"))
            {
                go = new GameObject("iAdProvider", new Type[] { typeof(IOSiAdProvider) });
                providers.Add("IA", go.GetComponent<IOSiAdProvider>());
                providers["IA"].Initialize(base.transform, null);
                (providers["IA"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["IA"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["IA"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
                (providers["IA"] as IAdsProvider).BannerHideEvent += OnBannerHide;
                (providers["IA"] as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
                providers["IA"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
                providers.Add("IAD_ADS",providers["IA"]);
            }
        }
        //*****************MdotM***************
        if (!providers.ContainsKey("MM") && AdSequenceReader.usedTags.Contains("MM"))
        {
            if(providerKey["MM"][0]!=string.Empty && providerKey["MM"][1]!=string.Empty)
            {
                go = new GameObject("MdotMProvider",new Type[]{typeof(IOSMdotMProvider)});
                providers.Add("MM",go.GetComponent<IOSMdotMProvider>());
                providers["MM"].Initialize(base.transform, providerKey["MM"]);
                (providers["MM"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["MM"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["MM"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
                (providers["MM"] as IAdsProvider).BannerHideEvent += OnBannerHide;
                (providers["MM"] as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
                providers["MM"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            }
            else
            {
                if(Logger.DEBUG)
                {
                    Logger.Log("WARNING MdotM ID IS EMPTY");
                }
            }

        }
        //********************AppLovin*******************
        if (!providers.ContainsKey("AL") && AdSequenceReader.usedTags.Contains("AL"))
        {
            if (providerKey["AL"][0] != string.Empty)
            {
                go = new GameObject("AppLovinProvider", new Type[] { typeof(IOSAppLovinProvider) });
                providers.Add("AL", go.GetComponent<IOSAppLovinProvider>());
                providers["AL"].Initialize(base.transform, providerKey["AL"]);
                (providers["AL"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["AL"] as IAdsProvider).AdFailEvent += AdFail;
                (providers["AL"] as IAdsProvider).EndOfMoreGamesEvent += EndOfMoreGames;
                (providers["AL"] as IAdsProvider).BannerHideEvent += OnBannerHide;
                (providers["AL"] as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
                providers["AL"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
                // The VAL video provider is added only when the saved optimization state is off,
                // as read by GetOptimizationState at the top of this method.
                if (!optimizationOn)
                {
                    go = new GameObject("VideoAppLovinProvider", new Type[] { typeof(IOSVideoAppLovinProvider) });
                    providers.Add("VAL", go.GetComponent<IOSVideoAppLovinProvider>());
                    providers["VAL"].Initialize(base.transform, null);
                }
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("WARNING AppLovin ID IS EMPTY");
                }
            }

        }
        // Needs no keys. The same component is registered as RTA and as Rate.
        if (!providers.ContainsKey("RTA") && AdSequenceReader.usedTags.Contains("RTA"))
        {
            go = new GameObject("RTAProvider", new Type[] { typeof(RTAProvider) });
            providers.Add("RTA", go.GetComponent<RTAProvider>());
            providers["RTA"].Initialize(base.transform, null);
            (providers["RTA"] as IAdsProvider).EndOfAdEvent += EndOfAd;
            providers["RTA"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            providers.Add("Rate", go.GetComponent<RTAProvider>());
        }
        
        // Registered on every run regardless of sequences, like II.
        if (!providers.ContainsKey("APrompt"))
        {
            go = new GameObject("LinkPopupProvider", new Type[] { typeof(IOSLinkPopupProvider) });
            providers.Add("APrompt", go.GetComponent<IOSLinkPopupProvider>());
            providers["APrompt"].Initialize(base.transform, null);
            (providers["APrompt"] as IAdsProvider).EndOfAdEvent += EndOfAd;
            providers["APrompt"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
        }
        
        if (!providers.ContainsKey("AdMob") && AdSequenceReader.usedTags.Contains("AdMob"))
        {
            // Only the first two AdMob keys are checked. The house ids at indexes 2 and 3 may be
            // null, as ParsePlist allows.
            if(providerKey["AdMob"][0]!=string.Empty && providerKey["AdMob"][1]!=string.Empty)
            {
                go = new GameObject("AdMobAdsProvider", new Type[] { typeof(IOSAdMobProvider) });
                providers.Add("AdMob", go.GetComponent<IOSAdMobProvider>());
                providers["AdMob"].Initialize(base.transform, providerKey["AdMob"]);
                (providers["AdMob"] as IAdsProvider).BannerIsNotShownEvent += OnBannerIsNotShown;
                (providers["AdMob"] as IAdsProvider).BannerHideEvent += OnBannerHide;
                (providers["AdMob"] as IAdsProvider).EndOfAdEvent += EndOfAd;
                (providers["AdMob"] as IAdsProvider).AdFailEvent += AdFail;
                providers["AdMob"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            }
            else
            {
                if(Logger.DEBUG)
                {
                    Logger.Log("WARNING AdMob ID IS EMPTY");
                }
            }
        }

        // The VU and AC providers get only the background-semaphore hook here; no ad-end or fail
        // handlers are attached.
        if (!providers.ContainsKey("VU") && AdSequenceReader.usedTags.Contains("VU"))
        {
            if(providerKey["VU"][0]!=string.Empty)
            {
                go = new GameObject("VungleProvider", new Type[] { typeof(IOSVungleProvider) });
                providers.Add("VU", go.GetComponent<IOSVungleProvider>());
                providers["VU"].Initialize(base.transform, providerKey["VU"]);
                providers["VU"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            }
        }
        if (!providers.ContainsKey("AC") && AdSequenceReader.usedTags.Contains("AC"))
        {
            if (providerKey["AC"][0] != string.Empty && providerKey["AC"][1] != string.Empty)
            {

                go = new GameObject("ACProvider", new Type[] { typeof(IOSAdColony) });
                providers.Add("AC", go.GetComponent<IOSAdColony>());
                providers["AC"].Initialize(base.transform, providerKey["AC"]);
                providers["AC"].FalseBackFromBackgroundEvent += BlockBackFromBackground;
            }
            else
            {
                if (Logger.DEBUG)
                {
                    Logger.Log("WARNING AdColony ID IS EMPTY");
                }
            }
        }
    }
    #endregion
    #region InitPlist
    /// <summary>
    /// Loads the plist named after the bundle identifier, parses its settings and provider keys,
    /// and keeps the whole dictionary as localParameters. A failed parse logs an error and calls
    /// Application.Quit, and the assignment below still runs in this call.
    /// </summary>
    void InitPlist()
    {
        Dictionary<string, string> plist = PlistAndAppVerReader.GetPlistDict(PlistAndAppVerReader.GetBundleIdentifier());
        if (!ParsePlist(plist))
        {
            Debug.LogError("ERROR WHILE PARSING PLIST : " + PlistAndAppVerReader.GetBundleIdentifier() +
                ".plist , check this plist, you must add this to xcode manualy, but this is in xcode catalog"
                );
            Application.Quit();
        }
        if (Logger.DEBUG)
        {
            Logger.Log("Initialization params from plist");
        }
        localParameters =plist;

    }

    /// <summary>
    /// Reads settings in a fixed order and returns false at the first missing required entry,
    /// leaving providerKey with only the tags added before that point. Initialize creates a fresh
    /// providerKey before each InitPlist, so the Add calls do not meet duplicate tags. The optional
    /// entries (the VU and EPA ids and the two AdMob house ids) default to empty or null instead of
    /// failing.
    /// </summary>
    bool ParsePlist(Dictionary<string, string> plist)
    {
        string providerTag;
        string[] keys;
        string gameVersion;

        #region Plist Version
        // The version comes from the bundle, not the plist entries, so it is set even when the
        // entries below fail.
        actualVersion = string.Empty + PlistAndAppVerReader.GetAppVersion();
        actualVersionParts=ParseVersion(actualVersion);
        Logger.Log("ACTUAL VERSIN IS " + actualVersion);
        #endregion
        #region Common Keys
        // The out argument writes straight into the static Logger.DEBUG, so the plist's debug flag
        // controls all later Logger debug output.
        if (!TryParseBool(plist, "debug", out Logger.DEBUG)) { return false; }
        if (!TryParseBool(plist, "isLandscape", out isLandscape)) { return false; }
        if (!TryParseFloat(plist, "xmlUpdateInterval_hours", out xmlUpdateIntervalHours)) { return false; }
        if (!TryGetString(plist, "appId", out appId)) { return false; }
        // These five common entries are required. A missing one aborts parsing before any provider
        // key is stored.
        if(!TryGetString(plist,"xmlUrl",out xmlUrl)){return false;}
        #endregion

        #region Ads Providers Keys
        #region CB
        providerTag="CB";
        keys=new string[2];
        Debug.Log("CB IDS");
        if(!TryGetString(plist,"ChartBoost_appId",out keys[0])){return false;}
        if (!TryGetString(plist,"ChartBoost_appSignature",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region Propeller
        providerTag="Propeller";
        keys=new string[2];
        Debug.Log("Propeller IDS");
        if(!TryGetString(plist,"Propeller_key",out keys[0])){return false;}
        if (!TryGetString(plist,"Propeller_secret",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region InMobi
        providerTag="IM";
        keys=new string[2];
        Debug.Log("InMobi IDS");
        if(!TryGetString(plist,"InMobi_interstitial_id",out keys[0])){return false;}
        if (!TryGetString(plist,"InMobi_video_id",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region GrowMobile
        providerTag="GM";
        keys=new string[2];
        if(!TryGetString(plist,"GrowMobile_appKey",out keys[0])){return false;}
        if (!TryGetString(plist, "GrowMobile_appSecret",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region Xplode
        providerTag="XP";
        keys=new string[2];
        Debug.Log("XP IDS");
        if(!TryGetString(plist, "Xplode_appHandle",out keys[0])){return false;}
        if(!TryGetString(plist,"Xplode_appSecret",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region Vungle
        providerTag="VU";
        keys=new string[1];
        Debug.Log("VU Ads IDS");
        // The VU id is optional. A missing entry stores an empty string, which InitAdProviders
        // treats as a reason not to create the provider.
        if(!TryGetString(plist,"vungle_app_id",out keys[0])){keys[0]=string.Empty;}//not necessary
        providerKey.Add(providerTag,keys);
        #endregion
        #region Applovin
        providerTag="AL";
        keys=new string[1];
        Debug.Log("AL IDS");
        if(!TryGetString(plist,"AppLovin_id",out keys[0])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region MdotM
        providerTag="MM";
        keys=new string[2];
        Debug.Log("MM IDS");
        if(!TryGetString(plist,"MdotM_appid_Banners",out keys[0])){return false;}
        if(!TryGetString(plist,"MdotM_appid_Interestitials", out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region Flurry
        providerTag="FL";
        keys=new string[1];
        Debug.Log("FL IDS");
        if(!TryGetString(plist,"Flurry_video_ad_space",out keys[0])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion

        #region AdMob
        providerTag="AdMob";
        Debug.Log("AdMob IDS");
        // AdMob stores four keys: the app id and interstitial id are required, and the two house
        // ids are optional.
        keys=new string[4];
        if(!TryGetString(plist, "AdMob_id", out keys[0])){return false;}
        if(!TryGetString(plist,"AdMob_interestitial_id", out keys[1])){return false;}
        if(!TryGetString(plist,"AdMob_banner_house_id",out keys[2])){keys[2]=null;}//not necessary
        if(!TryGetString(plist,"AdMob_interestitial_house_id",out keys[3])){keys[3]=null;}//not necessary
        providerKey.Add(providerTag,keys);
        #endregion
        #region AdColony
        providerTag="AC";
        keys=new string[2];
        Debug.Log("AdColony IDS");
        if(!TryGetString(plist,"AdColony_id",out keys[0])){return false;}
        if(!TryGetString(plist,"AdColony_zone",out keys[1])){return false;}
        providerKey.Add(providerTag,keys);
        #endregion
        #region Everyplay
        providerTag="EPA";
        keys=new string[1];
        Debug.Log("EP Ads IDS");
        // Optional like VU. An empty value makes InitAdProviders skip the EP provider.
        if (!TryGetString(plist,"everyplay_impact_id", out keys[0])){keys[0]=string.Empty;}//not necessary
        providerKey.Add(providerTag,keys);
        #endregion

        #endregion
        // Reached only when every required entry was found.
        return true;
    }
    #endregion
}
