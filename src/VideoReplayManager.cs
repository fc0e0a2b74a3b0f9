/*
 * Records gameplay videos through PluginManager and delivers replay thumbnails to scene materials.
 * VideoReplayManager.Init must be called first: it wires the plugin thumbnail events and waits for
 * GameManager's init to hook game start, finish, restart and menu events. A game start outside the
 * tutorial takes a thumbnail and starts recording; finish or restart stops it, and the pause and
 * face-cam menus pause it. Thumbnails flow from TakeThumbnail to a file-path event, then a file
 * load, then ThumbnailLoaded or ThumbnailError, which LoadVideoReplayThumbnail applies to its
 * material.
 */
using UnityEngine;
using System;


/// <summary>
/// Subscribes in Start and unsubscribes in OnDestroy, so the manager holds no handlers of a
/// destroyed component.
/// </summary>
public class LoadVideoReplayThumbnail : MonoBehaviour {

    public Material mat;

    public string defaultTexturePath;

    void Start()
    {
        VideoReplayManager.Instance.ThumbnailLoaded += HandleThumbnailLoaded;
        VideoReplayManager.Instance.ThumbnailError += HandleThumbnailError;
    }

    void OnDestroy()
    {
        VideoReplayManager.Instance.ThumbnailLoaded -= HandleThumbnailLoaded;
        VideoReplayManager.Instance.ThumbnailError -= HandleThumbnailError;
    }

    void HandleThumbnailLoaded (UnityEngine.Texture2D thumbnail)
    {
        Debug.Log("SETTING THUMBNAIL");
        mat.mainTexture = thumbnail;
    }

    /// <summary>
    /// Falls back to a texture from Resources when a path is set. A path Resources cannot find
    /// gives null, and that null is assigned as is.
    /// </summary>
    void HandleThumbnailError ()
    {
        if(!string.IsNullOrEmpty(defaultTexturePath))
        {
            mat.mainTexture = Resources.Load(defaultTexturePath) as Texture;
        }
    }

}

public class VideoReplayManager
{
    #region Events
    public event Action<Texture2D> ThumbnailLoaded;
    public event Action ThumbnailError;

    #endregion

    static VideoReplayManager instance;

