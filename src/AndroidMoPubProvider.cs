/*
 * Adapts the MoPub Android plugin to the ads provider interface for interstitials and banners.
 * Initialize takes the banner unit ID from ids[0] and the interstitial unit ID from ids[1],
 * creates a MoPubAndroidManager object and hooks handlers onto its static events. ShowAd only
 * requests an interstitial; the loaded handler is what shows it, and it then raises
 * FalseBackFromBackground and EndOfAd straight away. Banner calls map BannerPosition to a
 * MoPubAdPlacement, then create or destroy the banner while tracking isBannerShow, which the
 * ad-failed handler clears.
 */
using UnityEngine;
/// <summary>
/// Реализует логику провайдера MoPub (см. интерфейс IAdsProvider).
/// </summary>
public class AndroidMoPubProvider : MonoBehaviour, IAdsProvider {
	protected bool isBannerShow = false;
	protected bool isAdShow = false;
	private bool isCached = false;
	protected bool isProviderEnable = true;
	protected string _bannerAdUnitId = string.Empty;
	protected string _interstitialAdUnitId = string.Empty;

	//------------------------------------------
	//								IProvider
	//------------------------------------------
	protected void OnEndOfAd(){if(EndOfAdEvent!=null)EndOfAdEvent();}
	protected void OnAdFail(){if(AdFailEvent!=null)AdFailEvent();}
	protected void OnEndOfMoreGames(){if(EndOfMoreGamesEvent!=null)EndOfMoreGamesEvent();}
	protected void OnShowAd(){if(ShowAdEvent!=null)ShowAdEvent();}
	protected void OnShowMoreGames(){if(ShowMoreGamesEvent!=null)ShowMoreGamesEvent();}
	protected void OnBannerHide(){if(BannerHideEvent!=null)BannerHideEvent();}
	protected void OnBannerNotShown(){if(BannerIsNotShownEvent!=null)BannerIsNotShownEvent();}
	
	
	/// <summary>
	/// Called from the ad-failed handler; clearing the flag and raising BannerIsNotShown tells
	/// callers the banner reported by ShowBanner did not appear.
	/// </summary>
	private void ShowBannerFail(string text){
		isBannerShow = false;
		OnBannerNotShown();
	}
	//============================================
	
	//------------------------------------------
	//								IAdsProvider
	//------------------------------------------
	public void Initialize(Transform parent,string[] ids)
	{
		if (Logger.DEBUG) Logger.Log("Start Mopub Initialization");
		
		if(parent != null){
			transform.parent = parent;
		}
		// ids must hold at least two entries; with fewer, indexing throws IndexOutOfRangeException
		// before any handler is subscribed.
		_bannerAdUnitId = ids[0];
		_interstitialAdUnitId = ids[1];
        Logger.Log("Mopub bannerAd: " + _bannerAdUnitId);
        Logger.Log("Mopub interstitalAd: " + _interstitialAdUnitId);
		//för placering av MoPubAndroidManager i hierarkin
		GameObject moPubManager = new GameObject("MoPubAndroidManager", typeof(MoPubAndroidManager));
		if(parent != null){
			moPubManager.transform.parent = parent;
		}
		
		// These handlers are anonymous delegates on static events, so they cannot be unsubscribed;
		// each further call to Initialize adds another set, and every set runs on each event.
		MoPubAndroidManager.onAdFailedEvent += delegate {

			ShowBannerFail(string.Empty);
		};
		
		MoPubAndroidManager.onInterstitialFailedEvent += delegate {

			isAdShow = false;
			OnAdFail();
		};
		
		MoPubAndroidManager.onInterstitialLoadedEvent += delegate {
			if (Logger.DEBUG) Logger.Log("<<< SHOW FULL SCREEN MOPUB");
			// The interstitial is shown as soon as it loads, and EndOfAd is raised right after
			// this call rather than when the user closes the ad.
			MoPubAndroid.showInterstitalAd();
			if(FalseBackFromBackgroundEvent != null) FalseBackFromBackgroundEvent();
			isAdShow = false;
			OnEndOfAd ();
		};

		if (Logger.DEBUG) Logger.Log("Finish Mopub Initialization");
	}
	
	public void Initialize(string[] ids){Initialize(null,ids);}

	/// <summary>
	/// The list is empty, although ShowAd(AdType) still accepts the small type.
	/// </summary>
	public AdType[] GetAdTypes(){return  new AdType[]{};}

	public bool ShowAd(){
		// isAdShow is set to true as soon as the request is made; it is cleared when the ad loads
		// or fails to load.
		MoPubAndroid.requestInterstitalAd(_interstitialAdUnitId);
		isAdShow = true;
		return true;
	}

	public bool ShowAd(AdType type){
		if(type == AdType.small) {
			
			return ShowAd ();
		} else {
			
			return false;	
		}
	}

	public bool ShowMoreGames(){
		return false;
	}

	/// <summary>
	/// When only the suggested size is allowed the request is refused; otherwise the size is not
	/// used.
	/// </summary>
	public bool ShowBanner(BannerPosition bannerPosition,Vector2 suggestedSize, bool showOnlyInSuggestedSize){if(showOnlyInSuggestedSize)return false; return ShowBanner(bannerPosition);}
	public bool ShowBanner(BannerPosition bannerPosition)
	{
		// The flag is set before the banner is created; if MoPub later reports a failure,
		// ShowBannerFail resets it.
		isBannerShow = true;

		if(bannerPosition == BannerPosition.bottom_center) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.BottomCenter);
        }
		else if(bannerPosition == BannerPosition.bottom_left) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.BottomLeft);
		}
		else if(bannerPosition == BannerPosition.bottom_right) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.BottomRight);
		}
		else if(bannerPosition == BannerPosition.up_center) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.TopCenter);
		}
		else if(bannerPosition == BannerPosition.up_left) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.TopLeft);
		}
		else if(bannerPosition == BannerPosition.up_right) {
			MoPubAndroid.createBanner(_bannerAdUnitId, MoPubAdPlacement.TopRight);
		}
		// True is returned without waiting for a load; a failure arrives later through
		// BannerIsNotShownEvent.
		return true;//FORSE
    }
	
	public bool HideBanner()
	{
		MoPubAndroid.destroyBanner();
		// BannerHide is raised before the flag is cleared, so a handler reading IsBannerShowed
		// during the event still sees true.
		OnBannerHide();
		isBannerShow = false;
		return true;
	}
	
	/// <summary>
	/// This returns false whatever isAdShow holds.
	/// </summary>
	public bool IsAdShowed{get{return false;}}
	public bool IsBannerShowed{get{return isBannerShow;}}
	public bool IsProviderEnable{get{return isProviderEnable;}set{isProviderEnable = value;}}
	public bool IsCached{get{return isCached;}}
	
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	public event AdAction ShowAdEvent;
	public event AdAction ShowMoreGamesEvent;
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;
}
