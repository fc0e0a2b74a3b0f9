/*
 * Adapts an InMobi interstitial/incentivised flow to IAdsProvider and IVideoAds through a set of
 * boolean flags. IsVideoAvailable and ShowVideoForCoin start caching by setting isVideoCaching.
 * The receive handler turns a caching request into isVideoReady. ShowVideoForCoin consumes the
 * ready state and marks the video as showing. The completion handler records that a reward was
 * earned, and the dismiss handler then reports success or cancellation one frame later through
 * coroutines. Initialize is empty, and banners and more-games always return false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IOSInMobiProvider : MonoBehaviour, IAdsProvider, IVideoAds
{
	/// <summary>
	/// When true, video requests fail or report unavailable, and the dismiss and failure handlers
	/// end the ad.
	/// </summary>
	bool isAdShow;
	
	string videoId;
	/// <summary>
	/// The video lifecycle runs caching → ready → show; isVideoEarn is set during show and decides
	/// the outcome on dismissal.
	/// </summary>
	bool isVideoCaching;
	bool isVideoReady;
	bool isVideoShow;
	bool isVideoEarn;

	bool isProviderEnable = true;
	
	//EVENT
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;


	public event AdActionInt VideoWatchedWithSuccessEvent;
	public event AdAction FailWhileWathchingVideoEvent;
	public event AdAction VideoWatchingCaneceledEvent;
	
	void OnFalseBackFromBackground()
	{	if (FalseBackFromBackgroundEvent != null) FalseBackFromBackgroundEvent();}
	
	//INMOBI HANDLERS
	void OnInterstitialDidReceiveAdEvent()
	{
		Debug.Log("interstitialDidReceiveAdEvent");
		
		// A receive only matters while caching. Plain interstitial state is left untouched.
		if(isVideoCaching){ 
			isVideoCaching = false; 
			isVideoReady = true;
		}
			
		if(isAdShow){
			
		}
	}

	void OnInterstitialDidFailToReceiveAdWithErrorEvent( string error )
	{
		Debug.Log("interstitialDidFailToReceiveAdWithErrorEvent: " + error);
		
		// Caching takes precedence: if both flags are set, only isVideoCaching is cleared and no
		// AdFailEvent is raised.
		if(isVideoCaching){ 
			isVideoCaching = false; 
		}else if(isAdShow){
			isAdShow = false;
			OnAdFail();
		}
	}

	void OnInterstitialWillPresentScreenEvent()
	{
		Debug.Log("interstitialWillPresentScreenEvent");
	}

	void OnInterstitialWillDismissScreenEvent()
	{
		Debug.Log("interstitialWillDismissScreenEvent");
	}

	void OnInterstitialDidDismissScreenEvent()
	{
		Debug.Log("interstitialDidDismissScreenEvent");
		
		// Flags are cleared before the coroutine starts, so a second dismiss callback does not
		// report the same video again.
		if(isVideoShow){
			if(isVideoEarn){
				isVideoShow = false;
				isVideoEarn = false;
				StartCoroutine(WaitBeforeWatchingSuccess());
			}else{
				isVideoShow = false;
				StartCoroutine(WaitBeforeCancelWatching());
			}
		}
		
		// Checked independently of the video branch, so one dismissal can end both a video and an
		// ad.
		if(isAdShow) {
			isAdShow = false;
			OnEndOfAd();
		}
	}

	void OnInterstitialWillLeaveApplicationEvent()
	{
		Debug.Log("interstitialWillLeaveApplicationEvent");
	}

	void OnInterstitialDidInteractEvent( Dictionary<string,object> param )
	{
		Debug.Log("interstitialDidInteractEvent");
		Prime31.Utils.logObject( param );
	}

	void OnInterstitialDidFailToPresentScreenWithErrorEvent( string error )
	{
		Debug.Log("interstitialDidFailToPresentScreenWithErrorEvent: " + error);
		
		// Both the video failure and AdFailEvent can fire from a single error if both flags are
		// set.
		if(isVideoShow){
			isVideoShow = false;
			OnFailWhileWathchingVideo();
		}
		
		if(isAdShow) {
			isAdShow = false;
			OnAdFail();
		}
	}
	
	/// <summary>
	/// Only records that a reward was earned; the reward is reported later, when the screen is
	/// dismissed.
	/// </summary>
	void OnIncentivisedAdDidCompleteWithParamsEvent( Dictionary<string,object> param )
	{
		Debug.Log("incentivisedAdDidCompleteWithParams");
		Prime31.Utils.logObject( param );
		
		if(isVideoShow) {
			isVideoEarn = true;
		}
	}
	
	//PROVIDER IMPLEMENT
	public void Initialize (Transform parent, string[] ids)
	{
	}
	
	public bool IsProviderEnable
	{
		get{return isProviderEnable;}
		set{isProviderEnable = value;}
	}
	
	void OnEndOfAd()
	{if(EndOfAdEvent != null) EndOfAdEvent();}
	
	void OnAdFail()
	{if(AdFailEvent != null) AdFailEvent();}
	
	void OnEndOfMoreGames()
	{if(EndOfMoreGamesEvent != null) EndOfMoreGamesEvent();}
	
	void OnBannerHide()
	{if(BannerHideEvent != null) BannerHideEvent();}
	
	void OnBannerNotShown()
	{if(BannerIsNotShownEvent != null) BannerIsNotShownEvent();}
	
	//SINGLE FULLSCREEN | IF CACHED: IS YOUR VIDEO | IF NOT CACHED FULLSCREEN BUT NOT SURE FOR VIDEO
	public AdType[] GetAdTypes(){return new AdType[1];}
	public bool ShowAd(){return ShowAd(AdType.fullscreen);}
	/// <summary>
	/// For fullscreen, returns true only when no video is caching or ready. It sets no flag and
	/// shows nothing. Every other type returns false.
	/// </summary>
	public bool ShowAd (AdType type)
	{
		if(type == AdType.fullscreen){
			if(isVideoCaching || isVideoReady) return false;
			return true;
		}
		return false;
		
	}
	public bool ShowMoreGames(){return false;}
	public bool ShowBanner(BannerPosition bannerPosition,Vector2 suggestedSize, bool showOnlyInSuggestedSize){return false;}
	public bool ShowBanner (BannerPosition bannerPosition){return false;}
	public bool HideBanner(){return false;}
	public bool IsCached{ get{return false;} }
	public bool IsAdShowed { get{return isAdShow;} }
	public bool IsBannerShowed{ get{return false;} }
	
	void OnVideoWatchingCaneceled()
	{	if (VideoWatchingCaneceledEvent != null) VideoWatchingCaneceledEvent();}
	
	void OnVideoWatchedWithSuccess(int points)
	{	if (VideoWatchedWithSuccessEvent != null) VideoWatchedWithSuccessEvent(points);}
	
	void OnFailWhileWathchingVideo()
	{	if (FailWhileWathchingVideoEvent != null) FailWhileWathchingVideoEvent();}
	
	/// <summary>
	/// The three Wait* coroutines defer their event to the end of the current frame, so listeners
	/// receive it after the triggering call returns.
	/// </summary>
	IEnumerator WaitBeforeCancelWatching(){
		yield return new WaitForEndOfFrame();
		OnVideoWatchingCaneceled();
	}
	
	IEnumerator WaitBeforeWatchingSuccess(){
		yield return new WaitForEndOfFrame();
		// A successful view always reports exactly 1 point.
		OnVideoWatchedWithSuccess(1);
	}
	
	IEnumerator WaitBeforeFailWatching(){
		yield return new WaitForEndOfFrame();
		OnFailWhileWathchingVideo();
	}
	
	public PMVideoAvailability Availability { get { return PMVideoAvailability.after_cache; } }
	
	/// <summary>
	/// The checks run in order: an ad showing returns false, a ready video returns true, caching
	/// returns false, and otherwise caching starts. For example, the first call returns false and
	/// sets caching; after the receive handler fires, the next call returns true.
	/// </summary>
	public bool IsVideoAvailable()
	{
		
		if(isAdShow) return false;
		
		if(isVideoReady) return true;
		
		if(isVideoCaching) return false;
		
		isVideoCaching = true;

		return false;
	}
		
	/// <summary>
	/// If an ad is showing, failure is reported next frame. The outcome of a shown video arrives
	/// later through the dismiss or fail-to-present handlers.
	/// </summary>
	public void ShowVideoForCoin()
	{
		
		if(isAdShow){
			StartCoroutine(WaitBeforeFailWatching());
			return;
		}
		
		if(isVideoReady) // JEST PRZYGOTOWANE WIEC POKAZ
		{
			//ustawiam flagi
			isVideoReady = false;
			isVideoShow = true;
			// isVideoShow is already set here, so the dismissal path that follows reports success
			// or cancel.
			OnFalseBackFromBackground();
			
		}else { // JEST SPROBUJ WYSLAC APEL
			// Not ready: caching is started if needed, but this request still fails one frame
			// later.
			if(!isVideoCaching){
				isVideoCaching = true;
			}
			StartCoroutine(WaitBeforeFailWatching());
			
		}
		
	}
}
