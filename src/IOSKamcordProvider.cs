/*
 * Wraps the static Kamcord recorder behind the same video-manager surface as the Everyplay
 * provider. Initialize instantiates the Kamcord prefab under this provider, sets the developer
 * key, secret and Medium quality, and subscribes to Kamcord's static thumbnail-ready,
 * recording-started and recording-stopped events. The recording, view and query methods call
 * static Kamcord methods directly. TakeThumbnail, LoadThumbnailFromFile, VideoSharingModal and
 * SetDisableCoreDevicesForVideoRecording only log. VideoThumbnailReadyAtFilePath loads an image
 * file into a texture and raises ThumbnailLoadSuccessEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class IOSKamcordProvider : MonoBehaviour {
	
	Kamcord kamcord;

	#region EVENTS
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
	#endregion
	
	#region EVENTS AND UNITY CALLBACK
	void OnFalseBackFromBackground()
    {
        if(FalseBackFromBackgroundEvent != null) FalseBackFromBackgroundEvent();
    }
	
	void OnThumbnailReadyAtFilePath(string filePath)
    {
        if(ThumbnailReadyAtFilePathEvent != null) ThumbnailReadyAtFilePathEvent(filePath);
    }
	
	void OnThumbnailLoadError(string error)
    {
        if(ThumbnailLoadErrorEvent != null) ThumbnailLoadErrorEvent();
    }
	
	void OnThumbnailLoadSuccess(Texture2D tex)
    {
        if(ThumbnailLoadSuccessEvent != null) ThumbnailLoadSuccessEvent(tex);
    }
	
	void OnStopRecordingVideo()
    {
        if(StopRecordingVideoEvent != null) StopRecordingVideoEvent();
    }
	
	void OnStartRecordingVideo()
    {
        if(StartRecordingVideoEvent != null) StartRecordingVideoEvent();
    }
	

    void OnUploadVideoDidStart(int videoId)
    {
        if(UploadVideoDidStartEvent != null) UploadVideoDidStartEvent(videoId);
    }
	
	void OnUploadVideoDidProgress(int videoId, float progress)
    {
        if(UploadVideoDidProgressEvent != null) UploadVideoDidProgressEvent(videoId,progress);
    }
	
    void OnUploadVideoDidComplete(int videoId)
    {
        if(UploadVideoDidCompleteEvent != null) UploadVideoDidCompleteEvent(videoId);
    }
	

    void OnVideoManagerWasClosed()
    {
        if(VideoManagerWasClosedEvent != null) VideoManagerWasClosedEvent();
    }
	#endregion
	
	/// <summary>
	/// ids[0] is the developer key and ids[1] is the developer secret, so at least two entries are
	/// required. A null parent leaves the current parent unchanged.
	/// </summary>
	public void Initialize (Transform parent, string[]ids)
	{
		if(Logger.DEBUG) Logger.Log("Start Kamcord Initialization");
		
		if(parent != null) transform.parent = parent;
	
		
		string devKey = ids[0];
		string devSecret = ids[1];
		Kamcord kamcord = null;
		
		// Loads the prefab asset from Resources; the variable is then reassigned to the
		// instantiated clone, which is the object actually configured.
		GameObject kamcordPrefab = (GameObject)Resources.Load("PluginManager/Kamcord/Prefabs/KamcordPrefab");
		// Set before Instantiate, so the flag is already true when the new instance's Awake runs.
		Kamcord.iOSEnabled_ = true;
		kamcordPrefab = (GameObject)Instantiate(kamcordPrefab);
		kamcordPrefab.transform.parent = transform;
		kamcord = (Kamcord)kamcordPrefab.GetComponent(typeof(Kamcord));
		
		if(Logger.DEBUG) Logger.Log("Kamcord Initialization 1");
		
		kamcord.developerKey = devKey;
		kamcord.developerSecret = devSecret;
		kamcord.videoQuality = Kamcord.VideoQuality.Medium;
		
		if(Logger.DEBUG) Logger.Log("Start Kamcord Initialization devKey: "+devKey);
		
		// These are static events: every call to Initialize adds another subscription, so a second
		// call would raise each event twice.
		Kamcord.videoThumbnailReadyAtFilePath += OnThumbnailReadyAtFilePath;
		if(Logger.DEBUG) Logger.Log("Start Kamcord Initialization 3");	
		Kamcord.kamcordDidStopRecording += OnStopRecordingVideo;
		Kamcord.kamcordDidStartRecording += OnStartRecordingVideo;
		
		if(Logger.DEBUG) Logger.Log("End Everplay Initialization");
	}
	
	public void Initialize (string[] ids)
	{
		Initialize(null, ids);
	}
	
	/// <summary>
	/// Listeners are told before Kamcord's watch view opens.
	/// </summary>
	public void ShowVideoManager()
	{
		OnFalseBackFromBackground();
		Kamcord.ShowWatchView();
	}
	
	
	public void StartRecordingVideo()
	{
		Kamcord.StartRecording();
	}
	
	public void StopRecordingVideo()
	{
		Kamcord.StopRecording();
	}
	
	public void PauseRecordingVideo()
	{
		Kamcord.Pause();
	}
	
	public void ResumeRecordingVideo()
	{
		Kamcord.Resume();
	}
	
	public bool IsRecordingVideoPaused()
	{
		return Kamcord.IsPaused();
	}
	
	public bool IsDuringRecordingVideo()
	{
		return Kamcord.IsRecording();
	}
	
	/// <summary>
	/// Opens Kamcord's main view rather than a player for one clip.
	/// </summary>
	public void PlayLastRecordingVideo()
	{
		OnFalseBackFromBackground();
		Kamcord.ShowView();
	}
	
	public void TakeThumbnail()
	{
		Debug.Log ("IOSKamcordProvider TakeThumbnail NOT IMPLEMENTED");
	}
	
    public void LoadThumbnailFromFile (string filePath)
	{
		Debug.Log ("IOSKamcordProvider LoadThumbnailFromFile NOT IMPLEMENTED");
	}
	
    public void VideoSharingModal()
	{
		Debug.Log ("IOSKamcordProvider VideoSharingModal NOT IMPLEMENTED");
	}
	
    /// <summary>
    /// Recording support and video-manager support both come from the same Kamcord.IsEnabled check.
    /// </summary>
    public bool IsRecordingSupported()
	{
		return Kamcord.IsEnabled();
	}
	
	public bool IsVideoManagerSupported()
	{
		return Kamcord.IsEnabled();
	}
	
	/// <summary>
	/// If the file does not exist, only the log line runs and no event is raised.
	/// </summary>
	public void VideoThumbnailReadyAtFilePath( string filepath )
	    {
	 
	 		Debug.Log("Thumbnail exists at " + filepath);
	        if (System.IO.File.Exists(filepath))
	        {
	            StartCoroutine(SetThumbnailTextureToFilepath(filepath));
	        }
	    }
	 
		private System.Collections.IEnumerator SetThumbnailTextureToFilepath( string filepath )
	    {
	        WWW www = new WWW("file://" + filepath);
			yield return www;
			OnThumbnailLoadSuccess(www.texture);
	    }

    /// <summary>
    /// Uses the same key mapping as the Everyplay provider, sent as a one-entry dictionary. For
    /// example, (score, "120") becomes {"score": "120"}.
    /// </summary>
    public void SetVideoManagerMetadata(VideoManagerMetadata metadataKey, string metadataValue)
    {
		
		string key = "";
		if(metadataKey == VideoManagerMetadata.level){
			key = "level";
		}else if (metadataKey == VideoManagerMetadata.level_name){
			key = "level_name";
		}else{
			key = "score";
		}
		
		Dictionary<string,object> dict = new Dictionary<string,object>() {
			{ key, metadataValue}
		};
		
		Kamcord.SetVideoMetadata(dict);
    }

    public void SetDisableCoreDevicesForVideoRecording(bool disabled)
	{
		Debug.Log ("IOSKamcordProvider SetDisableCoreDevicesForVideoRecording NOT IMPLEMENTED");	
	}

    public void SetLowMemoryDeviceForVideoRecording(bool state)
    {
		// true selects Low quality; false restores Medium, the value Initialize sets.
		if(state){
			Kamcord.SetVideoQuality(Kamcord.VideoQuality.Low);
		}else{
			Kamcord.SetVideoQuality(Kamcord.VideoQuality.Medium);
		}
		
	}
}
