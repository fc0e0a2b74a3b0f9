/*
 * Connects the game's ad-provider interface to the AppLovin plugin. Initialize names this
 * GameObject "AppLovinProvider" and registers that same name as the plugin's Unity listener, and
 * plugin events then arrive as strings at onAppLovinEventReceived, which dispatches them to the
 * handler methods. The show methods set flags (isAdShow, isBannerShow, videoForCoinShowed) before
 * anything is shown, and the handlers test and clear those flags to choose which event reaches
 * subscribers. Video readiness is tracked by isVideoAdCached and whileCaching. When nothing is
 * cached, the video show methods report failure at the end of the frame through a coroutine, not
 * during the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IOSAppLovinProvider: MonoBehaviour, IAdsProvider, IKillShowedAd
{
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction ProviderMakePauseEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;
	public event AdActionInt VideoWatchedWithSuccessEvent;
	public event AdAction FailWhileWathchingVideoEvent;
	public event AdAction VideoWatchingCaneceledEvent;

	/// <summary>
	/// These flags are shared by the show methods and the plugin callbacks. A callback clears the
	/// flag it acts on, so a later callback for the same show does not raise the end or fail event
	/// again.
	/// </summary>
	private bool isAdShow = false, isBannerShow = false, isVideoAdCached = false, cacheForCoin = false, videoForCoinShowed = false, whileCaching = false;
	private bool isProviderEnable = true;
	/// <summary>
	/// -1 means the reward has not been computed yet. VideoPlaybackEnd computes it on the first
	/// reward and reuses it for every later reward.
	/// </summary>
	private int pointsForVideo = -1;
	private bool isCached = true;
	
	private void OnFalseBackFromBackground()
	{
		if (FalseBackFromBackgroundEvent != null)
		{
			FalseBackFromBackgroundEvent();
		}
	}

	private void OnAdFail()
	{
		if (AdFailEvent != null)
		{
			AdFailEvent();
		}
	}

	private void OnEndOfAd()
	{
		if (EndOfAdEvent != null)
		{
			EndOfAdEvent();
		}
	}

	private void OnEndOfMoreGames()
	{
		if (EndOfMoreGamesEvent != null)
		{
			EndOfMoreGamesEvent();
		}
	}

	private void OnBannerHide()
	{
		if (BannerHideEvent != null)
		{
			BannerHideEvent();
		}
	}

	private void OnBannerNotShown()
	{
		if (BannerIsNotShownEvent != null)
		{
			BannerIsNotShownEvent();
		}
	}

	/// <summary>
	/// This must stay public because the plugin reaches this object through the listener name
	/// registered in Initialize. A string that matches none of the branches is ignored.
	/// </summary>
	public void onAppLovinEventReceived(string evt)
	{
		
		if (evt == "HIDDENINTER")
		{
			// AdWasHidden runs first and clears isAdShow, so the isAdShow check in
			// VideoPlaybackEnd does not raise EndOfAdEvent a second time. For a rewarded show,
			// only the videoForCoinShowed branch then acts.
			AdWasHidden(evt);
			VideoPlaybackEnd(evt);
		}
		else if (evt == "CLICKED")
		{
			AdWasClicked(evt);
		}
		else if (evt == "LOADFAILED")
		{
			AdDidFail(evt);
		}      
		else if (evt == "LOADEDBANNER")
		{
			BannerDidLoad(evt);
		}      
		else if (evt == "LOADEDINTER")
		{
			InterestitalDidLoad(evt);
		}      
		else if (evt == "LOADEDREWARDED")
		{
			VideoAdDidLoad(evt);
		}		
		else if (evt == "VIDEOBEGAN")
		{
			VideoPlaybackBegin(evt);
		}
	}
	
	public void AdWasDisplayed(string text)
	{
	}
	
	public void AdWasHidden(string text)
	{
		if (isAdShow)
		{
			OnEndOfAd();
			isAdShow = false;
		}
	}
	
	public void AdWasClicked(string text)
	{
		// Subscribers receive FalseBackFromBackgroundEvent before EndOfAdEvent. When no ad is
		// marked shown, only the first of these fires.
		OnFalseBackFromBackground();
		if (isAdShow)
		{
			OnEndOfAd();
			isAdShow = false;
		}
	}
	
	public void AdDidFail(string text)
	{
		// A load failure is attributed by priority: a requested banner first, then a pending
		// interstitial, and otherwise a video. If the banner and interstitial flags are both set,
		// only the banner is reported, and isAdShow stays true.
		if (isBannerShow)
		{
			isBannerShow = false;
			OnBannerNotShown();	
		}
		
		else if (isAdShow)
		{				
			isAdShow = false;
			OnAdFail();		
		}
		else
		{
			VideoAdDidFail(text);
		}
	}
	
	//Hide after plugin if request to show is done but not called
	public void BannerDidLoad(string text)
	{
		// HideBanner clears isBannerShow, so a banner that finishes loading after the hide request
		// is hidden here.
		if (!isBannerShow)
		{
			AppLovin.HideAd();
		}
	}
	
	public void InterestitalDidLoad(string text)
	{
		if (!isAdShow)
		{
		}
	}
	
	
	public void AdDidLoad(string text)
	{
	}
	
	//Video ad listeners
	
	public void VideoAdDidFail(string text)
	{
		// Only a rewarded show in progress gets FailWhileWathchingVideoEvent. A failure while
		// merely caching just resets the caching flags.
		if (videoForCoinShowed)
		{			
			videoForCoinShowed = false;
			OnFailWhileWathchingVideo();			
		}

		whileCaching = false;
		if (cacheForCoin)
		{
			cacheForCoin = false;
		}
	}

	public void VideoAdDidLoad(string text)
	{
		// A load counts as cached only when it answers a caching request (whileCaching is true).
		// Any other rewarded load leaves isVideoAdCached unchanged.
		if (whileCaching)
		{
			isVideoAdCached = true;
			whileCaching = false;
		}
		
		if (cacheForCoin)
		{
			cacheForCoin = false;
		}
	}
	
	public void VideoPlaybackBegin(string text)
	{
	}
	
	public void VideoPlaybackEnd(string text)
	{			
		// A finished video is consumed, so the cached flag is dropped and a new cache is requested
		// before any events are raised.
		isVideoAdCached = false;
		CacheVideoAd();

		if (isAdShow)
		{
			isAdShow = false;
			OnEndOfAd();
		}

		if (videoForCoinShowed)
		{
			OnFalseBackFromBackground();				
			videoForCoinShowed = false;
			// Example: if AL_POINTS_FOR_VIDEO is "5", the first reward stores 5, and later rewards
			// pay 5 without reading the remote parameter again.
			if (pointsForVideo <= 0)
			{
				pointsForVideo = CalculatePointsForVideo();
			}
			OnVideoWatchedWithSuccess(pointsForVideo);
		}	
	}

	
	public void Initialize(Transform parent, string[] ids)
	{
		if(Logger.DEBUG)
		{
			Logger.Log("Start AppLovin Initialization");
		}
		if (parent != null)
		{
			transform.parent = parent;
		}	
		
		gameObject.name = "AppLovinProvider";
		
		// ids[0] is the SDK key, so ids must hold at least one element.
		AppLovin.SetSdkKey(ids[0]);
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener("AppLovinProvider");
		
		if(Logger.DEBUG)
		{
			Logger.Log("End AppLovin Initialization");
		}
	}

	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}

	public AdType[] GetAdTypes()
	{
		// Returns a one-element array that holds AdType's default value.
		return new AdType[1];
	}

	public bool ShowAd()
	{
		return ShowAd(AdType.fullscreen);
	}

	public bool ShowAd(AdType type)
	{
		if (type == AdType.fullscreen)
		{
			// The flag is set before the plugin call so that the hidden, clicked and failed
			// callbacks can match the result to this show.
			isAdShow = true;			
			AppLovin.ShowInterstitial();
			return true;
		}

		return false;
	}

	public bool ShowMoreGames()
	{
		return ShowAd();
	}

	public bool ShowBanner (BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		// The suggested width is truncated to an int; for example, 320.7 becomes 320.
		AppLovin.SetAdWidth((int) suggestedSize.x);
		return ShowBanner (bannerPosition);
	}

	public bool ShowBanner(BannerPosition bannerPosition)
	{
		// The flag is set before the position check. A position outside the six listed shows
		// nothing, yet the flag stays set and the method still returns true.
		isBannerShow = true;
		
		if (bannerPosition == BannerPosition.bottom_center)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_CENTER, AppLovin.AD_POSITION_BOTTOM);
		}
		else if (bannerPosition == BannerPosition.bottom_left)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_LEFT, AppLovin.AD_POSITION_BOTTOM);
		}
		else if (bannerPosition == BannerPosition.bottom_right)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_RIGHT, AppLovin.AD_POSITION_BOTTOM);
		}
		else if (bannerPosition == BannerPosition.up_center)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_CENTER, AppLovin.AD_POSITION_TOP);
		}
		else if (bannerPosition == BannerPosition.up_left)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_LEFT, AppLovin.AD_POSITION_TOP);
		}
		else if (bannerPosition == BannerPosition.up_right)
		{
			AppLovin.ShowAd(AppLovin.AD_POSITION_RIGHT, AppLovin.AD_POSITION_TOP);
		}
		return true;
	}

	public bool HideBanner()
	{
        // A banner is hidden and BannerHideEvent raised only when it is marked shown. Otherwise
        // the method returns false and does nothing.
        if (isBannerShow)
        {
            isBannerShow = false;
            AppLovin.HideAd();
            OnBannerHide();
			return true;
        }
		return false;
	}

	public bool IsAdShowed
	{
		get
		{
			return isAdShow;
		}
	}
	
	public bool IsBannerShowed
	{
		get
		{
			return isBannerShow;
		}
	}

    public bool IsProviderEnable
	{
		get
        {
			return isProviderEnable; 
		}
		
		set
        {
        	isProviderEnable = value; 
        }
	}

    public bool IsCached
    {
		get
        {
            return isCached;
        }
    }

	public void CacheVideoAd()
	{		
	}
	
	public bool IsVideoAdCached()
	{
        return isVideoAdCached;
	}

	public bool ShowVideoAd()
	{
		// A cached video is consumed by marking the ad shown. Both paths return true; without a
		// cache, the failure comes later through AdFailEvent.
		if (isVideoAdCached)
		{
			isAdShow = true;
			isVideoAdCached = false;
			return true;
		}
		else
		{
			CacheVideoAd();
			StartCoroutine(WaitBeforeFail());
		}
		return true;
	}



	private IEnumerator WaitBeforeFail()
    {
        // Waiting for the end of the frame means AdFailEvent fires after ShowVideoAd has already
        // returned true to its caller.
        yield return new WaitForEndOfFrame();
                
		OnAdFail();
    }

	public void KillShowedAd()
	{
		if (isAdShow)
		{
			isAdShow = false;
			OnEndOfAd();
		}
	}

	private int CalculatePointsForVideo()
	{
		int points;
		// Falls back to 1 when the parameter is empty, unparsable or not positive. For example,
		// "0" and "abc" both give 1, while "7" gives 7.
		if (PluginManager.GetRemoteParameter("AL_POINTS_FOR_VIDEO") != string.Empty && int.TryParse(PluginManager.GetRemoteParameter("AL_POINTS_FOR_VIDEO"), out points) && points > 0)
		{
			return points;
		}		
		return 1;	
	}

	private void OnVideoWatchedWithSuccess(int points)
	{
		if (VideoWatchedWithSuccessEvent != null)
		{
			VideoWatchedWithSuccessEvent(points);
		}
	}

	private void OnFailWhileWathchingVideo()
	{
		if (FailWhileWathchingVideoEvent != null)
		{
			FailWhileWathchingVideoEvent();
		}
	}

	public PMVideoAvailability Availability
	{
		get {
			return PMVideoAvailability.after_cache;
		}
	}

	public bool IsVideoAvailable()
	{
		// Caching is requested only when a video is neither cached nor already being cached, so
		// repeated polls do not stack requests. The return value is the state before any new cache
		// completes.
		if (!isVideoAdCached && !whileCaching)
		{
			CacheVideoAd();
		}
		return isVideoAdCached;
	}

	public void ShowVideoForCoin()
	{
		// Consumes the cache and sets videoForCoinShowed, which VideoPlaybackEnd needs in order to
		// pay the reward, or VideoAdDidFail to report the failure.
		if (isVideoAdCached)
		{
			isVideoAdCached = false;
			videoForCoinShowed = true;
		}
		else
		{
			if (!whileCaching)
			{
				CacheVideoAd();
			}
            StartCoroutine(WaitBeforeFailWatching());
		}
	}

	private IEnumerator WaitBeforeFailWatching()
    {
        yield return new WaitForEndOfFrame();

		OnFailWhileWathchingVideo();
    }
}
