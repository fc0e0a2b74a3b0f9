/*
 * Fits Chartboost-style interstitial and more-games callbacks to the game's ad-provider and
 * location-ad interfaces. The show methods only set isAdShow. The did* handlers, which receive a
 * location and sometimes a reason string, clear it and raise EndOfAdEvent, EndOfMoreGamesEvent or
 * AdFailEvent. The "Default" location is tracked through cacheAndShow and hasCachedInterestitial;
 * every other location is tracked in haveCachedLocations, which only Initialize creates, so
 * location calls need Initialize first. Banners and rewarded video are not offered: the banner
 * methods return false and IsVideoAvailable returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IOSChartBoostProvider : MonoBehaviour, IAdsProvider, ILocationAdsProvider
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
	/// isAdShow is shared by interstitials and the more-games screen. Whichever finish handler runs
	/// first clears it, and that handler decides which end event fires.
	/// </summary>
	private bool cacheAndShow = false, isAdShow = false;
    private bool hasCachedInterestitial = false;
	/// <summary>
	/// Maps a non-Default location to whether it is cached. It is null until Initialize runs, so
	/// the location paths throw a NullReferenceException if called earlier.
	/// </summary>
	private Dictionary< string, bool > haveCachedLocations;
	private bool getMoreGamesWithLocation = false;
	private string moreGamesLocation;
	private bool isProviderEnable = true;
	private int currentVideoPoints = -1;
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



    private void InitEventHandlers()
    {
    }
	private void didFailToLoadInterstitialEvent(string location)
    {
		Logger.Log("didFailToLoadInterstitialEvent: " + location);
		// For "Default", subscribers hear of the failure only when a cache-and-show is pending. In
		// every case the cached flag is cleared.
		if (location == "Default")
		{
        	if (cacheAndShow)
        	{    
            	cacheAndShow = false;
            	isAdShow = false;
           		OnAdFail();
        	}
			hasCachedInterestitial = false;
		}
		else
		{
			// The first failure for an unknown location reports AdFailEvent and records the
			// location as not cached. Later failures for that location only update its entry,
			// without any event.
			if (!haveCachedLocations.ContainsKey(location))
			{
				isAdShow = false;
           		OnAdFail();
				haveCachedLocations.Add(location, false);
			}
			else
			{
				haveCachedLocations[location] = false;
			}
		}
		// Any show still marked active is closed with EndOfAdEvent. Where OnAdFail has already
		// cleared isAdShow, this does nothing.
		if (isAdShow)
		{
			isAdShow = false;
			OnEndOfAd();
		}
    }

    private void didFinnishInterestitalEvent(string location, string reason)
    {        
        // The close reason selects the handler by exact string. Any other reason is ignored and
        // leaves isAdShow set.
        if (reason == "click")
        {
            didClickInterstitialEvent(location);            
        }
        else if (reason == "close")
        {
            didCloseInterstitialEvent(location);            
        }
        else if (reason == "dismiss")
        {
            didDismissInterstitialEvent(location);
        }
    }

    private void didDismissInterstitialEvent(string location)
    {
        Logger.Log("didDismissInterstitialEvent: " + location);
        // Only a dismissal cancels a pending cache-and-show; a close or a click leaves it pending.
        if (cacheAndShow)
        {
            cacheAndShow = false;        
        }
		if (isAdShow)
		{
			OnEndOfAd();
		}
		isAdShow = false;
    }

    private void didCloseInterstitialEvent(string location)
    {
        Logger.Log("didCloseInterstitialEvent: " + location);
		if (isAdShow)
		{
			OnEndOfAd();
		}
		isAdShow = false;
    }

    private void didClickInterstitialEvent(string location)
    {
        Logger.Log("didClickInterstitialEvent: " + location);
		if (isAdShow)
		{
			OnEndOfAd();
		}
		isAdShow = false;
    }

    private void didCacheInterstitialEvent(string location)
    {
    	if (location == "Default")
		{
			// Without a pending show the ad is simply kept as cached. With one, it counts as used:
			// the pending flag and the cached flag are cleared and FalseBackFromBackgroundEvent is
			// raised.
			if (!cacheAndShow)
			{        
				hasCachedInterestitial = true;
			}
			else
			{
				cacheAndShow = false;

				OnFalseBackFromBackground();		
				hasCachedInterestitial = false;
			}
		}
		else
		{
			// The first cache of a new location stores false; only a later cache stores true.
			// Example: caching "Menu" twice gives false, then true.
			if (!haveCachedLocations.ContainsKey(location))
			{
				haveCachedLocations.Add(location, false);
			}
			else
			{
				haveCachedLocations[location] = true;
			}
		}
		Logger.Log("didCacheInterstitialEvent: " + location);
    }

    private void didFailToLoadMoreAppsEvent(string param)
    {
        Logger.Log("didFailToLoadMoreAppsEvent");
		// A failed more-games screen is reported through EndOfMoreGamesEvent, not AdFailEvent, and
		// only if it was marked shown.
		if (isAdShow)
        {
        	OnEndOfMoreGames();
        }
		isAdShow = false;
    }

    private void didFinishMoreAppsEvent(string param, string reason)
    {
		Logger.Log("didFinishMoreAppsEvent: " + param + " || with reason: " + reason);
        if (isAdShow)
        {
        	OnEndOfMoreGames();
        }
		isAdShow = false;
    }

    private void didCacheMoreAppsEvent(string location)
    {
        Logger.Log("didCacheMoreAppsEvent " + location);
    }

	public void Initialize(Transform parent, string[] ids)
	{
		haveCachedLocations = new Dictionary< string, bool >();
		if(Logger.DEBUG)
		{
			Logger.Log("Start ChartBoost Initialization");
		}
		if (parent != null)
		{
			transform.parent = parent;
		}		
		
		// Both ids[0] and ids[1] are read, so ids must hold at least two elements or an
		// IndexOutOfRangeException is thrown.
		string appKey = ids[0];
		string appSign = ids[1];

		if(Logger.DEBUG)
		{
			Logger.Log("Finish ChartBoost Initialization");
		}
	}

	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}

	public AdType[] GetAdTypes()
	{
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
			// Only the show flag is set, and true is returned for fullscreen. Every other AdType
			// returns false.
			isAdShow = true;
			return true;
		}

		return false;
	}

	public bool ShowMoreGames()
	{
		isAdShow = true;
		return true;
	}

	public bool ShowBanner (BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		return false;
	}

	public bool ShowBanner(BannerPosition bannerPosition)
	{
		return false;
	}

	public bool HideBanner()
	{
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
			return false;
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


	private IEnumerator WaitBeforeFail()
    {
        yield return new WaitForEndOfFrame();
                
		OnAdFail();
    }

	private IEnumerator WaitBeforeCache()
    {
        // The int overload of Random.Range is used, so the wait is a whole number of seconds from
        // 0 to 19. It is measured in real time, unaffected by Time.timeScale.
        float time = UnityEngine.Random.Range(0, 20);
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < time)
        {
            yield return new WaitForEndOfFrame();
        }
    } 
	
	public bool ShowAdWithLocation(string location)
	{
		// isAdShow is set for any location that has an entry, whether it is stored as cached or
		// not. True is returned even for unknown locations.
		if (haveCachedLocations.ContainsKey(location))
		{
			isAdShow = true;
		}
		return true;
	}
	public bool ShowMoreGamesWithLocation(string location)
	{
		isAdShow = true;
		return true;
	}
	
	private void OnVideoWatchingCaneceled()
	{
		if (VideoWatchingCaneceledEvent != null)
		{
			VideoWatchingCaneceledEvent();
		}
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
		return false;
	}

	public void ShowVideoForCoin()
	{
	}

	private IEnumerator WaitBeforeFailWatching()
    {
        yield return new WaitForEndOfFrame();

		OnFailWhileWathchingVideo();
    }

}
