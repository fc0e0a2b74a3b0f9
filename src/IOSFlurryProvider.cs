/*
 * Satisfies IAdsProvider and IVideoAds without showing any content. Every ad and banner method
 * returns false, the ad-type list is empty, and video is reported as unavailable. LogEvent only
 * writes the event name to the debug log when Logger.DEBUG is set. The only real state is the
 * video ad space: Initialize sets it from ids[0], while InitNormal sets it from the remote
 * parameter FL_VIDEO_AD_SPACE.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class IOSFlurryProvider : MonoBehaviour, IAdsProvider, IVideoAds
{
	bool showVideo;
	bool videoFetching;
	bool isProviderEnable = true;
	
	/// <summary>
	/// Stays empty unless Initialize runs, or InitNormal finds a non-empty remote value.
	/// </summary>
	private string videoSpace = string.Empty;
	
	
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
	
	
	public void LogEvent(string eventName)
	{
		if(Logger.DEBUG) Logger.Log("FLURRY LogEvent "+eventName);
	}
	
	/// <summary>
	/// The parameters dictionary is ignored; only the event name is logged.
	/// </summary>
	public void LogEvent (string eventName,Dictionary<string,string> parameters)
	{
		if(Logger.DEBUG) Logger.Log("FLURRY LogEvent "+eventName);
	}
	
	/// <summary>
	/// ids[0] is only logged here, but the array still needs at least one element or the log line
	/// throws when debugging is on.
	/// </summary>
	public void InitNormal(Transform parent, string[] ids)
	{
		if(parent != null) transform.parent = parent;
		if(Logger.DEBUG) Logger.Log("START FLURRY INITIALIZE "+ids[0]);
		// When the remote parameter is empty, videoSpace keeps its previous value.
		if(PluginManager.GetRemoteParameter("FL_VIDEO_AD_SPACE") != string.Empty)  videoSpace = PluginManager.GetRemoteParameter("FL_VIDEO_AD_SPACE");	
		if(Logger.DEBUG) Logger.Log("END FLURRY INITIALIZE "+ids[0]);
	}
	
	// IMPLEMENT PROVIDER
	#region Provider
	public void Initialize (Transform parent, string[] ids)
	{
		if(parent != null) transform.parent = parent;
		if(Logger.DEBUG) Logger.Log("START FLURRY INITIALIZE "+ids[0]);
		// Overwrites whatever InitNormal may have set earlier.
		videoSpace = ids[0];
	}
	
	public void Initialize (string[] ids)
	{
		Initialize(null, ids);
	}

	#endregion

	// IMPLEMENT ADS PROVIDER
	#region AdsProvider
	public AdType[] GetAdTypes(){return new AdType[0];}
	public bool ShowAd(){return false;}
	public bool ShowAd(AdType type){return false;}
	public bool ShowMoreGames(){return false;}
	public bool ShowBanner(BannerPosition bannerPosition,Vector2 suggestedSize, bool showOnlyInSuggestedSize){return false;}
	public bool ShowBanner (BannerPosition bannerPosition){return false;}
	public bool HideBanner(){return false;}
	public bool IsCached{get{return false;}}
	public bool IsAdShowed{get{return false;}}
	public bool IsBannerShowed{get{return false;}}
	/// <summary>
	/// Only stored; none of the ad methods in this class consult it.
	/// </summary>
	public bool IsProviderEnable
	{
		get{return isProviderEnable;}
		set{isProviderEnable = value;}
	}
	#endregion
	// IMPLEMENT VIDEO
	#region VideoAds
	void OnVideoWatchingCaneceled()
	{if(VideoWatchingCaneceledEvent != null) VideoWatchingCaneceledEvent();}
	void OnVideoWatchedWithSuccess(int points)
	{
        if (VideoWatchedWithSuccessEvent != null)
        {
            VideoWatchedWithSuccessEvent(points);
        }
		
	}
	void OnFailWhileWathchingVideo()
	{if(FailWhileWathchingVideoEvent != null) FailWhileWathchingVideoEvent();}
	
	public PMVideoAvailability Availability { get { return PMVideoAvailability.after_cache; } }
	
	/// <summary>
	/// Always returns false after logging an error.
	/// </summary>
	public bool IsVideoAvailable()
	{
		Debug.LogError("Only on android - if you see this on iOS something went verry wrong.");
		return false;
	}
		
	/// <summary>
	/// Has no body, so no video event is raised.
	/// </summary>
	public void ShowVideoForCoin()
	{
		
	}
	
	/// <summary>
	/// Yields until the end of the frame, so the failure event reaches listeners after the current
	/// frame instead of inside the caller's call.
	/// </summary>
	IEnumerator WaitBeforeFailVideo()
	{
		yield return new WaitForEndOfFrame();
		OnFailWhileWathchingVideo();
	}
	#endregion
}
