/*
 * Keeps banner and fullscreen state around AdBinding and reports changes through IAdsProvider and
 * IVideoAds events. Initialize prepares a video, ShowVideoForCoin plays it, and VideoCompleted
 * pays a fixed single point. Banner display is split across three flags. ShowBanner only marks a
 * banner wanted, AdViewChange reacts when the view appears or disappears, and HideBanner destroys
 * a visible view, defers the hide until the view appears, or reports it a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IOSiAdProvider : MonoBehaviour, IAdsProvider, IVideoAds
{
	private bool isBannerShow;
	
	private bool isAdShow;
	
	/// <summary>
	/// True only after AdViewChange saw the view appear while a banner was wanted.
	/// </summary>
	private bool isBannerViewShowed;
	
	/// <summary>
	/// Set when HideBanner arrives after ShowBanner but before the view appeared; the next
	/// AdViewChange consumes it.
	/// </summary>
	private bool shouldHideBanner;
	
	private bool isCached;
	
	private bool isProviderEnable = true;
	
	#region IProvider implementation
	public event AdAction FalseBackFromBackgroundEvent;
	
	public event AdAction ProviderMakePauseEvent;
	
	public event AdAction AdFailEvent;
	
	public event AdAction EndOfAdEvent;
	
	public event AdAction EndOfMoreGamesEvent;
	
	public event AdAction ShowAdEvent;
	
	public event AdAction ShowMoreGamesEvent;
	
	public event AdAction BannerHideEvent;
	
	public event AdAction BannerIsNotShownEvent;
	
	public event AdActionInt VideoWatchedWithSuccessEvent;
	
	public event AdAction FailWhileWathchingVideoEvent;
	
	public event AdAction VideoWatchingCaneceledEvent;
	
	private void OnEndOfAd()
	{
		if (this.EndOfAdEvent != null)
		{
			this.EndOfAdEvent();
		}
	}
	
	private void OnAdFail()
	{
		if (this.AdFailEvent != null)
		{
			this.AdFailEvent();
		}
	}
	
	private void OnEndOfMoreGames()
	{
		if (this.EndOfMoreGamesEvent != null)
		{
			this.EndOfMoreGamesEvent();
		}
	}
	
	private void OnShowAd()
	{
		if (this.ShowAdEvent != null)
		{
			this.ShowAdEvent();
		}
	}
	
	private void OnShowMoreGames()
	{
		if (this.ShowMoreGamesEvent != null)
		{
			this.ShowMoreGamesEvent();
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
	
	private void ShowBannerFail(string text)
	{
		this.isBannerShow = false;
		this.OnBannerNotShown();
	}
	
	private void FailToLoadInterestitial(string param)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("FailToLoadInterestitial with parametr=" + param);
		}
		// The flag is cleared before AdFailEvent so handlers already see IsAdShowed as false.
		this.isAdShow = false;
		this.OnAdFail();
	}
	
	private void SuccessfullLoadInterestitial()
	{
		
	}
	
	private void BannerClicked()
	{
		if (Logger.DEBUG)
		{
			Logger.Log("BannerClicked iAd");
		}
		// A click counts as a return from background and drops the banner's shown state without
		// raising BannerHideEvent.
		if (this.FalseBackFromBackgroundEvent != null)
		{
			this.FalseBackFromBackgroundEvent();
		}
		this.isBannerShow = false;
	}
	
	private void AdViewChange(bool showed)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("IA AdViewChange " + showed);
		}
		// When the view appears with no pending hide, it is kept if still wanted and destroyed
		// silently if not.
		if (showed)
		{
			if (!this.shouldHideBanner)
			{
				if (this.isBannerShow)
				{
					this.isBannerViewShowed = true;
				}
				else
				{
					AdBinding.destroyAdBanner();
					this.isBannerViewShowed = false;
				}
			}
			else
			{
				// With a pending hide, the view is destroyed and BannerHideEvent is raised only if
				// the banner was still wanted.
				this.isBannerViewShowed = false;
				this.shouldHideBanner = false;
				AdBinding.destroyAdBanner();
				if (this.isBannerShow)
				{
					this.isBannerShow = false;
					this.OnBannerHide();
				}
			}
		}
		else
		{
			// A disappearing view resets all three flags and raises BannerIsNotShownEvent even
			// when no banner was requested.
			this.isBannerShow = false;
			this.isBannerViewShowed = false;
			this.shouldHideBanner = false;
			AdBinding.destroyAdBanner();
			this.OnBannerNotShown();
		}
	}
	
	private void VideoCompleted()
	{
		// Every completed video pays exactly 1 point.
		this.OnVideoWatchedWithSuccess(1);
	}
	
	private void VideoFail()
	{
		this.OnFailWhileWathchingVideo();
	}
	#endregion
	
	#region IAdsProvider implementation
	public void Initialize(Transform parent, string[] ids)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("Start iAd Initialization");
		}
		
		if (parent != null)
		{
			this.transform.parent = parent;
		}

		if (Logger.DEBUG)
		{
			Logger.Log("PREPARE IAD VIDEO");
		}
		AdBinding.prepareVideo();

		if (Logger.DEBUG)
		{
			Logger.Log("Finish iAd Initialization");
		}
	}
	
	public void Initialize(string[] ids)
	{
		this.Initialize(null, ids);
	}
	
	public AdType[] GetAdTypes()
	{
		return new AdType[] {AdType.fullscreen};
	}
	
	public bool ShowAd()
	{
		return ShowAd(AdType.fullscreen);
	}
	
	public bool ShowAd(AdType type)
	{
		if (type == AdType.fullscreen)
		{
			// Only the flag is set; nothing is displayed here, and true is returned for
			// fullscreen.
			this.isAdShow = true;
			return true;
		}
		return false;
	}
	
	public bool ShowMoreGames()
	{
		return false;
	}
	
	public bool ShowBanner(BannerPosition bannerPosition, UnityEngine.Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		if (showOnlyInSuggestedSize)
		{
			return false;
		}
		return this.ShowBanner(bannerPosition);
	}
	
	public bool ShowBanner(BannerPosition bannerPosition)
	{
		// The position is ignored; the banner is only marked wanted, and AdViewChange decides what
		// happens to the view.
		this.isBannerShow = true;
		return true;
	}
	
	public bool HideBanner()
	{
		// The three branches are a visible view, which is destroyed with the hide reported a frame
		// later, and a wanted banner not yet visible, which gets a deferred hide. The third is
		// nothing wanted, where the hide is still reported a frame later. For example, ShowBanner
		// then HideBanner before the view appears sets shouldHideBanner, and the next
		// AdViewChange(true) destroys the view.
		if (this.isBannerViewShowed)
		{
			this.isBannerViewShowed = false;
			AdBinding.destroyAdBanner();
			StartCoroutine(WaitBeforeHideBanner());
		}
		else
		{
			if (this.isBannerShow)
			{
				this.shouldHideBanner = true;
			}
			else
			{
				StartCoroutine(WaitBeforeHideBanner());
			}
		}
		return true;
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
			return isCached;
		}
	}
	#endregion
	
	/// <summary>
	/// Waiting a frame delivers BannerHideEvent after HideBanner has returned true, and clears any
	/// pending hide with the wanted flag.
	/// </summary>
	private IEnumerator WaitBeforeHideBanner()
	{
		yield return new WaitForEndOfFrame();
		this.shouldHideBanner = false;
		this.isBannerShow = false;
		this.OnBannerHide();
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
	#region IVideoAds implementation
	public PMVideoAvailability Availability
	{
		get
		{
			// Availability cannot be checked in advance, and IsVideoAvailable always answers true.
			return PMVideoAvailability.impossible_to_verify;
		}
	}
	
	public bool IsVideoAvailable ()
	{
		return true;
	}
	
	public void ShowVideoForCoin ()
	{
		AdBinding.showVideo();
	}
	#endregion
}
