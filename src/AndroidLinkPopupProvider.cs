/*
 * Offers one small ad type by showing a native popup whose title, text and link all come from
 * remote parameters read through PluginManager. Initialize checks those parameters at once if
 * PluginManager is ready, or defers the check to its ready event, and subscribes to
 * PluginManager's popup click event. ShowAd shows the popup only when PluginManager is ready and
 * content was found. ClickButton then matches the pressed label against the button labels; both
 * buttons end the ad, and the second also opens the link. Banners and more games are not offered
 * and return false.
 */
using UnityEngine;

/// <summary>
/// Реализует показ всплывающего окна AndroidLinkPopup для сбора трафика
/// </summary>
public class AndroidLinkPopupProvider : MonoBehaviour, IAdsProvider {
    bool isAdShow = false;
    bool haveContent = false;
    bool isCached = false;
    bool isProviderEnable = true;
    /// <summary>
    /// These labels are both shown on the popup and used to match the label the click event
    /// reports, by index: entry 0 dismisses and entry 1 opens the link. Reordering or renaming them
    /// changes which button does what.
    /// </summary>
    string[] buttons = new string[] { "No, thanks", "Get it now!" };

    //------------------------------------------
    //								IProvider
    //------------------------------------------
    void CheckPopupContent(){
        // All three parameters must be non-empty. haveContent is only ever set to true, so once
        // content is found it stays true even if a parameter is later empty.
        if(PluginManager.GetRemoteParameter("LINK_POPUP_TITLE") != string.Empty && PluginManager.GetRemoteParameter("LINK_POPUP_TEXT") != string.Empty && PluginManager.GetRemoteParameter("LINK_POPUP_URL") != string.Empty) {
            haveContent = true;
        }
    }

    /// <summary>
    /// A label that matches neither entry is ignored, leaves isAdShow as it was and raises no
    /// event.
    /// </summary>
    void ClickButton(string button){
        if(button == buttons[0]) {
            isAdShow = false;
            OnEndOfAd();
        } else if (button == buttons[1]) {
            isAdShow = false;
            // The URL is read again at click time, so the link opened is the remote value current
            // when the button is pressed.
            Application.OpenURL(PluginManager.GetRemoteParameter("LINK_POPUP_URL"));
            OnEndOfAd();
        }
    }

    /// <summary>
    /// Each raiser checks for subscribers first, so raising an event with no handlers does nothing.
    /// </summary>
    protected void OnFalseBackFromBackground(){if(FalseBackFromBackgroundEvent != null)FalseBackFromBackgroundEvent();}
    protected void OnAdFail(){if(AdFailEvent != null)AdFailEvent();}
    protected void OnEndOfAd(){if(EndOfAdEvent != null)EndOfAdEvent();}
    protected void OnEndOfMoreGames(){if(EndOfMoreGamesEvent != null)EndOfMoreGamesEvent();}
    protected void OnBannerHide(){if(BannerHideEvent != null)BannerHideEvent();}
    protected void OnBannerNotShown(){if(BannerIsNotShownEvent != null)BannerIsNotShownEvent();}

    public void Initialize(Transform parent,string[] ids)
    {
        if(Logger.DEBUG)Logger.Log("Start LinkPopup Initialization");
        
        if(parent != null) {
            transform.parent = parent;
        } 
        
        if (PluginManager.IsPluginManagerReady) {
            CheckPopupContent();
        } else {
            // Until the ready event fires, haveContent stays false; ShowAd also returns false
            // before readiness, so a popup is never shown with unchecked content.
            PluginManager.PluginManagerIsReadyEvent += this.CheckPopupContent;
        }
        
        // The event is static, so the handler is taken off before it is added, and again when this
        // provider is destroyed.
        PluginManager.PopupButtonClickEvent -= this.ClickButton;
        PluginManager.PopupButtonClickEvent += this.ClickButton;
        
        if(Logger.DEBUG)Logger.Log("Finish LinkPopup Initialization");
    }

    void OnDestroy() {
        PluginManager.PopupButtonClickEvent -= this.ClickButton;
    }

    public void Initialize(string[] ids) {Initialize(null,ids);}
    /// <summary>
    /// Only the small type is reported, matching the one branch ShowAd accepts.
    /// </summary>
    public AdType[] GetAdTypes(){return new AdType[]{AdType.small};}

    public bool ShowAd(){return ShowAd(AdType.small);}
    public bool ShowAd(AdType type)
    {
        if (!PluginManager.IsPluginManagerReady)
            return false;

        if(!haveContent) {
            if(Logger.DEBUG)Logger.Log("You dont have content for link popup on server,please ad tags : LINK_POPUP_TITLE LINK_POPUP_TEXT LINK_POPUP_URL");

            return false;
        }
        
        if(type == AdType.small) {
            PluginManager.ShowPopup(PluginManager.GetRemoteParameter("LINK_POPUP_TITLE"), PluginManager.GetRemoteParameter("LINK_POPUP_TEXT"), buttons);
            // isAdShow is set to true here and reset when either button is pressed.
            isAdShow = true;

            return true;
        }
        
        // Any type other than small returns false without showing anything.
        return false;
    }

    public bool ShowMoreGames()
    {
        return false;
    }

    public bool ShowBanner(BannerPosition bannerPosition, Vector2 suggestedSize, bool showOnlyInSuggestedSize)
    {
        return false; // it is not supported
    }

    public bool ShowBanner(BannerPosition bannerPosition)
    {
        return false; // it is not supported
    }

    public bool HideBanner()
    {
        return false; // it is not supported
    }

    public bool IsAdShowed{get{return isAdShow;}}
    public bool IsBannerShowed{get{return false;}}//it is not supported
    public bool IsProviderEnable{get{return isProviderEnable;}set{isProviderEnable = value;}}
    /// <summary>
    /// isCached is not assigned anywhere in this class, so this returns false.
    /// </summary>
    public bool IsCached{get{return isCached;}}

    public event AdAction FalseBackFromBackgroundEvent;
    public event AdAction AdFailEvent;
    public event AdAction EndOfAdEvent;
    public event AdAction EndOfMoreGamesEvent;
    public event AdAction BannerHideEvent;
    public event AdAction BannerIsNotShownEvent;
}
