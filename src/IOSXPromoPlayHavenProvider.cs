/*
 * Exposes the cross-promotion of an IOSPlayHavenProvider found in the scene through IAdsProvider
 * and ILocationAdsProvider. Initialize parents this object and looks that provider up once. ShowAd
 * with a fullscreen type, ShowMoreGames and both location methods forward to ShowCrossPromotion
 * and return its result unchanged.
 */
using System;
using UnityEngine;

public class IOSXPromoPlayHavenProvider : MonoBehaviour, IAdsProvider, ILocationAdsProvider
{

	private IOSPlayHavenProvider playHaven;
	/// <summary>
	/// IsCached reports this field, which keeps its default of false.
	/// </summary>
	private bool isCached;
	private bool isProviderEnable = true;

	#region IProvider implementation

	public event AdAction FalseBackFromBackgroundEvent;

	public event AdAction ProviderMakePauseEvent;

	public event AdAction AdFailEvent;

	public event AdAction EndOfAdEvent;

	public event AdAction EndOfMoreGamesEvent;

	public event AdAction BannerHideEvent;

	public event AdAction BannerIsNotShownEvent;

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

	#region IAdsProvider implementation

	

	/// <summary>
	/// A null parent leaves the object where it is in the hierarchy, and ids is not read.
	/// </summary>
	public void Initialize(Transform parent, string[] ids)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("Start Playhaven Cross-Promotion Initialization");
		}
		
		if (parent != null)
		{
			this.transform.parent = parent;
		}

		// If no IOSPlayHavenProvider exists when this runs, every show method returns false.
		this.playHaven = (IOSPlayHavenProvider) FindObjectOfType (typeof(IOSPlayHavenProvider));

		if (Logger.DEBUG)
		{
			Logger.Log("End Playhaven Cross-Promotion Initialization");
		}
	}
	
	public void Initialize(string[] ids)
	{
		this.Initialize(null, ids);
	}
	
	public AdType[] GetAdTypes()
	{
		throw new NotImplementedException();
	}
	
	public bool ShowAd()
	{
		return this.ShowAd(AdType.fullscreen);
	}
	
	public bool ShowAd(AdType type)
	{
		// Other ad types return false without touching playHaven.
		if (type == AdType.fullscreen)
		{
			if (this.playHaven != null)
			{
				return this.playHaven.ShowCrossPromotion();
			}
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Calls playHaven directly rather than through ShowAd, so it ignores ad types and gives the
	/// same result as a fullscreen ShowAd.
	/// </summary>
	public bool ShowMoreGames()
	{
		if (this.playHaven != null)
		{
			return this.playHaven.ShowCrossPromotion();
		}
		return false;
	}
	
	public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		throw new NotImplementedException();
	}
	
	public bool ShowBanner(BannerPosition bannerPosition)
	{
		throw new NotImplementedException();
	}
	
	public bool HideBanner()
	{
		throw new NotImplementedException();
	}
	
	public bool IsAdShowed
	{
		get
		{
			throw new NotImplementedException();
		}
	}
	
	public bool IsBannerShowed
	{
		get
		{
			throw new NotImplementedException();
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

	#region ILocationAdsProvider implementation
	
	/// <summary>
	/// As ShowAd, this returns false before Initialize, or with no PlayHaven provider in the scene.
	/// </summary>
	public bool ShowAdWithLocation (string location)
	{
		if (Logger.DEBUG)
		{
			// String concatenation turns a null location into empty text in the log, so logging
			// cannot throw here.
			Logger.Log("TRY SHOW CROSS PROMOTION WITH LOCATION =" + location);
		}
		if (this.playHaven != null)
		{
			// The location overload of ShowCrossPromotion is used, so the location reaches the
			// provider unchanged.
			return this.playHaven.ShowCrossPromotion(location);
		}
		return false;
	}
	
	/// <summary>
	/// More games with a location shares the ad path, including its log line and its null-provider
	/// result.
	/// </summary>
	public bool ShowMoreGamesWithLocation (string location)
	{
		return this.ShowAdWithLocation(location);
	}

	#endregion
}
