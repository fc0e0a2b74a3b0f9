/*
 * Tracks fullscreen, banner and video-cache state for an ad provider and reports outcomes through
 * the IAdsProvider and IVideoAds events. The flags isAdShow, isBannerShow, isVideoAdCached,
 * cacheForCoin and videoForCoinShowed are shared between the show calls and the public
 * string-argument handlers. ShowVideoAd consumes a cached mark and sets isAdShow, and the handlers
 * for a hidden, clicked, failed or finished ad clear it while raising the matching event.
 * VideoPlaybackEnd also clears the cached mark and, when videoForCoinShowed is set, pays out
 * points read from a remote parameter.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class IOSVungleProvider : MonoBehaviour, IAdsProvider, IKillShowedAd, IVideoAds
{

	#region IProvider implementation

	

	/// <summary>
	/// Only ShowVideoAd sets this, and whichever handler first reports the end or failure clears
	/// it, so each shown ad raises at most one EndOfAdEvent or AdFailEvent.
	/// </summary>
	private bool isAdShow;
	
	private bool isBannerShow;
	
	private bool isVideoAdCached = false;
	
	private bool cacheForCoin;
	
	private bool videoForCoinShowed;
	
	private bool isProviderEnable = true;
	
	/// <summary>
	/// -1 means not yet computed; the first payout fills it and every later payout reuses that
	/// value.
	/// </summary>
	private int pointsForVideo = -1;
	
	private bool isCached = true;
	
	public event AdAction FalseBackFromBackgroundEvent;

	public event AdAction ProviderMakePauseEvent;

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

	private void OnFalseBackFromBackground()
	{
		if (this.FalseBackFromBackgroundEvent != null)
		{
			this.FalseBackFromBackgroundEvent();
		}
	}

	private void OnAdFail()
	{
		if (this.AdFailEvent != null)
		{
			this.AdFailEvent();
		}
	}

	private void OnEndOfAd()
	{
		if (this.EndOfAdEvent != null)
		{
			this.EndOfAdEvent();
		}
	}

	private void OnEndOfMoreGames()
	{
		if (this.EndOfMoreGamesEvent != null)
		{
			this.EndOfMoreGamesEvent();
		}
	}

	private void OnBannerHide()
	{
		if (this.BannerHideEvent != null)
		{
			this.BannerHideEvent();
		}
	}

	private void OnBannerNotShown()
	{
		if (this.BannerIsNotShownEvent != null)
		{
			this.BannerIsNotShownEvent();
		}
	}

	#endregion

	#region IVideoAds implementation

	

	public void AdWasDisplayed (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("AdWasDisplayed = " + text);
		}
	}
	
	public void AdWasHidden (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("AdWasHidden = " + text);
		}
		if (this.isAdShow)
		{
			this.OnEndOfAd();
			this.isAdShow = false;
		}
	}
	
	public void AdWasClicked (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("AdWasClicked = " + text);
		}
		// A click is reported as a return from background before any ad-end handling.
		this.OnFalseBackFromBackground();
		if (this.isAdShow)
		{
			this.OnEndOfAd();
			this.isAdShow = false;
		}
	}
	
	public void AdDidFail (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("AdDidFail = " + text);
		}
		// A failure is credited to the banner first; only with no banner flagged does it count as
		// a failed fullscreen ad, and with neither flagged nothing is raised.
		if (this.isBannerShow)
		{
			this.isBannerShow = false;
			this.OnBannerNotShown();
		}
		else if (this.isAdShow)
		{
			this.isAdShow = false;
			this.OnAdFail();
		}
	}
	
	public void BannerDidLoad (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("BannerDidLoad = " + text);
		}
	}
	
	public void InterestitalDidLoad (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("InterestitalDidLoad = " + text);
		}
	}
	
	public void AdDidLoad (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("AdDidLoad = " + text);
		}
	}
	
	public void VideoAdDidFail (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("VideoAdDidFail = " + text);
		}
		// Only a cache tied to cacheForCoin reports failure, and clearing the flag first makes
		// that report happen once.
		if (this.cacheForCoin)
		{
			this.cacheForCoin = false;
			this.OnFailWhileVideoCaching();
		}
	}
	
	public void VideoAdDidLoad (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("VideoAdDidLoad = " + text);
		}
		// The cached mark is set on every load, with or without a coin request, so a later
		// ShowVideoAd can succeed.
		this.isVideoAdCached = true;
		if (this.cacheForCoin)
		{
			this.cacheForCoin = false;
			this.OnSuccessWhileVideoCaching();
		}
	}
	
	public void VideoPlaybackBegin (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("VideoPlaybackBegin = " + text);
		}
	}
	
	public void VideoPlaybackEnd (string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("VideoPlaybackEnd = " + text);
		}
		// The order is: report return from background, consume the cached mark, end the ad, then
		// pay the reward.
		OnFalseBackFromBackground();
		this.isVideoAdCached = false;
		if (this.isAdShow)
		{
			this.isAdShow = false;
			this.OnEndOfAd();
		}
		if (this.videoForCoinShowed)
		{
			this.videoForCoinShowed = false;
			// The remote value is read on the first payout only; if it was "5", this and every
			// later video pays 5 even when the parameter changes.
			if (this.pointsForVideo <= 0)
			{
				this.pointsForVideo = this.CalculatePointsForVideo();
			}
			this.OnVideoWatchedWithSuccess(this.pointsForVideo);
		}
	}

	#endregion

	#region IAdsProvider implementation

	

	public void Initialize(Transform parent, string[] ids)
	{

	}
	
	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}
	
	public AdType[] GetAdTypes()
	{
		return new AdType[] {AdType.fullscreen};
	}
	
	public bool ShowAd()
	{
		return this.ShowAd(AdType.fullscreen);
	}
	
	public bool ShowAd(AdType type)
	{
		return false;
	}
	
	public bool ShowMoreGames()
	{

		return this.ShowAd();
	}
	
	public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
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
			return this.isAdShow;
		}
	}
	
	public bool IsBannerShowed
	{
		get
		{
			return this.isBannerShow;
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
			return this.isCached;
		}
	}

	#endregion

	#region IKillShowedAd implementation

	public void CacheVideoAd()
	{

	}

	public bool IsVideoAdCached()
	{
		Debug.LogError("Only on android - if you see this on iOS something went verry wrong.");
		return false;
	}

	/// <summary>
	/// With a cached mark, the mark is consumed and the ad is flagged as showing. Otherwise caching
	/// is requested and AdFailEvent follows a frame later. Both paths return true, so callers must
	/// wait for EndOfAdEvent or AdFailEvent.
	/// </summary>
	public bool ShowVideoAd()
	{
		if (this.isVideoAdCached)
		{
			this.isAdShow = true;
			this.isVideoAdCached = false;
			return true;
		}
		else
		{
			this.CacheVideoAd();
			StartCoroutine(WaitBeforeFail());
			return true;
		}
	}

	/// <summary>
	/// Waiting until the end of the frame lets the caller finish handling the true return before
	/// the failure arrives.
	/// </summary>
	private IEnumerator WaitBeforeFail()
	{
		yield return new WaitForEndOfFrame();
		this.OnAdFail();
	}

	/// <summary>
	/// Forces the ad-end path only when an ad is flagged as showing, so repeat calls raise nothing.
	/// </summary>
	public void KillShowedAd()
	{
		if (this.isAdShow)
		{
			this.isAdShow = false;
			this.OnEndOfAd();
		}
	}

	/// <summary>
	/// Returns the positive integer in the remote parameter, otherwise 1: "3" gives 3, while "0",
	/// "-2" or "abc" give 1.
	/// </summary>
	private int CalculatePointsForVideo()
	{
		string pointsParam = PluginManager.GetRemoteParameter("AL_POINTS_FOR_VIDEO");
		int result;
		if (pointsParam != string.Empty && int.TryParse(pointsParam, out result))
		{
			if (result > 0)
			{
				return result;
			}
		}
		return 1;
	}
	
	private void OnVideoWatchingCaneceled()
	{
		if (this.VideoWatchingCaneceledEvent != null)
		{
			this.VideoWatchingCaneceledEvent();
		}
	}

	private void OnVideoWatchedWithSuccess(int points)
	{
		if (this.VideoWatchedWithSuccessEvent != null)
		{
			this.VideoWatchedWithSuccessEvent(points);
		}
	}

	private void OnFailWhileWathchingVideo()
	{
		if (this.FailWhileWathchingVideoEvent != null)
		{
			this.FailWhileWathchingVideoEvent();
		}
	}

	private void OnFailWhileVideoCaching()
	{
		if (this.FailWhileVideoCachingEvent != null)
		{
			this.FailWhileVideoCachingEvent();
		}
	}

	private void OnSuccessWhileVideoCaching()
	{
		if (this.SuccessWhileVideoCachingEvent != null)
		{
			this.SuccessWhileVideoCachingEvent();
		}
	}
	#endregion

	#region IVideoAds implementation

	public PMVideoAvailability Availability
	{
		get
		{
			// Reports that videos are available at once.
			return PMVideoAvailability.instant;
		}
	}
	
	public bool IsVideoAvailable ()
	{
		Debug.LogError("Only on android - if you see this on iOS something went verry wrong.");
		return false;
	}
	
	public void ShowVideoForCoin ()
	{
	}
	
	private IEnumerator WaitBeforeFailWatching()
	{
		yield return new WaitForEndOfFrame();
		this.OnFailWhileWathchingVideo();
	}
	
	private void InitEventHandlers()
	{
	}
	#endregion
}
