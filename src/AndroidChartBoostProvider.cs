/*
 * Wraps the ChartboostAndroid plugin as an ad provider: the public Show methods ask the plugin to
 * show or cache interstitials, more-apps pages and rewarded videos, and ChartboostAndroidManager
 * callbacks, wired up in InitEventHandlers, report back through this class's events. Shared flags
 * tie the two sides together: isAdShow marks an ad requested and not yet ended, cacheAndShow marks
 * a Default interstitial to be shown as soon as it finishes caching, and hasCachedInterestitial
 * and haveCachedLocations record which interstitials are ready. Initialize must run first, since
 * it creates the dictionary and the manager object and starts caching the Default interstitial.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidChartBoostProvider : MonoBehaviour, IAdsProvider, ILocationAdsProvider, IProvider, IVideoAds
{
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction ProviderMakePauseEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;
	
    private void OnFalseBackFromBackground()
    {
        if (FalseBackFromBackgroundEvent != null)
            FalseBackFromBackgroundEvent();
    }
	
	private void OnAdFail()
    {
        if (AdFailEvent != null)
            AdFailEvent();
    }
	
	private void OnEndOfAd()
    {
        if (EndOfAdEvent != null)
            EndOfAdEvent();
    }
	
	private void OnEndOfMoreGames()
    {
        if (EndOfMoreGamesEvent != null)
            EndOfMoreGamesEvent();
    }
	
	private void OnBannerHide()
    {
        if (BannerHideEvent != null)
            BannerHideEvent();
    }
	
	private void OnBannerNotShown()
    {
        if (BannerIsNotShownEvent != null)
            BannerIsNotShownEvent();
    }
	
	/// <summary>
	/// Subscribes to the manager's static events; calling it more than once adds the handlers
	/// again, so each callback would then run once per subscription.
	/// </summary>
	private void InitEventHandlers()
	{
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent; 
        ChartboostAndroidManager.didFinishInterstitialEvent += didFinnishInterestitalEvent;
        ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent += didFailToLoadMoreAppsEvent; 
        ChartboostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent; 
        ChartboostAndroidManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;


        // The reward is paid at finish only if a completion stored points earlier: complete with
        // 10 stores 10, then finish raises VideoWatchedWithSuccessEvent(10) and resets to -1,
        // while a finish with no completion raises nothing.
        ChartboostAndroidManager.didFinishRewardedVideoEvent += delegate( string location, string reason ) {		
            if(Logger.DEBUG) Logger.Log("CB VIDEO didFinishRewardedVideoEvent : location="+location+" reason="+reason);

            if (currentVideoPoints != -1) 
                OnVideoWatchedWithSuccess(currentVideoPoints);

            currentVideoPoints = -1;
        };
        
        ChartboostAndroidManager.didCompleteRewardedVideoEvent += delegate( int points ) {		
            if(Logger.DEBUG) Logger.Log("CB VIDEO  didCompleteRewardedVideoEvent : points="+points);
            currentVideoPoints = points;
        };
        
        
        ChartboostAndroidManager.didCacheRewardedVideoEvent += delegate( string location ) {		
            if(Logger.DEBUG) Logger.Log("CB VIDEO  didCacheRewardedVideoEvent : location="+location);
        };
	}
	
    /// <summary>
    /// The Default location is tracked by hasCachedInterestitial and cacheAndShow, every other
    /// location by haveCachedLocations; a failed Default cache reports AdFail only when a ShowAd is
    /// waiting on it.
    /// </summary>
    private void didFailToLoadInterstitialEvent(string location)
    {
		Logger.Log("didFailToLoadInterstitialEvent: "+location);
		if(location=="Default")
		{
			if(cacheAndShow)
			{
				cacheAndShow = false;
				isAdShow = false;
				OnAdFail();	
			}
			hasCachedInterestitial = false;
		}
		else
		{
			// The first failure for a named location reports AdFail, records it as not cached and
			// requests a new cache; later failures only mark it not cached, so the automatic retry
			// happens once per location.
			if(!haveCachedLocations.ContainsKey(location))
			{
				isAdShow = false;
				OnAdFail();	
				haveCachedLocations.Add(location, false);
				ChartboostAndroid.cacheInterstitial(location);
			}
			else
				haveCachedLocations[location] = false;
		}
		// A request still marked as showing, e.g. after a later failure for a known location, is
		// closed out with EndOfAd.
		if(isAdShow)
		{
			isAdShow = false;
			OnEndOfAd();
		}
    }
 
    /// <summary>
    /// Maps the plugin's finish reason to a handler; a reason other than click, close or dismiss is
    /// ignored and leaves isAdShow set.
    /// </summary>
    private void didFinnishInterestitalEvent(string location, string reason)
    {
		if(reason == "click")
			didClickInterstitialEvent(location);
		else if(reason == "close")
			didCloseInterstitialEvent(location);
		else if(reason == "dismiss")
			didDismissInterstitialEvent(location);
    }
	
	private void didDismissInterstitialEvent(string location)
	{
		Logger.Log("didDismissInterstitialEvent: "+location);
		// Clearing cacheAndShow here stops a Default cache that completes afterwards from showing
		// an ad.
		if(cacheAndShow)
		{
			cacheAndShow = false;	
		}
		if(isAdShow)
			OnEndOfAd();
		
		isAdShow = false;
	}
	
	private void didCloseInterstitialEvent(string location)
	{
		Logger.Log("didCloseInterstitialEvent: "+location);
		// The isAdShow check makes EndOfAd fire at most once per show request, whichever of click,
		// close or dismiss arrives.
		if(isAdShow)
			OnEndOfAd();
		
		isAdShow = false;
	} 
	
	private void didClickInterstitialEvent(string location)
	{
		Logger.Log("didClickInterstitialEvent: "+location);
		if(isAdShow)
			OnEndOfAd();
		
		isAdShow = false;
	}
	
    private void didCacheInterstitialEvent(string location)
    {
		// When ShowAd is waiting (cacheAndShow), the freshly cached Default ad is shown at once
		// and the next one is cached; otherwise it is only marked ready for the next ShowAd.
		if(location == "Default")
		{
			if(!cacheAndShow)
			{
				hasCachedInterestitial = true;
			}
			else
			{
				cacheAndShow = false;
				OnFalseBackFromBackground();
		        hasCachedInterestitial = false;
		        ChartboostAndroid.showInterstitial("Default");
		        ChartboostAndroid.cacheInterstitial("Default");
			}
		}
		else
		{
			// Named locations are only marked ready here; ShowAdWithLocation shows them.
			if(!haveCachedLocations.ContainsKey(location))
				haveCachedLocations.Add(location, true);
			else
				haveCachedLocations[location] = true;
		}
        Logger.Log("didCacheInterstitialEvent: "+location);
    }

    private void didFailToLoadMoreAppsEvent(string param)
    {
		Logger.Log("didFailToLoadMoreAppsEvent");
		// Whether the more-apps page fails or finishes, EndOfMoreGames is raised only for a
		// pending request.
		if(isAdShow)
			OnEndOfMoreGames();
		
		isAdShow = false;
    }

    private void didFinishMoreAppsEvent(string param, string reason)
    {
		Logger.Log("didFinishMoreAppsEvent: " +param+ " || with reason: " +reason);

		if(isAdShow)
			OnEndOfMoreGames();
		
		isAdShow = false;
    }

    private void didCacheMoreAppsEvent(string location)
    {
        Logger.Log("didCacheMoreAppsEvent " +location);
    }
	
	/// <summary>
	/// Set by ShowAd when no Default interstitial was ready; cleared when that ad is cached and
	/// shown, fails, or is dismissed.
	/// </summary>
	private bool cacheAndShow = false;
	/// <summary>
	/// True only while a Default interstitial is cached and not yet shown.
	/// </summary>
	private bool hasCachedInterestitial = false;
	private bool getMoreGamesWithLocation = false;
	private string moreGamesLocation = null;
	
	#region IAdProvider implementation
	
		public void Initialize(Transform parent, string[] ids)
		{
			haveCachedLocations = new Dictionary<string, bool>();
			
			if(Logger.DEBUG) Logger.Log("Start ChartBoost Initialization");
			if (parent != null)
				transform.parent = parent;
			
			// ids needs at least two entries: the app id first, the signature second.
			string appId = ids[0];
			string appSignature = ids[1];
			GameObject managerObject = null;
			// Creates the GameObject carrying ChartboostAndroidManager, whose static events
			// InitEventHandlers subscribes to.
			managerObject = new GameObject("ChartboostManager", typeof(ChartboostAndroidManager));
			if (parent!=null) managerObject.transform.parent = parent;
			ChartboostAndroid.init(appId, appSignature, true);
			InitEventHandlers();
			hasCachedInterestitial = false;
			// Pre-caches the Default interstitial so the first ShowAd can show it immediately.
			ChartboostAndroid.cacheInterstitial("Default");	
			if(Logger.DEBUG) Logger.Log("Finish ChartBoost Initialization");
		}
	
		public void Initialize (string[] ids)
		{
			Initialize(null, ids);
		}

		public AdType[] GetAdTypes ()
		{
			return new AdType[1];
		}

		public bool ShowAd ()
		{
			return ShowAd(AdType.fullscreen);
		}	

		public bool ShowAd (AdType type)
		{
			Debug.Log("[PM] [CB] ShowAd "+type);
			// Only fullscreen is handled. For it, true is returned whether the ad shows now or
			// after caching, so a failure reaches the caller only through AdFailEvent or
			// EndOfAdEvent.
			if(type!=AdType.fullscreen) return false;
							
			if(hasCachedInterestitial)
			{
				if(Logger.DEBUG) Logger.Log("HAS CACHED INTERESTITIAL");
				OnFalseBackFromBackground();
				ChartboostAndroid.showInterstitial("Default");
				// After showing, the ready flag is cleared and the next Default interstitial is
				// cached straight away.
				hasCachedInterestitial = false;
				ChartboostAndroid.cacheInterstitial("Default");
			}
			else
			{
				// Nothing ready: caching starts, and didCacheInterstitialEvent shows the ad or
				// didFailToLoadInterstitialEvent reports AdFail.
				if(Logger.DEBUG) Logger.Log("DO NOT HAS CACHED INTERESTITIAL, CACHE AND SHOW");
				ChartboostAndroid.cacheInterstitial("Default");
				cacheAndShow = true;
			}
			isAdShow = true;
					
			return true;
		}

		public bool ShowMoreGames ()
		{
			Debug.Log("[PM] [CB] ShowMoreGames");
			ChartboostAndroid.showMoreApps("Default");
			// Cleared again by the more-apps finish or fail handler.
			isAdShow = true;
			
			return true;
		}

		public bool ShowBanner (BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
		{
			return false;
		}

		public bool ShowBanner (BannerPosition bannerPosition)
		{
			return false;
		}
		
		public bool HideBanner()
		{
			return false;
		}
		
		/// <summary>
		/// True from a show request until an end, failure, dismiss, close or click callback clears
		/// it.
		/// </summary>
		private bool isAdShow = false;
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
				return false;
			}
		}

		private bool isProviderEnable = true;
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
		
		private bool isCached = true;
		
		public bool IsCached
		{
			get { return isCached; }
		}

		/// <summary>
		/// The first yield means AdFail fires only after the calling method has returned its
		/// result.
		/// </summary>
		private System.Collections.IEnumerator WaitBeforeFail()
		{
			yield return new WaitForEndOfFrame();
			OnAdFail();
		}
		
		
		private System.Collections.IEnumerator WaitBeforeCache()
		{
			// The int overload of Random.Range gives a whole number of seconds from 0 to 19;
			// realtimeSinceStartup keeps the wait independent of timeScale.
			float time = Random.Range(0, 20);
			float startTime = Time.realtimeSinceStartup;
			
			while(Time.realtimeSinceStartup - startTime < time)
				yield return new WaitForEndOfFrame();
			
			ChartboostAndroid.cacheInterstitial("Default");
		}
		
		public bool ShowAdWithLocation(string location)
		{
			// An unknown location is only cached, with no show and no event; its cache or fail
			// callback then adds it to haveCachedLocations. A known location shows if ready,
			// otherwise fails at end of frame, and either way a new cache is requested.
			if(haveCachedLocations.ContainsKey(location))
			{
				if(haveCachedLocations[location])
				{
					if(Logger.DEBUG) Logger.Log("HAS CACHED INTERESTITIAL");
					ChartboostAndroid.showInterstitial(location);
					haveCachedLocations[location] = false;
					isAdShow = true;
				}
				else 
				{
					if(Logger.DEBUG) Logger.Log("DO NOT HAS CACHED INTERESTITIAL for location "+location);
					StartCoroutine(WaitBeforeFail());
				}
				ChartboostAndroid.cacheInterstitial(location);
			}
			else
				ChartboostAndroid.cacheInterstitial(location);
			
			return true;
		}
		
		public bool ShowMoreGamesWithLocation(string location)
		{
			ChartboostAndroid.showMoreApps(location);
			isAdShow = true;
			return true;
		}
	
		
		private Dictionary<string, bool> haveCachedLocations = null;
		
    #endregion
    
    #region IVideoAds implementation
    
    public event AdActionInt VideoWatchedWithSuccessEvent;
	public event AdAction FailWhileWathchingVideoEvent;
	public event AdAction VideoWatchingCaneceledEvent;
	
	private void OnVideoWatchingCaneceled()
    {
        if (VideoWatchingCaneceledEvent != null)
            VideoWatchingCaneceledEvent();
    }
	
	private void OnVideoWatchedWithSuccess(int points)
    {
        if (VideoWatchedWithSuccessEvent != null)
            VideoWatchedWithSuccessEvent(points);
    }
	 
	private void OnFailWhileWathchingVideo()
    {
        if (FailWhileWathchingVideoEvent != null)
            FailWhileWathchingVideoEvent();
    }


	/// <summary>
	/// Matches IsVideoAvailable, which starts caching and returns false until a video has been
	/// cached.
	/// </summary>
	public PMVideoAvailability Availability{ get { return PMVideoAvailability.after_cache; } }

	/// <summary>
	/// -1 means no completed video awaits its finish callback; otherwise it holds the points from
	/// didCompleteRewardedVideoEvent.
	/// </summary>
	private int currentVideoPoints = -1;


	/// <summary>
	/// Checking also starts caching when nothing is ready, so a later check can return true.
	/// </summary>
	public bool IsVideoAvailable()
	{
		if(ChartboostAndroid.hasCachedRewardedVideo("Default"))
			return true;

		ChartboostAndroid.cacheRewardedVideo("Default");

		return false;
	}


	public void ShowVideoForCoin()
	{
		if(ChartboostAndroid.hasCachedRewardedVideo("Default"))
		{
			ChartboostAndroid.showRewardedVideo("Default");
		}
		else
		{
			// With no cached video, caching starts and the failure is reported at end of frame,
			// after this method returns.
			ChartboostAndroid.cacheRewardedVideo("Default");
			StartCoroutine(WaitBeforeFailWatching());
		}
	}

	private System.Collections.IEnumerator WaitBeforeFailWatching()
	{
		yield return new WaitForEndOfFrame();
		OnFailWhileWathchingVideo();
	}
	#endregion
	
}
