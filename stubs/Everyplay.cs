// Stands in for the Everyplay SDK (gameplay recording): it records, pauses and stops, keeps the
// last recording with its metadata, writes a thumbnail file and loads it back as a blank texture,
// and plays, shares (uploads) or lists the recordings by printing them; a printed view is closed
// at once.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
    static Everyplay sharedInstance;

    public string clientId;
    public string clientSecret;
    public string redirectURI;

    public event Action<string> ThumbnailReadyAtFilePath;
    public event Action RecordingStarted;
    public event Action RecordingStopped;
    public event Action<int> UploadDidStart;
    public event Action<int, float> UploadDidProgress;
    public event Action<int> UploadDidComplete;
    public event Action WasClosed;

    bool recording;
    bool paused;
    bool disableSingleCoreDevices;
    bool lowMemoryDevice;
    int maxRecordingMinutes;
    int thumbnails;
    int uploads;
    string lastThumbnail;
    string pendingThumbnail;

    // The last recording: its length in seconds and its metadata; null until one is made.
    float? lastLength;
    readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    /// <summary>
    /// The instance in the scene, or a new kept one when there is none.
    /// </summary>
    public static Everyplay SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                GameObject go = new GameObject("Everyplay", typeof(Everyplay));
                DontDestroyOnLoad(go);
            }
            return sharedInstance;
        }
    }

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }
    }

    public void Initialize()
    {
        Debug.Log("Everyplay: initialized for client " + clientId);
    }

    public void SetMaxRecordingMinutesLength(int minutes)
    {
        maxRecordingMinutes = minutes;
    }

    public void SetDisableSingleCoreDevices(bool disable)
    {
        disableSingleCoreDevices = disable;
    }

    public void SetLowMemoryDevice(bool state)
    {
        lowMemoryDevice = state;
    }

    public bool IsSupported()
    {
        return true;
    }

    public bool IsRecordingSupported()
    {
        return !(disableSingleCoreDevices && SystemInfo.processorCount < 2);
    }

    public bool IsRecording()
    {
        return recording;
    }

    public bool IsPaused()
    {
        return recording && paused;
    }

    public void StartRecording()
    {
        if (recording || !IsRecordingSupported())
        {
            return;
        }
        recording = true;
        paused = false;
        lastLength = 0;
        metadata.Clear();
        Debug.Log("Everyplay: recording started" + (lowMemoryDevice ? " (low quality)" : ""));
        if (RecordingStarted != null) RecordingStarted();
    }

    public void StopRecording()
    {
        if (!recording)
        {
            return;
        }
        recording = false;
        Debug.Log("Everyplay: recording stopped, " + lastLength.Value.ToString("0.0") + " s");
        if (RecordingStopped != null) RecordingStopped();
    }

    public void PauseRecording()
    {
        if (recording && !paused)
        {
            paused = true;
            Debug.Log("Everyplay: recording paused");
        }
    }

    public void ResumeRecording()
    {
        if (recording && paused)
        {
            paused = false;
            Debug.Log("Everyplay: recording resumed");
        }
    }

    /// <summary>
    /// Metadata goes with the current or last recording.
    /// </summary>
    public void SetMetadata(string key, object value)
    {
        metadata[key] = value;
    }

    public void PlayLastRecording()
    {
        Debug.Log("Everyplay: playing " + Describe());
    }

    /// <summary>
    /// The last recording is uploaded whole, as video number 1, 2, ... of this run.
    /// </summary>
    public void ShowSharingModal()
    {
        Debug.Log("Everyplay: sharing " + Describe());
        if (lastLength.HasValue)
        {
            int videoId = ++uploads;
            if (UploadDidStart != null) UploadDidStart(videoId);
            if (UploadDidProgress != null) UploadDidProgress(videoId, 1f);
            if (UploadDidComplete != null) UploadDidComplete(videoId);
        }
    }

    public void Show()
    {
        Debug.Log("Everyplay: video manager shown, " + (lastLength.HasValue ? "1 recording" : "no recordings"));
        if (WasClosed != null) WasClosed();
    }

    /// <summary>
    /// The file is written at once, in place of the one before; its path is reported on the next
    /// frame, as the SDK calls back.
    /// </summary>
    public void TakeThumbnail()
    {
        if (lastThumbnail != null)
        {
            File.Delete(lastThumbnail);
        }
        lastThumbnail = Path.Combine(Path.GetTempPath(), "everyplay-" + Environment.ProcessId + "-thumbnail" + (++thumbnails) + ".png");
        File.WriteAllBytes(lastThumbnail, new byte[0]);
        pendingThumbnail = lastThumbnail;
    }

    public void LoadThumbnailFromFilePath(string filePath, Action<Texture2D> onLoaded, Action<string> onError)
    {
        if (!File.Exists(filePath))
        {
            onError("no thumbnail at " + filePath);
            return;
        }
        Texture2D texture = new Texture2D(Screen.width / 4, Screen.height / 4);
        texture.name = Path.GetFileName(filePath);
        onLoaded(texture);
    }

    void Update()
    {
        if (pendingThumbnail != null)
        {
            string path = pendingThumbnail;
            pendingThumbnail = null;
            if (ThumbnailReadyAtFilePath != null) ThumbnailReadyAtFilePath(path);
        }
        if (recording && !paused)
        {
            lastLength += Time.deltaTime;
            if (maxRecordingMinutes > 0 && lastLength >= maxRecordingMinutes * 60)
            {
                StopRecording();
            }
        }
    }

    string Describe()
    {
        if (!lastLength.HasValue)
        {
            return "no recording";
        }
        string text = "the last recording (" + lastLength.Value.ToString("0.0") + " s)";
        foreach (KeyValuePair<string, object> pair in metadata)
        {
            text += " " + pair.Key + "=" + pair.Value;
        }
        return text;
    }
}
