/*
 * Serves fullscreen ads and rewarded coin videos on Android through the static
 * ApplifierImpactMobile calls. The recording, thumbnail, banner and more-games members of its
 * interfaces do nothing or return false. ShowAd and ShowVideoForCoin both test canShowCampaigns
 * and canShowImpact, then set isAdShow or isVideoDisplayed and call showImpact. When the test
 * fails, they report failure through a coroutine at the end of the frame. EndOfImpact and
 * OnVideoCompleted are not called inside the class; they read and clear those two flags to choose
 * between an end-of-ad, a reward or a cancel event.
 */
using UnityEngine;
using System.Collections;
 
public class AndroidEveryplayProvider : MonoBehaviour, IAdsProvider, IVideoAds {

    #region events

    public event AdActionString ThumbnailReadyAtFilePathEvent;
    public event AdAction ThumbnailLoadErrorEvent;
    public event AdAction<Texture2D> ThumbnailLoadSuccessEvent;
    public event AdAction StartRecordingVideoEvent;
    public event AdAction StopRecordingVideoEvent;
    public event AdActionInt UploadVideoDidStartEvent;
    public event AdAction<int, float> UploadVideoDidProgressEvent;
    public event AdActionInt UploadVideoDidCompleteEvent;
    public event AdAction VideoManagerWasClosedEvent;

    public event AdAction FalseBackFromBackgroundEvent;
    public event AdAction AdFailEvent;
    public event AdAction EndOfAdEvent;
    public event AdAction EndOfMoreGamesEvent;
    
    public event AdAction BannerHideEvent;
    public event AdAction BannerIsNotShownEvent;

    public event AdActionInt VideoWatchedWithSuccessEvent;
    public event AdAction FailWhileWathchingVideoEvent;
    public event AdAction FailWhileVideoCachingEvent;
    public event AdAction SuccessWhileVideoCachingEvent;
    public event AdAction VideoWatchingCaneceledEvent;

    /// <summary>
    /// Every On* helper skips the call when the event has no subscribers, since raising a null
    /// event would throw.
    /// </summary>
    private void OnAdFail() {
        if (AdFailEvent != null) {
            AdFailEvent();
        }
    }
    private void OnEndOfAd() {
        if (EndOfAdEvent != null) {
            EndOfAdEvent();
        }
    }
    private void OnEndOfMoreGames() {
        if (EndOfMoreGamesEvent != null) {
            EndOfMoreGamesEvent();
        }
    }

    private void OnBannerHide() {
        if (BannerHideEvent != null) {
            BannerHideEvent();
        }
    }
    private void OnBannerNotShown() {
        if (BannerIsNotShownEvent != null) {
            BannerIsNotShownEvent();
        }
    }

    private void OnFalseBackFromBackground() {
        if (FalseBackFromBackgroundEvent != null) {
            FalseBackFromBackgroundEvent();
        }
    }

    //EVERYPLAY:
    private void OnThumbnailReadyAtFilePath(string filePath) {
        if (ThumbnailReadyAtFilePathEvent != null) {
            ThumbnailReadyAtFilePathEvent(filePath);
        }
    }
    /// <summary>
    /// The error text is dropped, because ThumbnailLoadErrorEvent takes no argument.
    /// </summary>
    private void OnThumbnailLoadError(string error) {
        if (ThumbnailLoadErrorEvent != null) {
            ThumbnailLoadErrorEvent();
        }
    }
    private void OnThumbnailLoadSuccess(Texture2D tex) {
        if (ThumbnailLoadSuccessEvent != null) {
            ThumbnailLoadSuccessEvent(tex);
        }
    }
    private void OnStopRecordingVideo() {
        if (StopRecordingVideoEvent != null) {
            StopRecordingVideoEvent();
        }
    }
    private void OnStartRecordingVideo() {
        if (StartRecordingVideoEvent != null) {
            StartRecordingVideoEvent();
        }
    }
    private void OnUploadVideoDidStart(int videoId) {
        if (UploadVideoDidStartEvent != null) {
            UploadVideoDidStartEvent(videoId);
        }
    }
    private void OnUploadVideoDidProgress(int videoId, float progress) {
        if (UploadVideoDidProgressEvent != null) {
            UploadVideoDidProgressEvent(videoId, progress);
        }
    }
    private void OnUploadVideoDidComplete(int videoId) {
        if (UploadVideoDidCompleteEvent != null) {
            UploadVideoDidCompleteEvent(videoId);
        }
    }
    private void OnVideoManagerWasClosed() {
        if (VideoManagerWasClosedEvent != null) {
            VideoManagerWasClosedEvent();
        }
    }

    #endregion events

