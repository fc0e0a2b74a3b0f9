/*
 * Creates the replay video provider on its own GameObject when Initialize runs. It hands the
 * provider this object's transform and the client settings named in the local parameters, then
 * routes the provider's thumbnail events to PluginManager.
 */
using UnityEngine;
using System;

/// <summary>
/// Replay video through IOSEveryplayProvider, created and initialised here as on the phone.
/// </summary>
public partial class PlatformPluginManager
{
    public IOSEveryplayProvider Video { get; private set; }

    partial void InitVideo()
    {
        GameObject go = new GameObject("EveryplayProvider", new Type[] { typeof(IOSEveryplayProvider) });
        Video = go.GetComponent<IOSEveryplayProvider>();
        // A missing parameter is passed as an empty string.
        Video.Initialize(transform, new string[] { GetLocalParameter("Everyplay_clientId"), GetLocalParameter("Everyplay_clientSecret") });
        Video.ThumbnailReadyAtFilePathEvent += PluginManager.OnThumbnailReadyAtFilePath;
        Video.ThumbnailLoadSuccessEvent += PluginManager.OnThumbnailLoadSuccess;
        Video.ThumbnailLoadErrorEvent += PluginManager.OnThumbnailLoadError;
    }
}
