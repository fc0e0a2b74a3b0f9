/*
 * Wraps an Everyplay component that records gameplay video and exposes its callbacks as this
 * provider's own events. Initialize creates a child GameObject carrying the component, fills in
 * credentials, subscribes the private On* handlers and then initializes it. Each handler re-raises
 * its callback only when the matching event has subscribers. Every public method forwards to the
 * same component, so Initialize must run first; before that the field is null and any call throws
 * NullReferenceException. Methods that open full-screen Everyplay UI raise
 * FalseBackFromBackgroundEvent just before doing so.
 */
using UnityEngine;

public class IOSEveryplayProvider : MonoBehaviour {
	
	/// <summary>
	/// Set only by Initialize and used by every forwarding method below.
	/// </summary>
	Everyplay everyplay;

	// EVENT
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
	/// Raised by ShowVideoManager, PlayLastRecordingVideo and VideoSharingModal immediately before
	/// Everyplay opens its own screen.
	/// </summary>
	void OnFalseBackFromBackground()
    {
        if(FalseBackFromBackgroundEvent != null) FalseBackFromBackgroundEvent();
    }
	
	void OnThumbnailReadyAtFilePath(string filePath)
    {
        if(ThumbnailReadyAtFilePathEvent != null) ThumbnailReadyAtFilePathEvent(filePath);
    }
	
	/// <summary>
	/// The error text is dropped, because ThumbnailLoadErrorEvent takes no argument.
	/// </summary>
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
	
	
	
	/// <summary>
	/// ids needs at least two entries: ids[0] is the client id and ids[1] is the client secret.
	/// Fewer entries throw IndexOutOfRangeException. A null parent leaves the current parent
	/// unchanged.
	/// </summary>
	public void Initialize (Transform parent, string[] ids)
	{
		if(Logger.DEBUG) Logger.Log("Start Everplay Initialization");
		if(parent != null) transform.parent = parent;
		
		
		// Passing the component type to the GameObject constructor adds Everyplay at creation, so
		// GetComponent below finds it.
		GameObject obj = new GameObject("Everyplay", new System.Type[]{typeof(Everyplay)});
		// As a child of this provider, the Everyplay object is destroyed along with it.
		obj.transform.parent = transform;
		everyplay = (Everyplay)obj.GetComponent(typeof(Everyplay));
		
		everyplay.clientId = ids[0];

        everyplay.clientSecret = ids[1];

        // The redirect URI is fixed here rather than taken from ids.
        everyplay.redirectURI = "https://m.everyplay.com/auth";
		
		// The handlers are attached before everyplay.Initialize(), so no thumbnail, start, stop,
		// upload or close callback raised during initialization is missed.
		everyplay.ThumbnailReadyAtFilePath += OnThumbnailReadyAtFilePath;
		everyplay.RecordingStopped += OnStopRecordingVideo;
		everyplay.RecordingStarted += OnStartRecordingVideo;
		everyplay.UploadDidStart += OnUploadVideoDidStart;
		everyplay.UploadDidProgress += OnUploadVideoDidProgress;
		everyplay.UploadDidComplete += OnUploadVideoDidComplete;
		everyplay.WasClosed += OnVideoManagerWasClosed;

		// Runs only after the credentials and all handlers are in place.
		everyplay.Initialize();
		if(Logger.DEBUG) Logger.Log("End Everplay Initialization");
		
	}
	
	/// <summary>
	/// Same as the two-argument form, but keeps the current parent.
	/// </summary>
	public void Initialize (string[] ids)
	{
		Initialize(null, ids);
	}
	
	public void ShowVideoManager()
	{
		OnFalseBackFromBackground();
		everyplay.Show();
	}
	
	
	public void StartRecordingVideo()
	{
		everyplay.StartRecording();
	}
	
	public void StopRecordingVideo()
	{
		everyplay.StopRecording();
	}
	
	public void PauseRecordingVideo()
	{
		everyplay.PauseRecording();
	}
	
	public void ResumeRecordingVideo()
	{
		everyplay.ResumeRecording();
	}
	
	public bool IsRecordingVideoPaused()
	{
		return everyplay.IsPaused();
	}
	
	public bool IsDuringRecordingVideo()
	{
		return everyplay.IsRecording();
	}
	
	public void PlayLastRecordingVideo()
	{
		OnFalseBackFromBackground();
		everyplay.PlayLastRecording();
	}
	
	public void TakeThumbnail()
	{
		everyplay.TakeThumbnail();
	}
	
    public void LoadThumbnailFromFile (string filePath)
	{
		// The result comes back asynchronously through OnThumbnailLoadSuccess or
		// OnThumbnailLoadError, which then raise the public events.
		everyplay.LoadThumbnailFromFilePath(filePath, OnThumbnailLoadSuccess, OnThumbnailLoadError);
	}
	
    public void VideoSharingModal()
	{
		OnFalseBackFromBackground();
		everyplay.ShowSharingModal();
	}
	
    public bool IsRecordingSupported()
	{
		return everyplay.IsRecordingSupported();
	}
	
	public bool IsVideoManagerSupported()
	{
		return everyplay.IsSupported();
	}

    /// <summary>
    /// Maps the enum to Everyplay's key names. level and level_name map one to one, and every other
    /// value becomes "score". For example, (level_name, "Forest") sends SetMetadata("level_name",
    /// "Forest").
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
		
        everyplay.SetMetadata(key, metadataValue);
    }

    public void SetDisableCoreDevicesForVideoRecording(bool disabled)
	{
		
        // Forwards the flag unchanged to Everyplay's single-core device setting.
        everyplay.SetDisableSingleCoreDevices(disabled);
		
	}

    public void SetLowMemoryDeviceForVideoRecording(bool state)
    {
		// Forwards the flag unchanged to Everyplay's low-memory device setting.
		everyplay.SetLowMemoryDevice(state);
		
	}
}
