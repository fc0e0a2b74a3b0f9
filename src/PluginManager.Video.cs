/*
 * Gives the game static access to replay recording, playback, sharing and thumbnails by forwarding
 * to the provider that PlatformPluginManager creates in InitVideo. It also re-raises the
 * provider's thumbnail callbacks as static events. Every member goes through that provider, so
 * none may be used before Initialize has run.
 */
using UnityEngine;

/// <summary>
/// Replay video: recording the play, its thumbnail, and the player's video manager.
/// </summary>
public static partial class PluginManager
{
    public static event AdActionString ThumbnailReadyAtFilePathEvent;
    public static event AdAction<Texture2D> ThumbnailLoadSuccessEvent;
    public static event AdAction ThumbnailLoadErrorEvent;

    public static void StartRecordingVideo() { PlatformPluginManager.Instance.Video.StartRecordingVideo(); }
    public static void StopRecordingVideo() { PlatformPluginManager.Instance.Video.StopRecordingVideo(); }
    public static void PauseRecordingVideo() { PlatformPluginManager.Instance.Video.PauseRecordingVideo(); }
    public static void ResumeRecordingVideo() { PlatformPluginManager.Instance.Video.ResumeRecordingVideo(); }
    /// <summary>
    /// The queries return the provider's answer directly, while thumbnail results come back later
    /// through the events above.
    /// </summary>
    public static bool IsRecordingVideoPaused() { return PlatformPluginManager.Instance.Video.IsRecordingVideoPaused(); }
    public static bool IsDuringRecordingVideo() { return PlatformPluginManager.Instance.Video.IsDuringRecordingVideo(); }
    public static bool IsRecordingSupported() { return PlatformPluginManager.Instance.Video.IsRecordingSupported(); }
    public static void PlayLastRecordingVideo() { PlatformPluginManager.Instance.Video.PlayLastRecordingVideo(); }
    public static void VideoSharingModal() { PlatformPluginManager.Instance.Video.VideoSharingModal(); }
    public static void ShowVideoManager() { PlatformPluginManager.Instance.Video.ShowVideoManager(); }
    public static void TakeThumbnail() { PlatformPluginManager.Instance.Video.TakeThumbnail(); }
    public static void LoadThumbnailFromFile(string filePath) { PlatformPluginManager.Instance.Video.LoadThumbnailFromFile(filePath); }

    /// <summary>
    /// The key is a VideoManagerMetadata value, passed to the provider unchanged.
    /// </summary>
    public static void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue)
    {
        PlatformPluginManager.Instance.Video.SetVideoManagerMetadata(metadataKey, metadataValue);
    }

    /// <summary>
    /// InitVideo subscribes these three to the provider's events. Each re-raises the event to this
    /// class's listeners and does nothing when there are none.
    /// </summary>
    public static void OnThumbnailReadyAtFilePath(string filePath) { if (ThumbnailReadyAtFilePathEvent != null) ThumbnailReadyAtFilePathEvent(filePath); }
    public static void OnThumbnailLoadSuccess(Texture2D texture) { if (ThumbnailLoadSuccessEvent != null) ThumbnailLoadSuccessEvent(texture); }
    public static void OnThumbnailLoadError() { if (ThumbnailLoadErrorEvent != null) ThumbnailLoadErrorEvent(); }
}
