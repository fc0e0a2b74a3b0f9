/*
 * Adapts the ValvitixBanner singleton to the IAdsProvider interface so callers can show fullscreen
 * ads and small banners through it. Initialize must run before any Show or Hide call: it creates
 * the banner object from Resources when none exists and subscribes to its end-of-fullscreen event,
 * which is relayed to callers as EndOfAdEvent. Fullscreen ads go to whichever provider
 * ProviderName names. Banner placement is fixed per orientation and device type.
 */
using UnityEngine;

public class ValvitixAdsProvider : MonoBehaviour, IAdsProvider
{
    private bool isAdShow = false;
	private bool isProviderEnable = true;
	
	public event AdAction FalseBackFromBackgroundEvent;
	public event AdAction ProviderMakePauseEvent;
	public event AdAction AdFailEvent;
	public event AdAction EndOfAdEvent;
	public event AdAction EndOfMoreGamesEvent;
	
	public event AdAction BannerHideEvent;
	public event AdAction BannerIsNotShownEvent;
	
	public ValvitixBanner.InterestitialProvider ProviderName { get;  set; }
	
	private void OnAdFail()
	{
		if (AdFailEvent != null) AdFailEvent ();
	}
	private void OnEndOfAd()
	{
		if (EndOfAdEvent != null) EndOfAdEvent();
	}
	private void OnEndOfMoreGames()
	{
		if (EndOfMoreGamesEvent != null) EndOfMoreGamesEvent ();
	}
	private void OnBannerHide()
	{
		if (BannerHideEvent != null) BannerHideEvent ();
	}
	private void OnBannerNotShown()
	{
		if (BannerIsNotShownEvent != null) BannerIsNotShownEvent ();
	}
	
	private void  InitEventHandlers()
	{
		ValvitixBanner.Instance.EndOfFullscreenAdEvent += EndOfFullscreenAd;
	}
	
	/// <summary>
	/// Fires once per Initialize call, since each call adds another subscription.
	/// </summary>
	private void EndOfFullscreenAd() 
	{
		if (Logger.DEBUG) Logger.Log ("Valvitix Banners end of fullscreen");
		OnEndOfAd ();
	}

    public void Initialize(Transform parent, string[] ids)
    {
        if (Logger.DEBUG) Logger.Log("Start Valvitix Ads Initialization");
		
		if (parent != null)
		{
			transform.parent = parent;
		}

        if (ValvitixBanner.Instance == null)
        {
            // Resources.Load returns null if the prefab path is absent, so Instantiate would then
            // throw.
            GameObject ad = (GameObject)Instantiate(Resources.Load("PluginManager/ValvitixBannerAll"));
            ad.transform.parent = this.transform;
        }
		
		// Runs even when the banner object already existed, so calling Initialize twice makes each
		// fullscreen end raise EndOfAdEvent twice.
		InitEventHandlers();

        if (Logger.DEBUG) Logger.Log("Finish Valvitix Ads Initialization");
    }
	
	public void Initialize(string[] ids)
	{
		Initialize(null, ids);
	}

    public AdType[] GetAdTypes()
    {
        return new AdType[] 
		{
			AdType.fullscreen
		};
    }

    public bool ShowAd()
    {
        return ShowAd(AdType.fullscreen);
    }

    public bool ShowAd(AdType type)
    {
		if (type == AdType.fullscreen)
		{
			// The provider is set only for the duration of ShowFullScreen, then reset to whatever,
			// so other callers of the singleton are unaffected.
			ValvitixBanner.Instance.interestitialProvider = ProviderName;
			ValvitixBanner.Instance.ShowFullScreen();
			ValvitixBanner.Instance.interestitialProvider = ValvitixBanner.InterestitialProvider.whatever;
			// Nothing in this class clears this flag, so IsAdShowed stays true after the first
			// fullscreen show.
			isAdShow = true;
			return true;
		}
		
		return false;
	}


    public bool ShowMoreGames()
    {
        ValvitixBanner.Instance.ShowFullScreen();
        return true;
    }


    public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
    {
        // This path drops the position and size, so a caller demanding the suggested size gets
        // false.
        if (showOnlyInSuggestedSize)
        {
            return false;
        }

        ValvitixBanner.Instance.ShowSmallBanner();
        return true;
    }

    public bool ShowBanner(BannerPosition bannerPosition)
    {
        // Any position other than the three bottom ones, center included, lands on the top row,
        // where the second value is 0.
        bool isBottom = (bannerPosition == BannerPosition.bottom_center || bannerPosition == BannerPosition.bottom_left || bannerPosition == BannerPosition.bottom_right);

        // Only the exact string "true" counts as landscape; any other value takes the portrait
        // branch.
        if (PluginManager.GetLocalParameter("isLandscape") == "true")
        {
            if (ValvitixBanner.Instance.actDeviceType == ValvitixBanner.DeviceType.IPAD ||
                    ValvitixBanner.Instance.actDeviceType == ValvitixBanner.DeviceType.IPAD3)
            {
                ValvitixBanner.Instance.ShowSmallBannerWithSpecificPosition(20, isBottom ? 350 : 0, 728, 90);
            }
            else
            {
                // Example: a landscape non-iPad device with bottom_left gets (80, 270, 320, 50),
                // and with top_left it gets (80, 0, 320, 50).
                ValvitixBanner.Instance.ShowSmallBannerWithSpecificPosition(80, isBottom ? 270 : 0, 320, 50);
            }
        }
        else
        {
            if (ValvitixBanner.Instance.actDeviceType == ValvitixBanner.DeviceType.IPAD ||
                    ValvitixBanner.Instance.actDeviceType == ValvitixBanner.DeviceType.IPAD3)
            {
                ValvitixBanner.Instance.ShowSmallBannerWithSpecificPosition(20, isBottom ? 934 : 0, 728, 90);
            }
            else
            {
                ValvitixBanner.Instance.ShowSmallBannerWithSpecificPosition(0, isBottom ? 430 : 0, 320, 50);
            }
        }
        return true;
    }

    public bool HideBanner()
    {
        ValvitixBanner.Instance.HideSmallBanner();
        // BannerHideEvent is raised straight after the hide call, whether or not a banner was
        // visible.
        OnBannerHide();
        return true;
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
			// Hard-coded, so callers cannot use it to learn whether a banner is up.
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

    /// <summary>
    /// Only set here, so IsCached always reports true.
    /// </summary>
    private bool isCached = true;
    public  bool IsCached 
    {  
        get 
        {
            return isCached;
        }
    }
}
