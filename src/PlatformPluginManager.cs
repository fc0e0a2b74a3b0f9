/*
 * Sets up the platform services and answers for PluginManager, whose static calls go through the
 * Instance that Awake sets. Initialize first fills the local parameters, then creates the Game
 * Center, video and popup providers, and last asks XmlLoadSystem for the remote parameters. Both a
 * successful load and a failed one lead to OnReady, which marks the manager ready and tells
 * PluginManager. App Store answers are held back one frame by AppStoreAnswer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Device;

/// <summary>
/// The component of the kept "PluginManager" object. It reads the local parameters (shipped
/// "localparameters" file, key=value lines) and the remote ones (XMLFile.iospluginmanager), then is
/// ready. Popups go through IOSEtceteraProvider; in-apps and ads straight to the phone's services.
/// </summary>
public partial class PlatformPluginManager : MonoBehaviour
{
    public static PlatformPluginManager Instance;

    public Dictionary<string, string> LocalParameters { get; private set; }
    public Dictionary<string, PMXmlValue> RemoteParameters { get; private set; }
    public bool IsReady { get; private set; }

    IOSEtceteraProvider etcetera;

    partial void InitGameCenter();
    partial void InitVideo();

    void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
        // Both dictionaries start empty, so the getters and the ready log still work when a file
        // is missing or the remote load fails.
        LocalParameters = new Dictionary<string, string>();
        RemoteParameters = new Dictionary<string, PMXmlValue>();
        TextAsset local = Resources.Load("localparameters") as TextAsset;
        if (local != null)
        {
            foreach (string line in local.text.Split('\n'))
            {
                // Splits at the first '=', so a value may itself contain '='. Lines with no '=',
                // or starting with it, are skipped; trimming removes '\r'; and a repeated key
                // keeps its last value. E.g. 'A = b=c' stores A as 'b=c'.
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    LocalParameters[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
        }

        // The local parameters are read first because InitVideo takes the video client settings
        // from them.
        InitGameCenter();
        InitVideo();

        etcetera = new GameObject("EtceteraProvider", new Type[] { typeof(IOSEtceteraProvider) }).GetComponent<IOSEtceteraProvider>();
        etcetera.Initialize(transform);
        etcetera.PopupButtonClickEvent += PluginManager.OnPopupButtonClick;

        // IsReady stays false until one of the two callbacks runs.
        XmlLoadSystem.Load(XMLFile.iospluginmanager, OnXmlLoaded, OnXmlLoadFail);
    }

    void OnXmlLoaded(Dictionary<string, PMXmlValue> xmlParams)
    {
        RemoteParameters = xmlParams;
        OnReady();
    }

    void OnXmlLoadFail(string xmlPath)
    {
        // RemoteParameters stays the empty dictionary created above.
        Debug.LogWarning("PluginManager: remote parameters not loaded from " + xmlPath);
        OnReady();
    }

    void OnReady()
    {
        IsReady = true;
        Debug.Log("PluginManager: ready with " + LocalParameters.Count + " local and " + RemoteParameters.Count + " remote parameters");
        PluginManager.OnPluginManagerIsReady();
    }

    void OnApplicationPause(bool pause)
    {
        // Only the return from the background is reported; going into the background is not.
        if (!pause)
        {
            PluginManager.OnBackFromBackground();
        }
    }

    /// <summary>
    /// A missing key gives an empty string, not null.
    /// </summary>
    public string GetRemoteParameter(string key)
    {
        PMXmlValue value;
        return RemoteParameters.TryGetValue(key, out value) ? value.value : string.Empty;
    }

    public string GetLocalParameter(string key)
    {
        string value;
        return LocalParameters.TryGetValue(key, out value) ? value : string.Empty;
    }

    public void ShowPopup(string title, string message, string[] buttons)
    {
        etcetera.ShowPopup(title, message, buttons);
    }

    #region Inapps
    /// <summary>
    /// The App Store answers a frame later, as its callbacks reach the game on the phone.
    /// </summary>
    public void InitInapps(string[] keys)
    {
        // Reports success once the products are loaded; this path has no failure case.
        StartCoroutine(AppStoreAnswer(delegate {
            AppStore.LoadProducts(keys);
            PluginManager.OnInitInappsSuccessfull();
        }));
    }

    public void BuyInapp(string key)
    {
        StartCoroutine(AppStoreAnswer(delegate {
            if (AppStore.Buy(key))
            {
                PluginManager.OnPurchaseSucesfull(key);
            }
            else
            {
                PluginManager.OnPurchaseFail(key);
            }
        }));
    }

    /// <summary>
    /// Each restored item arrives as a successful purchase before the restore ends.
    /// </summary>
    public void RestoreInapps()
    {
        StartCoroutine(AppStoreAnswer(delegate {
            List<string> restored = AppStore.Restore();
            // A null list is the failure case. An empty list still ends in success, with no
            // purchases reported.
            if (restored == null)
            {
                PluginManager.OnRestoreInappsFail();
                return;
            }
            foreach (string key in restored)
            {
                PluginManager.OnPurchaseSucesfull(key);
            }
            PluginManager.OnRestoreInappsSuccessfull();
        }));
    }

    public bool IsInappBought(string key)
    {
        return AppStore.IsPurchased(key);
    }

    /// <summary>
    /// Runs the answer on the next frame, so callers get their callbacks after their own call has
    /// returned.
    /// </summary>
    IEnumerator AppStoreAnswer(Action answer)
    {
        yield return null;
        answer();
    }
    #endregion

    #region Ads
    public void ShowMoreGames()
    {
        AdNetwork.ShowMoreGames();
    }

    public void ShowBanner()
    {
        AdNetwork.ShowBanner();
    }

    public void HideBanner()
    {
        AdNetwork.HideBanner();
    }
    #endregion
}
