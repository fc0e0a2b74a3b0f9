/*
 * Wraps the static Kamcord video-recording API in a Unity component. Initialize loads a Kamcord
 * prefab from Resources, makes it a child of this object, and sets the developer key, secret and
 * High quality on it. It also hooks Kamcord's thumbnail and recording start and stop callbacks,
 * which this class re-raises as its own events. The other public methods pass recording, playback,
 * quality and metadata calls straight to Kamcord, and the two methods that open a Kamcord view
 * raise FalseBackFromBackgroundEvent first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidKamcordProvider : MonoBehaviour {

    private Kamcord kamcord;
    
    public event AdActionString ThumbnailReadyAtFilePathEvent;
    public event AdAction ThumbnailLoadErrorEvent;
    public event AdAction<Texture2D> ThumbnailLoadSuccessEvent;

    public event AdAction StartRecordingVideoEvent;
    public event AdAction StopRecordingVideoEvent;
    public event AdActionInt UploadVideoDidStartEvent;
    public event AdAction<int, float> UploadVideoDidProgressEvent;
    public event AdActionInt UploadVideoDidCompleteEvent;
    public event AdAction VideoManagerWasClosedEvent;

    public event AdAction FalseBackFromBackgroundEvent;
	

	/// <summary>
	/// Raised just before ShowVideoManager and PlayLastRecordingVideo open a Kamcord view.
	/// </summary>
	private void OnFalseBackFromBackground() {
		if(FalseBackFromBackgroundEvent != null) {
			FalseBackFromBackgroundEvent();
		}
	}

    private void OnThumbnailReadyAtFilePath(string filePath) {
        if(ThumbnailReadyAtFilePathEvent != null) {
            ThumbnailReadyAtFilePathEvent(filePath);
        }
    }

    /// <summary>
    /// The error text is dropped, since ThumbnailLoadErrorEvent takes no arguments.
    /// </summary>
    private void OnThumbnailLoadError(string error) {
        if(ThumbnailLoadErrorEvent != null) {
            ThumbnailLoadErrorEvent();
        }
    }

    private void OnThumbnailLoadSuccess(Texture2D tex) {
        if(ThumbnailLoadSuccessEvent != null) {
            ThumbnailLoadSuccessEvent(tex);
        }
    }

    private void OnStopRecordingVideo() {
        if(StopRecordingVideoEvent != null) {
            StopRecordingVideoEvent();
        }
    }

    private void OnStartRecordingVideo() {
        if(StartRecordingVideoEvent != null) {
            StartRecordingVideoEvent();
        }
    }

    private void OnUploadVideoDidStart(int videoId) {
        if(UploadVideoDidStartEvent != null) {
            UploadVideoDidStartEvent(videoId);
        }
    }

    private void OnUploadVideoDidProgress(int videoId, float progress) {
        if(UploadVideoDidProgressEvent != null) {
            UploadVideoDidProgressEvent(videoId, progress);
        }
    }

    private void OnUploadVideoDidComplete(int videoId) {
        if(UploadVideoDidCompleteEvent != null) {
            UploadVideoDidCompleteEvent(videoId);
        }
    }

    private void OnVideoManagerWasClosed() {
        if(VideoManagerWasClosedEvent != null) {
            VideoManagerWasClosedEvent();
        }
    }

    /// <summary>
    /// ids must hold at least two entries, ids[0] being the developer key and ids[1] the secret; a
    /// shorter array throws IndexOutOfRangeException before anything is set up.
    /// </summary>
    public void Initialize(Transform parent, string[] ids) {
      
       if(Logger.DEBUG) {
            Logger.Log("Start Kamcord Initialization");
        }
        
        if(parent != null) {
            this.transform.parent = parent;
        }

        string developerKey = ids[0];
        string developerSecret = ids[1];;

        Kamcord kamcordObject = null;
            
        // Turned on before the prefab is created, so the Kamcord component is already enabled for
        // Android when it comes into being.
        Kamcord.androidEnabled_ = true;

        // A missing prefab, or one without a Kamcord component, ends in an exception here or at
        // the first assignment below.
        var pref = (GameObject)Resources.Load("PluginManager/Kamcord/Prefabs/KamcordPrefab");
        pref = (GameObject)Instantiate(pref);
        pref.transform.parent = this.transform;
            
        kamcordObject = (Kamcord)pref.GetComponent(typeof(Kamcord));

        if(Logger.DEBUG) {
            Logger.Log("Kamcord Initialization 1");
        }

        kamcordObject.developerKey = developerKey;
        kamcordObject.developerSecret = developerSecret;
        // Starting quality; SetLowMemoryDeviceForVideoRecording can switch it later through the
        // static API.
        kamcordObject.videoQuality = Kamcord.VideoQuality.High;

        if(Logger.DEBUG) {
            Logger.Log("Start Kamcord Initialization devKey: " +developerKey);
        }

        //For receive Thumbnail 
        Kamcord.videoThumbnailReadyAtFilePath += OnThumbnailReadyAtFilePath;

        if(Logger.DEBUG) {
            Logger.Log("Start Kamcord Initialization 3");
        }

        // Static Kamcord events feed the private raisers, so subscribers of this class hear about
        // each recording start and stop.
        Kamcord.kamcordDidStopRecording += OnStopRecordingVideo;
        Kamcord.kamcordDidStartRecording += OnStartRecordingVideo;               

        if(Logger.DEBUG) {
            Logger.Log("End Everplay Initialization");
        }
    }

    public void Initialize(string[] ids) {
        Initialize(null, ids);
    }

    #region VideoManager and metadata for video and screen pics
    
    /// <summary>
    /// The event goes out before the view opens, so listeners hear it first.
    /// </summary>
    public void ShowVideoManager() {
        OnFalseBackFromBackground();
        Kamcord.ShowWatchView();
    }

    public void StartRecordingVideo() {
        Kamcord.StartRecording();
    }

    public void StopRecordingVideo() {
        Kamcord.StopRecording();
    }

    public void PauseRecordingVideo() {
        Kamcord.Pause();
    }

    public void ResumeRecordingVideo() {
        Kamcord.Resume();
    }

    public bool IsRecordingVideoPaused() {
        return Kamcord.IsPaused();
    }

    public bool IsDuringRecordingVideo() {
        return Kamcord.IsRecording();
    }

    public void PlayLastRecordingVideo() {
        OnFalseBackFromBackground();
        Kamcord.ShowView();
    }

    public void TakeThumbnail() {
        Debug.Log("IOSKamcordProvider TakeThumbnail NOT IMPLEMENTED");
    }

    public void LoadThumbnailFromFile(string filePath) {
        Debug.Log("IOSKamcordProvider LoadThumbnailFromFile NOT IMPLEMENTED");
    }

    public void VideoSharingModal() {
        Debug.Log("IOSKamcordProvider VideoSharingModal NOT IMPLEMENTED");
    }

    /// <summary>
    /// Both support checks return the same Kamcord.IsEnabled result.
    /// </summary>
    public bool IsRecordingSupported() {
        return Kamcord.IsEnabled();
    }

    public bool IsVideoManagerSupported() {
        return Kamcord.IsEnabled();
    }

    /// <summary>
    /// Sends one key and value per call: level and level_name map to their own keys, and any other
    /// value, score included, falls into "score"; for example level with "3" sends a dictionary
    /// holding "level" mapped to "3".
    /// </summary>
    public void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue) {
        
        string key;

        switch (metadataKey) {
            case VideoManagerMetadata.level:
                key = "level";
                break;
            case VideoManagerMetadata.level_name:
               key = "level_name";
                break;
            default:
                key = "score";
                break;
        }

        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add(key, metadataValue);
        Kamcord.SetVideoMetadata(body);
    }

    public void SetDisableCoreDevicesForVideoRecording(bool disabled) {
        Debug.Log("IOSKamcordProvider SetDisableCoreDevicesForVideoRecording NOT IMPLEMENTED");
    }

    /// <summary>
    /// Here true (a low-memory device) selects Normal quality and false selects High.
    /// </summary>
    public void SetLowMemoryDeviceForVideoRecording(bool state) {

        if(state) {
            Kamcord.SetVideoQuality(Kamcord.VideoQuality.Normal);
        }else {
            Kamcord.SetVideoQuality(Kamcord.VideoQuality.High);
        }
    }
    
    #endregion

}
