/*
 * Acts as a banner-only ad provider that lays out a row of square icon places along the top or
 * bottom screen edge and registers each with PluginManager. ShowBanner works out how many icons
 * fit across the shorter screen side, registers their centres, and keeps them in icons so the next
 * ShowBanner or HideBanner can unregister them. Fullscreen and more-games requests return false.
 * isBannerShowed is shared by ShowBanner, HideBanner and IsBannerShowed.
 */
using UnityEngine;
using System.Collections;

public class InteractiveIconsProvider : MonoBehaviour, IAdsProvider {
    #region Events
    public event AdAction FalseBackFromBackgroundEvent;
    public event AdAction ProviderMakePauseEvent;
    public event AdAction AdFailEvent;
    public event AdAction EndOfAdEvent;
    public event AdAction EndOfMoreGamesEvent;
    public event AdAction BannerHideEvent;
    public event AdAction BannerIsNotShownEvent;
    #endregion

    #region Invoke Events
    void OnFalseBackFromBackground() {
        if (FalseBackFromBackgroundEvent != null)
            FalseBackFromBackgroundEvent();
    }

    void OnAdFail() {
        if (AdFailEvent != null)
            AdFailEvent();
    }

    void OnEndOfAd() {
        if (EndOfAdEvent != null)
            EndOfAdEvent();
    }

    void OnEndOfMoreGames() {
        if (EndOfMoreGamesEvent != null)
            EndOfMoreGamesEvent();
    }

    void OnBannerHide() {
        if (BannerHideEvent != null)
            BannerHideEvent();
    }

    void OnBannerNotShown() {
        if (BannerIsNotShownEvent != null)
            BannerIsNotShownEvent();
    }
    #endregion

    #region Initialize
    /// <summary>
    /// ids is ignored; the object is reparented only when parent is not null.
    /// </summary>
    public void Initialize(Transform parent, string[] ids) {
        if (parent != null) {
            transform.parent = parent;
        }
    }

    public void Initialize(string[] ids) {
        Initialize(null, ids);
    }
    #endregion

    #region Check Functions

    /// <summary>
    /// Only banners are reported, matching ShowAd and ShowMoreGames returning false.
    /// </summary>
    public AdType[] GetAdTypes() {
        return new AdType[] { AdType.banner };
    }

    #endregion

    bool isBannerShowed;
    Vector2[] icons;

    #region Fullscreen
    public bool ShowAd() {
        return ShowAd(AdType.fullscreen);
    }
    
    /// <summary>
    /// Returns false for every type, so nothing fullscreen is ever shown.
    /// </summary>
    public bool ShowAd(AdType type) {
        return false;
    }

    public bool ShowMoreGames() {
        return false;
    }

    IEnumerator WaitBeforeEndOfAd() {
        yield return new WaitForEndOfFrame();
        OnEndOfAd();
    }
    #endregion

    #region Banner
    /// <summary>
    /// suggestedSize is not used; asking for the suggested size only makes the call fail with
    /// false.
    /// </summary>
    public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize) {
        if (showOnlyInSuggestedSize)
            return false;

        return ShowBanner(bannerPosition);
    }

    public bool ShowBanner(BannerPosition bannerPosition) {

        isBannerShowed = true;

        // The icon count comes from the shorter side. For example, at 1920x1080 side is 1080, the
        // width exceeds 1500 so iconSize is 180 and space 8, and size = 1080 / 188 = 5.
        int side = Screen.width;
        if (Screen.width > Screen.height) {
            side = Screen.height;
        }

        int iconSize = 90;
        int space = 4;
        if (Screen.width > 1500 || Screen.height > 1500) {
            iconSize = 90 * 2;
            space = 4 * 2;
        }

        int size = side / (iconSize + space);

        // x is the centre of the first icon. With the 1920x1080 numbers, bottom_left gives 4 + 90
        // = 94, and any other non-right position centres the row: 960 - 940 / 2 + 94 = 584.
        int x = 0;
        if (bannerPosition == BannerPosition.bottom_right) {
            x = Screen.width - (iconSize + space) * size + space / 2 + iconSize / 2;
        } else if (bannerPosition == BannerPosition.bottom_left) {
            x = space / 2 + iconSize / 2;
        } else {
            x = Screen.width / 2 - (iconSize + space) * size / 2 + space / 2 + iconSize / 2;
        }

        // Places of a banner still shown are unregistered before the new ones are registered.
        if (icons != null) {
            for (int i = 0; i != icons.Length; i++) {
                PluginManager.UnregisterInteractiveIconPlace((int)icons[i].x, (int)icons[i].y, 0);
            }
        }
        icons = new Vector2[size];
        for (int i = 0; i != size; i++) {
            icons[i].x = x + i * (space + iconSize);
            // Up positions put centres half an icon plus half a space below Screen.height; all
            // others sit that far above zero.
            if (bannerPosition == BannerPosition.up_center || bannerPosition == BannerPosition.up_left || bannerPosition == BannerPosition.up_right) {
                icons[i].y = Screen.height - (iconSize / 2 + space / 2);
            } else {
                icons[i].y = iconSize / 2 + space / 2;
            }
            // Places are registered with their centre and iconSize, but unregistered with size 0.
            PluginManager.RegisterInteractiveIconPlace((int)icons[i].x, (int)icons[i].y, iconSize);
        }

        return true;
    }
    
    /// <summary>
    /// Returns true even when no banner was shown; BannerHideEvent is raised only when one was.
    /// </summary>
    public bool HideBanner() {
        if (isBannerShowed) {


            if (icons != null) {
                for (int i = 0; i != icons.Length; i++) {
                    PluginManager.UnregisterInteractiveIconPlace((int)icons[i].x, (int)icons[i].y, 0);
                }
                // Clearing icons keeps a later ShowBanner from unregistering these places again.
                icons = null;
            }

            OnBannerHide();
            isBannerShowed = false;
        }
        return true;
    }
    #endregion

    #region Propertis

    public bool IsAdShowed {
        get {
            return false;
        }
    }

    public bool IsBannerShowed {
        get {
            return isBannerShowed;
        }
    }

    bool isProviderEnable = true;
    public bool IsProviderEnable {
        get {
            return isProviderEnable;
        }
        set {
            isProviderEnable = value;
        }
    }

    /// <summary>
    /// Always true, since it has no setter.
    /// </summary>
    bool isCached = true;
    public bool IsCached {
        get {
            return isCached;
        }
    }
    #endregion
}