    public static VideoReplayManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VideoReplayManager();
            }
            
            return instance;
        }
    }

    #region Load events


    /// <summary>
    /// Call once, since each call adds another subscription to every event listed here.
    /// </summary>
    public void Init()
    {
        GameManager.InstanceInit += HandleInstanceInit;
        PluginManager.ThumbnailReadyAtFilePathEvent += HandleThumbnailReadyAtFilePathEvent;
        PluginManager.ThumbnailLoadSuccessEvent += HandleThumbnailLoadSuccessEvent;
        PluginManager.ThumbnailLoadErrorEvent += HandleThumbnailLoadErrorEvent;

    }

    /// <summary>
    /// Runs when GameManager reports its instance. GameRestart shares the finish handler, so a
    /// restart stops the current recording. Recording length is capped at 5 minutes.
    /// </summary>
    void HandleInstanceInit()
    {
        Debug.Log(">>>>> GAME MANAGER INSTANCE INIT >>>>>");
        GameManager.Instance.GameStarted += HandleGameStarted;
        GameManager.Instance.GameFinished += HandleGameFinished;
        GameManager.Instance.GameRestart += HandleGameFinished;
        MenuManager.Instance.MenuOpen += HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClosed += HandleMenuManagerInstanceMenuClosed;

        Everyplay.SharedInstance.SetMaxRecordingMinutesLength(5);
    }

    /// <summary>
    /// Only closing PauseMenu resumes, and only while recording is paused; closing FaceCamWarning
    /// does not resume.
    /// </summary>
    void HandleMenuManagerInstanceMenuClosed(Menu menu)
    {
        if (menu.name == "PauseMenu" && PluginManager.IsRecordingVideoPaused())
        {
            PluginManager.ResumeRecordingVideo();
        } 
    }

    void HandleMenuManagerInstanceMenuOpen(Menu menu)
    {
        if (menu.name == "PauseMenu" || menu.name == "FaceCamWarning")
        {
            PluginManager.PauseRecordingVideo();
        }
    }
    
    /// <summary>
    /// The thumbnail is requested before recording starts.
    /// </summary>
    void HandleGameStarted()
    {
        Debug.Log("CAN SUPPORT VIEWING = " + IsViewingSupported() + " CAN SUPPORT RECORDING = " + IsRecoringSupported());
        if (IsRecoringSupported() && Settings.GameSettings.Instance.levelSettings.GameMode != GameMode.Tutorial)
        {
            TakeThumbnail();
            StartRecording();
        }
    }
    
    void HandleGameFinished()
    {
        if(IsRecoringSupported())
        {
            StopRecording();
        }
    }
    #endregion

    
    #region Video API
    public void OpenMenu()
    {
        PluginManager.ShowVideoManager();
    }

    public void PlayLastVideo()
    {
        setMetadata();
        PluginManager.PlayLastRecordingVideo();
    }

    /// <summary>
    /// Assumes the current level name is in the mode's level list, and the index selects its score
    /// entry. Strips "level" from the name, so "level12" becomes "12", and strips "Roof" from the
    /// mode name.
    /// </summary>
    void setMetadata()
    {
        //get mode scores

        string[] levelList = LevelDataManager.Instance.GetLevelList(Settings.GameSettings.Instance.levelSettings.GameMode);
        int id = Array.IndexOf(levelList, Settings.GameSettings.Instance.levelSettings.LevelName);
        LevelScoreData lvlScores = GameManager.Instance.CurrentModeScoreData[id];
        
        PluginManager.SetVideoManagerMetadata(VideoManagerMetadata.level, Settings.GameSettings.Instance.levelSettings.LevelName.Replace("level", string.Empty));
        PluginManager.SetVideoManagerMetadata(VideoManagerMetadata.level_name, Settings.GameSettings.Instance.levelSettings.GameMode.ToString().Replace("Roof", string.Empty));
        PluginManager.SetVideoManagerMetadata(VideoManagerMetadata.score, lvlScores.scoreFinal.ToString());
    }
    
    
    public void StartRecording()
    {
        Debug.Log("RECORDING STARTED");
        PluginManager.StartRecordingVideo();
    }

    /// <summary>
    /// Stops only while a recording is in progress, so repeated finish events do nothing extra.
    /// </summary>
    public void StopRecording()
    {
        if (PluginManager.IsDuringRecordingVideo())
        {
            Debug.Log("RECORDING STOPPED");
            PluginManager.StopRecordingVideo();
        }
    }
    
    public void ShareLastVideo()
    {
        setMetadata();
        
        Debug.Log("SHARE VIDEO");
        PluginManager.VideoSharingModal();
    }


    /// <summary>
    /// Only asks the plugin; IsRecoringSupported adds the device performance check.
    /// </summary>
    public bool IsViewingSupported()
    {
        return PluginManager.IsRecordingSupported();
    }

    /// <summary>
    /// Needs a performance class above Medium as well as plugin support.
    /// </summary>
    public bool IsRecoringSupported()
    {
        Performance.DevicePerformanceClass modelRating = Performance.DevicePerformance.Instance.PerformanceClass;

        return (( modelRating > Performance.DevicePerformanceClass.Medium) && (IsViewingSupported()));
    }

    public void TakeThumbnail()
    {
        Debug.Log("CALL TAKE THUMB");
        if (IsRecoringSupported())
        {
            Debug.Log("TAKE THUMBNAIL REALLY");
            PluginManager.TakeThumbnail ();
        }
    }
    #endregion
    
    #region API events handling
    void HandleThumbnailLoadSuccessEvent (UnityEngine.Texture2D t)
    {
        Debug.Log ("THUMB SUCCESS " + t.name);
        OnThumbnailLoaded (t);
    }
    
    void HandleThumbnailLoadErrorEvent ()
    {
        Debug.Log ("THUMB ERROR ");
        OnThumbnailError ();
    }
    
    /// <summary>
    /// The plugin reports where the thumbnail was saved. Loading that file ends in the success or
    /// error handler above.
    /// </summary>
    void HandleThumbnailReadyAtFilePathEvent (string t)
    {
        Debug.Log ("LOAD THUMB FROM FILE " + t);
        PluginManager.LoadThumbnailFromFile (t);
    }
    #endregion
    
    #region private members
    void OnThumbnailLoaded(Texture2D texture)
    {
        if(ThumbnailLoaded != null)
        {
            ThumbnailLoaded(texture);
        }
    }

    void OnThumbnailError()
    {
        if(ThumbnailError != null)
        {
            ThumbnailError();
        }
    }
    #endregion
    
}