    private ApplifierImpactMobile impact;
    /// <summary>
    /// Set by ShowAd for a fullscreen ad. EndOfImpact raises EndOfAdEvent only while it is set,
    /// then clears it.
    /// </summary>
    private bool isAdShow = false;
    /// <summary>
    /// Set by ShowVideoForCoin. It is cleared either by OnVideoCompleted on an unskipped watch,
    /// which pays the reward, or by EndOfImpact, which reports a cancel.
    /// </summary>
    private bool isVideoDisplayed = false;
    private bool isProviderEnable = true;
    /// <summary>
    /// Starts true and is never changed here, so IsCached always reports true.
    /// </summary>
    private bool isCached = true;

    /// <summary>
    /// ids is not read; only the optional reparenting happens, so a null array is accepted.
    /// </summary>
    public void Initialize(Transform parent, string[] ids) {
        if (Logger.DEBUG) {
            Logger.Log("Start Everplay Initialization");
        }
        if (parent != null) {
            transform.parent = parent;
        }

        if (Logger.DEBUG) {
            Logger.Log("End Everplay Initialization");
        }
    }

    public void Initialize(string[] ids) {
        Initialize(null, ids);
    }

    #region IAdsProvider

    public AdType[] GetAdTypes() {
        return new AdType[] { AdType.fullscreen };
    }

    public bool ShowAd() {
        return ShowAd(AdType.fullscreen);
    }

    /// <summary>
    /// Returns true for any fullscreen request, even when no ad can be shown. That failure arrives
    /// later as AdFailEvent, so callers must listen for the event instead of trusting the return.
    /// Other types return false at once and raise no event.
    /// </summary>
    public bool ShowAd(AdType type) {
        if (type == AdType.fullscreen) {
            if (ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact()) {
                // Tells EndOfImpact that this playback was a plain ad, so it raises EndOfAdEvent
                // and not a video cancel.
                isAdShow = true;
                ApplifierImpactMobile.showImpact();
            } else {
                StartCoroutine(WaitBeforeFail());
            }
            return true;
        }
        return false;
	}

    public bool ShowMoreGames() {
        return false;
    }

