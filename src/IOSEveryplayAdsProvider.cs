/*
 * Uses ApplifierImpactMobile for both fullscreen ads and rewarded video. Initialize creates a
 * child GameObject with that component, configures it, initializes it and registers static close
 * and video-completed delegates. ShowAd and ShowVideoForCoin both call showImpact, and the
 * isAdShow and isVideoDisplayed flags tell the shared callbacks, EndOfImpact and OnVideoCompleted,
 * which kind of show ended. When the SDK cannot show, failure is reported at the end of the frame
 * through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IOSEveryplayAdsProvider : MonoBehaviour, IAdsProvider, IVideoAds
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

	private ApplifierImpactMobile impact;
    /// <summary>
    /// isAdShow marks a fullscreen show and isVideoDisplayed a rewarded show. Each is cleared by
    /// the first callback that reports on it.
    /// </summary>
    private bool isAdShow = false, isVideoDisplayed = false;
	private bool isProviderEnable = true;
	private bool isCached = true;
	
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

    private void OnFalseBackFromBackground()
    {
        if (FalseBackFromBackgroundEvent != null)
        {
            FalseBackFromBackgroundEvent();
        }
    }

	private void EndOfImpact()
	{
		if (Logger.DEBUG)
		{
			Logger.Log("End Of IMPACT Ad");
		}
		
		if (isAdShow)
		{
			isAdShow = false;
			if (Logger.DEBUG)
			{
				Logger.Log("AS AD");
			}
			OnEndOfAd();
		}
		
		// A rewarded video that completed unskipped has already had isVideoDisplayed cleared in
		// OnVideoCompleted, so closing it raises no cancel. A skipped video, or one that never
		// completed, is reported here as canceled.
		if (isVideoDisplayed)
		{
			isVideoDisplayed = false;
			if (Logger.DEBUG)
			{
				Logger.Log("AS VIDEO");
			}
			OnVideoWatchingCaneceled();
		}
	}

	private void OnVideoCompleted(string rewardItemKey, bool skipped)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("OnVideoCompleted params=" + rewardItemKey + "," + skipped);
		}
		
		// A skipped video pays nothing here, and its flag stays set so that EndOfImpact reports
		// the cancel.
		if (isVideoDisplayed && !skipped)
		{
			isVideoDisplayed = false;		
			int points = 1;
			// TryParse leaves 0 on failure, so the reward is reset to 1. Example: "3" pays 3 and
			// "" pays 1, while "0" or "-2" parses and is passed on unchanged.
			if (!int.TryParse(PluginManager.GetLocalParameter("EVERYPLAY_REWARD"), out points))
			{
				points = 1;
			}		
			OnVideoWatchedWithSuccess(points);
		}
	}

	public void Initialize(Transform parent, string[] ids)
	{
		if(Logger.DEBUG)
		{
			Logger.Log("Start Everplay Initialization");
		}
		if (parent != null)
		{
			transform.parent = parent;
		}
		
		// The component is added through the GameObject constructor and then fetched. The object
		// is parented under this provider so that it shares this provider's parent in the
		// hierarchy.
		GameObject impactObject = new GameObject("ApplifierImpactMobile", typeof(ApplifierImpactMobile));
		impactObject.transform.parent = transform;

		impact = (ApplifierImpactMobile) impactObject.GetComponent(typeof(ApplifierImpactMobile));
		
		impact.debugModeEnabled = false;
		impact.testModeEnabled = false;
		impact.noOfferscreen = true;
		impact.videoUsesDeviceOrientation = true;
		impact.gameId = ids[0];
		// Test mode turns on both debug mode and test mode when the local parameter equals "TRUE"
		// in any case.
		if (PluginManager.GetLocalParameter("Everyplay_test_mode").ToUpper() == "TRUE")
		{
			impact.debugModeEnabled = true; 
			impact.testModeEnabled = true; 
		}
		impact.Initialize();
		
		// The delegates are static on ApplifierImpactMobile and route every close and completion
		// to this instance.
		ApplifierImpactMobile.setCloseDelegate(EndOfImpact);
		ApplifierImpactMobile.setVideoCompletedDelegate(OnVideoCompleted);
		
		if(Logger.DEBUG)
		{
			Logger.Log("End Everplay Initialization");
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
			// Both SDK checks must pass; otherwise AdFailEvent fires at the end of the frame. A
			// fullscreen request returns true on either path.
			if (ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact())
			{
				isAdShow = true;
				ApplifierImpactMobile.showImpact();
			}
			else
			{
				StartCoroutine(WaitBeforeFail());
			}
		
		return true;
		}

		return false;
	}

	public bool ShowMoreGames()
	{
		return false;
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

    public bool IsCached
    {
		get
        {
            return isCached;
        }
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

	
	private IEnumerator WaitBeforeFail()
    {
        yield return new WaitForEndOfFrame();

		OnAdFail();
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
			// Availability is reported as instant because IsVideoAvailable asks the SDK directly
			// rather than tracking a cache.
			return PMVideoAvailability.instant;
		}
	}

	public bool IsVideoAvailable()
	{
		return ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact();
	}

	public void ShowVideoForCoin()
	{
		if (ApplifierImpactMobile.canShowCampaigns() && ApplifierImpactMobile.canShowImpact())
		{
			// FalseBackFromBackgroundEvent is raised before the video opens, and isVideoDisplayed
			// is set so the callbacks treat this show as rewarded.
			OnFalseBackFromBackground();
			isVideoDisplayed = true;
			ApplifierImpactMobile.showImpact();
		}
		else
		{
			StartCoroutine(WaitBeforeFailWatching());
		}
	}

	private IEnumerator WaitBeforeFailWatching()
	{
		yield return new WaitForEndOfFrame();
		
		OnFailWhileWathchingVideo();
	}
}
