/*
 * A static front for the phone's services that forwards each call to
 * PlatformPluginManager.Instance, so Initialize has to run before any other call. Replies travel
 * the other way: PlatformPluginManager calls the On methods, and each one raises the matching
 * static event to whoever in the game has subscribed. Inapp checks and banner calls return or act
 * at once, while readiness, purchase and restore results arrive only through the events.
 */
using UnityEngine;

/// <summary>
/// The game's door to the phone's services. Initialize creates the kept "PluginManager" object,
/// whose PlatformPluginManager does the work; its answers come back through the events below.
/// </summary>
public static partial class PluginManager
{
    public static event AdAction PluginManagerIsReadyEvent;
    public static event AdActionString PopupButtonClickEvent;
    public static event AdAction BackFromBackgroundEvent;

    public static event AdAction InitInappsSuccessfullEvent;
    public static event AdActionString PurchaseSucesfullEvent;
    public static event AdActionString PurchaseFailEvent;
    public static event AdAction RestoreInappsSuccessfullEvent;
    public static event AdAction RestoreInappsFailEvent;

    /// <summary>
    /// A second call does nothing while the object lives.
    /// </summary>
    public static void Initialize()
    {
        // Whether PlatformPluginManager already exists is judged through its Instance, not through
        // the object made below, so a repeated call leaves the first object alone.
        if (PlatformPluginManager.Instance != null)
        {
            return;
        }
        GameObject go = new GameObject("PluginManager");
        // The object lives across scene loads, so the events keep arriving after the game changes
        // scenes.
        Object.DontDestroyOnLoad(go);
        // The component is initialized in the same call that adds it, before Initialize returns.
        go.AddComponent<PlatformPluginManager>().Initialize();
    }

    public static bool IsPluginManagerReady
    {
        // Instance is checked first, so this can be read before Initialize and gives false instead
        // of throwing.
        get { return PlatformPluginManager.Instance != null && PlatformPluginManager.Instance.IsReady; }
    }

    /// <summary>
    /// A parameter that is not there reads as an empty string, never null.
    /// </summary>
    public static string GetRemoteParameter(string key)
    {
        return PlatformPluginManager.Instance.GetRemoteParameter(key);
    }

    public static string GetLocalParameter(string key)
    {
        return PlatformPluginManager.Instance.GetLocalParameter(key);
    }

    public static void ShowPopup(string title, string message, params string[] buttons)
    {
        PlatformPluginManager.Instance.ShowPopup(title, message, buttons);
    }

    #region Inapps
    public static void InitInapps(string[] keys)
    {
        PlatformPluginManager.Instance.InitInapps(keys);
    }

    public static void BuyInapp(string key)
    {
        PlatformPluginManager.Instance.BuyInapp(key);
    }

    public static bool IsInappBought(string key)
    {
        return PlatformPluginManager.Instance.IsInappBought(key);
    }

    public static bool InappBoughtForRealMoney(string key)
    {
        return PlatformPluginManager.Instance.IsInappBought(key);
    }

    /// <summary>
    /// This is the negation of IsInappBought: true while the key is not bought.
    /// </summary>
    public static bool IsInappLock(string key)
    {
        return !PlatformPluginManager.Instance.IsInappBought(key);
    }

    public static void RestoreInapps()
    {
        PlatformPluginManager.Instance.RestoreInapps();
    }
    #endregion

    #region Ads
    public static void ShowMoreGames()
    {
        PlatformPluginManager.Instance.ShowMoreGames();
    }

    public static void ShowBanner()
    {
        PlatformPluginManager.Instance.ShowBanner();
    }

    public static void HideBanner()
    {
        PlatformPluginManager.Instance.HideBanner();
    }
    #endregion

    #region Raised by PlatformPluginManager
    /// <summary>
    /// An event with no subscribers is null, so each raiser checks for null first; raising it with
    /// nobody listening would throw.
    /// </summary>
    public static void OnPluginManagerIsReady() { if (PluginManagerIsReadyEvent != null) PluginManagerIsReadyEvent(); }
    public static void OnPopupButtonClick(string button) { if (PopupButtonClickEvent != null) PopupButtonClickEvent(button); }
    public static void OnBackFromBackground() { if (BackFromBackgroundEvent != null) BackFromBackgroundEvent(); }
    public static void OnInitInappsSuccessfull() { if (InitInappsSuccessfullEvent != null) InitInappsSuccessfullEvent(); }
    public static void OnPurchaseSucesfull(string key) { if (PurchaseSucesfullEvent != null) PurchaseSucesfullEvent(key); }
    public static void OnPurchaseFail(string key) { if (PurchaseFailEvent != null) PurchaseFailEvent(key); }
    public static void OnRestoreInappsSuccessfull() { if (RestoreInappsSuccessfullEvent != null) RestoreInappsSuccessfullEvent(); }
    public static void OnRestoreInappsFail() { if (RestoreInappsFailEvent != null) RestoreInappsFailEvent(); }
    #endregion
}