    //BANNER
    public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize) {
        return false;
    }

    public bool ShowBanner(BannerPosition bannerPosition) {
        return false;
    }

    public bool HideBanner() {
        return false;
    }

    public bool IsCached {
        get { return isCached; }
    }

    public bool IsAdShowed {
        get { return isAdShow; }
    }

    public bool IsBannerShowed {
        get { return false; }
    }

    public bool IsProviderEnable {
        get {
            return isProviderEnable;
        }
        set {
            isProviderEnable = value;
        }
    }

    /// <summary>
    /// Waiting for the end of the frame makes AdFailEvent fire after ShowAd has returned, so a
    /// handler added right after the call in the same frame still receives it.
    /// </summary>
    private IEnumerator WaitBeforeFail() {
        yield return new WaitForEndOfFrame();
        OnAdFail();
    }

    #endregion IAdsProvider

    #region IVideoAds

    /// <summary>
    /// No manager is opened; like PlayLastRecordingVideo and VideoSharingModal, this only raises
    /// FalseBackFromBackgroundEvent.
    /// </summary>
    public void ShowVideoManager() {
        OnFalseBackFromBackground();
    }

    public void StartRecordingVideo() {
    }

    public void StopRecordingVideo() {
    }

    public void PauseRecordingVideo() {
    }

    public void ResumeRecordingVideo() {
    }

    public bool IsRecordingVideoPaused() {
        return false;
    }

    public bool IsDuringRecordingVideo() {
        return false;
    }

    public void PlayLastRecordingVideo() {
        OnFalseBackFromBackground();
    }

    public void TakeThumbnail() {
    }

    public void LoadThumbnailFromFile(string filePath) {
    }

    public void VideoSharingModal() {
        OnFalseBackFromBackground();
    }

    /// <summary>
    /// Recording is reported as unsupported, in line with the recording methods below doing
    /// nothing.
    /// </summary>
    public bool IsRecordingSupported() {
        return false;
    }

    public bool IsVideoManagerSupported() {
        return false;
    }

    public void SetDisableCoreDevicesForVideoRecording(bool disabled) {
    }

    public void SetLowMemoryDeviceForVideoRecording(bool state) {
    }

    #endregion IVideoAds

    #region IVideoForcoin

    private void OnVideoWatchingCaneceled() {
        if (VideoWatchingCaneceledEvent != null) {
            VideoWatchingCaneceledEvent();
        }
    }

    private void OnVideoWatchedWithSuccess(int points) {
        if (VideoWatchedWithSuccessEvent != null) {
            VideoWatchedWithSuccessEvent(points);
        }
    }

    private void OnFailWhileWathchingVideo() {
        if (FailWhileWathchingVideoEvent != null) {
            FailWhileWathchingVideoEvent();
        }
    }

    private void OnFailWhileVideoCaching() {
        if (FailWhileVideoCachingEvent != null) {
            FailWhileVideoCachingEvent();
        }
    }

    private void OnSuccessWhileVideoCaching() {
        if (SuccessWhileVideoCachingEvent != null) {
            SuccessWhileVideoCachingEvent();
        }
    }

    public PMVideoAvailability Availability {
        get { return PMVideoAvailability.instant; }
    }


    /// <summary>
    /// Uses the same two checks as ShowVideoForCoin, so a true result means a call made right away
    /// would start playback and not report failure.
    /// </summary>
    public bool IsVideoAvailable() {
        return ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact();
    }

    public bool CanCached() {
        return false;
    }

    /// <summary>
    /// Nothing is downloaded. The current availability check becomes SuccessWhileVideoCachingEvent
    /// or FailWhileVideoCachingEvent, raised at the end of the frame.
    /// </summary>
    public void CacheVideoForCoin() {
        if (ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact()) {
            StartCoroutine(WaitBeforeSuccessCache());
        } else {
            StartCoroutine(WaitBeforeFailCache());
        }
    }

    /// <summary>
    /// Unlike ShowAd, this returns nothing, so FailWhileWathchingVideoEvent at the end of the frame
    /// is the only sign of failure.
    /// </summary>
    public void ShowVideoForCoin() {
        if (ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact()) {
            OnFalseBackFromBackground();
            // Marks the playback as a coin video, so OnVideoCompleted can pay the reward or
            // EndOfImpact can report a cancel.
            isVideoDisplayed = true;
            ApplifierImpactMobile.showImpact();
        } else {
            StartCoroutine(WaitBeforeFailWatching());
        }
    }

    public void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue) {
        string key;
        // level and level_name map to their own names, and every other value maps to score.
        switch (metadataKey) {
            case VideoManagerMetadata.level:
                key = "level";
                break;
            case VideoManagerMetadata.level_name:
                key = "level_name";
                break;
            default:
                key = "score";
                break;
        }
    }

    /// <summary>
    /// This coroutine and the two below it defer their event to the end of the frame, so the
    /// caller's method has returned first.
    /// </summary>
    private IEnumerator WaitBeforeFailWatching() {
        yield return new WaitForEndOfFrame();
        OnFailWhileWathchingVideo();
    }

    private IEnumerator WaitBeforeFailCache() {
        yield return new WaitForEndOfFrame();
        OnFailWhileVideoCaching();
    }

    private IEnumerator WaitBeforeSuccessCache() {
        yield return new WaitForEndOfFrame();
        OnSuccessWhileVideoCaching();
    }

    #endregion

    #region Impact Event
    /// <summary>
    /// Handles both kinds of playback, because both use showImpact. Each flag is checked on its
    /// own, so if both were set, EndOfAdEvent and VideoWatchingCaneceledEvent both fire.
    /// </summary>
    private void EndOfImpact() {
        if (Logger.DEBUG) {
            Logger.Log("End Of IMPACT Ad");
        }
        if (isAdShow) {
            // Cleared before raising the event, so a repeated EndOfImpact does not raise
            // EndOfAdEvent twice.
            isAdShow = false;
            if (Logger.DEBUG) {
                Logger.Log("AS AD");
            }
            OnEndOfAd();
        }
        if (isVideoDisplayed) {
            isVideoDisplayed = false;
            if (Logger.DEBUG) {
                Logger.Log("AS VIDEO");
            }
            // Reached only when OnVideoCompleted has not cleared the flag first, for example
            // because the video was skipped.
            OnVideoWatchingCaneceled();
        }
    }

    /// <summary>
    /// Must run before EndOfImpact for a reward to count; clearing the flag here stops EndOfImpact
    /// from also reporting a cancel. A skipped video earns nothing and EndOfImpact reports a cancel.
    /// </summary>
    private void OnVideoCompleted(string rewardItemKey, bool skipped) {
        if (Logger.DEBUG) {
            Logger.Log("OnVideoCompleted params=" + rewardItemKey + "," + skipped);
        }
        // rewardItemKey is only logged; the size of the reward comes from the EVERYPLAY_REWARD
        // local parameter.
        if (isVideoDisplayed && !skipped) {
            isVideoDisplayed = false;
            int point = 1;
            // A failed TryParse sets point to 0, so point is reset to 1. For example, "5" gives 5
            // and "abc" gives 1, while "0" parses and pays 0.
            if (!int.TryParse(PluginManager.GetLocalParameter("EVERYPLAY_REWARD"), out point)) {
                point = 1;
            }
            OnVideoWatchedWithSuccess(point);
        }
    }
    #endregion Impact Event
}
