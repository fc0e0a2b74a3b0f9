/*
 * Lets an IOSAppLovinProvider found in the scene be driven through IAdsProvider as a source of
 * fullscreen video. Initialize parents this object, looks up that provider and subscribes to
 * PluginManager's ready event. When that event fires, a coroutine waits a random number of seconds
 * and then asks the provider to cache a video. Showing an ad forwards to the provider's
 * ShowVideoAd, so the provider holds all the real ad state.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class IOSVideoAppLovinProvider : MonoBehaviour, IAdsProvider
{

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

	
	private IOSAppLovinProvider appLovin;
	private bool isProviderEnable = true;
	/// <summary>
	/// IsCached reports this field, which starts true and is not changed in this class.
	/// </summary>
	private bool isCached = true;
	
	public IOSVideoAppLovinProvider()
	{
		
	}
	
	public void Initialize(Transform parent, string[] ids) 
	{
		if (Logger.DEBUG)
		{
			Logger.Log("Start VideoAppLovin Initialization");
		}
		
		if (parent != null)
		{
			this.transform.parent = parent;
		}
		
		// The lookup runs once, so an IOSAppLovinProvider created after Initialize is never found
		// and every show returns false.
		this.appLovin = (IOSAppLovinProvider) FindObjectOfType (typeof(IOSAppLovinProvider));
		// The handler is never removed, so each Initialize call adds one more and each ready event
		// then starts one caching coroutine per call.
		PluginManager.PluginManagerIsReadyEvent += () => 
		{
			StartCoroutine("WaitBeforeCache");
		};
		
		if(Logger.DEBUG)
		{
			Logger.Log("End VideoAppLovin Initialization");
		}
	}
	
	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}
	
	public AdType[] GetAdTypes()
	{
		throw new System.NotImplementedException();
	}
	
	public bool ShowAd()
	{
		return this.ShowAd(AdType.fullscreen);
	}
	
	/// <summary>
	/// Only fullscreen is forwarded, and the result is whatever ShowVideoAd returns; any other type
	/// gives false.
	/// </summary>
	public bool ShowAd(AdType type)
	{
		if(type == AdType.fullscreen)
		{
			if(this.appLovin != null)
			{
				return this.appLovin.ShowVideoAd();
			}
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// More-games requests use the same fullscreen video path.
	/// </summary>
	public bool ShowMoreGames()
	{
		return this.ShowAd();
	}
	
	public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
	{
		throw new System.NotImplementedException();
	}
	
	public bool ShowBanner(BannerPosition bannerPosition)
	{
		throw new System.NotImplementedException();
	}
	
	public bool HideBanner()
	{
		throw new System.NotImplementedException();
	}
	
	public bool IsCached
	{
		get
		{
			return this.isCached;
		}
	}

	public bool IsAdShowed
	{
		get
		{
			throw new System.NotImplementedException();
		}
	}
	
	public bool IsBannerShowed
	{
		get
		{
			throw new System.NotImplementedException();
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
	
	private IEnumerator WaitBeforeCache()
	{
		// Random.Range with int arguments excludes the maximum, so the delay is a whole number of
		// seconds from 0 to 19.
		float time = UnityEngine.Random.Range(0, 20);
		// realtimeSinceStartup ignores Time.timeScale, so the wait runs on while the game is
		// paused; with a delay of 7 the loop yields once per frame until 7 real seconds have
		// passed.
		float startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup-startTime < time)
		{
			yield return new WaitForEndOfFrame();
		}
		// appLovin is checked again because the lookup in Initialize may have found nothing.
		if(this.appLovin != null)
		{
			this.appLovin.CacheVideoAd();
		}
	}

	#endregion
}
