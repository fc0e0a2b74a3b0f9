/*
 * Opens a more-games web page on Android, built from the first id given to Initialize and the
 * app_name local parameter. Every ad and banner request is answered as unsupported, by returning
 * false or an empty type list. Initialize should run before ShowMoreGames so the id is part of the
 * link. ShowMoreGames raises FalseBackFromBackgroundEvent at once, then schedules EndOfAdEvent
 * through Unity's Invoke 0.2 seconds later.
 */
using UnityEngine;

public class AndroidEverbadgeProvider : MonoBehaviour, IAdsProvider {

    #region events

    public event AdAction FalseBackFromBackgroundEvent;
    public event AdAction AdFailEvent;
    public event AdAction EndOfAdEvent;
    public event AdAction EndOfMoreGamesEvent;
    
    public event AdAction BannerHideEvent;
    public event AdAction BannerIsNotShownEvent;

    /// <summary>
    /// Each On* helper checks for null first, because raising an event that has no subscribers
    /// would throw a NullReferenceException.
    /// </summary>
    private void OnFalseBackFromBackground() {
        if (FalseBackFromBackgroundEvent != null) {
            FalseBackFromBackgroundEvent();
        }
    }
    private void OnAdFail() {
        if (AdFailEvent != null) {
            AdFailEvent();
        }
    }
    private void OnEndOfAd() {
        if (EndOfAdEvent != null) {
            EndOfAdEvent();
        }
    }
    private void OnEndOfMoreGames() {
        if (EndOfMoreGamesEvent != null) {
            EndOfMoreGamesEvent();
        }
    }

    private void OnBannerHide() {
        if (BannerHideEvent != null) {
            BannerHideEvent();
        }
    }
    private void OnBannerNotShown() {
        if (BannerIsNotShownEvent != null) {
            BannerIsNotShownEvent();
        }
    }

    #endregion events

    /// <summary>
    /// Nothing in this class sets isAdShow or isCached, so IsAdShowed and IsCached stay false.
    /// </summary>
    private bool isAdShow;
    private bool isCached;
    private bool isProviderEnable = true;

    /// <summary>
    /// Filled from ids[0] in Initialize, and used as the path segment of the page that
    /// ShowMoreGames opens.
    /// </summary>
    private string everbadgeId = string.Empty;

    /// <summary>
    /// ids must not be null, because ids.Length is read without a check. Any ids after the first
    /// are ignored.
    /// </summary>
    public void Initialize(Transform parent, string[] ids) {
        if (Logger.DEBUG) {
            Logger.Log("Start Everbadge Initialization");
        }
        if (parent != null) {
            // Reparenting makes this GameObject follow the parent, so destroying the parent
            // destroys this provider too.
            transform.parent = parent;
        }
        // With an empty array the id keeps its previous value, so a second call with new string[0]
        // leaves the first call's id in place.
        if (ids.Length > 0) {
            everbadgeId = ids[0];
        }
        if (Logger.DEBUG) {
            Logger.Log("Finish Everbadge Initialization");
        }
    }

    public void Initialize(string[] ids) {
        Initialize(null, ids);
    }

    #region IAdsProvider

    public AdType[] GetAdTypes() {
        return new AdType[0];
    }

    public bool ShowAd () {
        return false;
    }

    public bool ShowAd (AdType type) {
        return false;
    }

    /// <summary>
    /// Returns true as soon as the page is requested, whether or not a browser actually opened.
    /// </summary>
    public bool ShowMoreGames () {
        // For example, id abc and app_name Game make the link end in abc?source=Game.
        Application.OpenURL("http://android.moregames.example/" + everbadgeId + "?source=" + PluginManager.GetLocalParameter("app_name"));
        
        OnFalseBackFromBackground();

        if (Logger.DEBUG) {
            Logger.Log("EVERBADGE");
        }

        // Invoke looks up OnEndOfAd by name, so renaming that method stops EndOfAdEvent without
        // any compile error. Invoke runs on scaled time, so a Time.timeScale of 0 holds the event
        // back.
        this.Invoke("OnEndOfAd", 0.2f);

        return true;
	}
    
    //BANNER
    public bool ShowBanner (BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize) {
        return false;
    }

    public bool ShowBanner (BannerPosition bannerPosition) {
        return false;
    }

    public bool HideBanner () {
        return false;
    }

    public bool IsAdShowed {
        get { return isAdShow; }
    }

    public bool IsBannerShowed {
        get { return false; }
    }

    /// <summary>
    /// The flag is only stored here; ShowMoreGames does not check it.
    /// </summary>
    public bool IsProviderEnable {
        get {
            return isProviderEnable;
        }
        set {
            isProviderEnable = value;
        }
    }

    public bool IsCached {
        get {
            return isCached;
        }
    }

    #endregion IAdsProvider
}
