using System;
using UnityEngine;
using IAP;

/// <summary>
/// Held by the first scene ("loading"): starts the phone's services, the store and the replay
/// video, counts the start, then loads the menu.
/// </summary>
public class ApplicationInitialization : MonoBehaviour
{
	public static event Action InitializedEvent;

	public static bool IsInitialized { get; private set; }

	private static bool videoReplayInitialized;

	void Start()
	{
		Debug.Log("ApplicationInitialization: starting the plugin manager");
		PluginManager.Initialize();
		Debug.Log("ApplicationInitialization: initialising in-apps");
		StoreManager.Instance.InitInApps();
		if (!videoReplayInitialized) {
			videoReplayInitialized = true;
			VideoReplayManager.Instance.Init();
		}
		ApplicationStartsCounter.CountStart();
		Debug.Log("ApplicationInitialization: start number " + ApplicationStartsCounter.StartsCount);

		IsInitialized = true;
		if (InitializedEvent != null) {
			InitializedEvent();
		}

		UnitySceneManager.LoadUnityScene(UnitySceneManager.MenuSceneName);
	}
}
