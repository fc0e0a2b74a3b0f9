/*
 * Holds the steering hand and steering type for the current steering setup. It stores them in
 * PlayerPrefs under keys suffixed with that setup and announces them through events. Init runs
 * each time SteeringOptionsManager raises SteeringSetupSet: it loads saved values or the setup's
 * defaults and applies them through the setters, which raise the Changed events. Only after that
 * does it raise the Set events that switch buttons use for their initial state. The setters do
 * nothing while there is no current setup.
 */
using System;
using UnityEngine;

public class SteeringButtonsControll : MonoBehaviour
{
    [HideInInspector]
    public SteeringHand steeringHand;
    [HideInInspector]
    public bool wasHandSet;
    [HideInInspector]
    public int steeringType;
    [HideInInspector]
    public bool wasTypeSet;
    private static SteeringButtonsControll instance;

	public static SteeringButtonsControll Instance
	{
		// Searches the scene with FindObjectOfType only while nothing is cached, so the search
		// repeats until an instance exists.
		get {
				if (instance == null) {
					instance = FindObjectOfType(typeof(SteeringButtonsControll)) as SteeringButtonsControll;
				}
			return instance;
		}
	}

    public event Action<SteeringHand> SteeringHandSet;
    public event Action<int> SteeringTypeSet;
    public event Action<SteeringHand> SteeringHandChanged;
    public event Action<int> SteeringTypeChanged;

	public string SteeringHandPrefKey
    {
        get
        {
            if (SteeringOptionsManager.Instance != null && SteeringOptionsManager.Instance.CurrentSteeringSetup != null) {
                // The key is the SteeringHand pref name followed by the setup's string form, so
                // each setup keeps its own saved hand.
                return PrefNamesInt.SteeringHand.ToString() + SteeringOptionsManager.Instance.CurrentSteeringSetup;
            } 
            // An empty key comes back only when there is no current setup, which is also when the
            // setters skip writing.
            return string.Empty;
        }
    }

	public string SteeringTypePrefKey
    {
        get
        {
            if (SteeringOptionsManager.Instance != null && SteeringOptionsManager.Instance.CurrentSteeringSetup != null) {
                return PrefNamesInt.SteeringType.ToString() + SteeringOptionsManager.Instance.CurrentSteeringSetup;
            } 
            return string.Empty;
        }
    }

    private int steeringLayout;

    private void Awake()
    {
        // Awake needs SteeringOptionsManager.Instance to exist already.
        SteeringOptionsManager.Instance.SteeringSetupSet += Init;
    }

    private void Init()
    {
        // The setup's default is used when nothing is saved under this setup's key.
        steeringHand = (SteeringHand)PlayerPrefs.GetInt(SteeringHandPrefKey, (int)SteeringOptionsManager.Instance.CurrentSteeringSetup.defaultHand);
        steeringType = PlayerPrefs.GetInt(SteeringTypePrefKey, SteeringOptionsManager.Instance.CurrentSteeringSetup.defaultType);
        // Applying the values through the setters saves them again, pushes them to
        // SteeringOptionsManager and raises the Changed events.
        SetSteeringHand(steeringHand);
        SetSteeringType(steeringType);
        // The Set events come after the Changed events, so a listener that subscribes to Changed
        // inside its Set handler misses the Changed events from this Init.
        OnSteeringHandSet(steeringHand);
        OnSteeringTypeSet(steeringType);
    }

    public void SetSteeringHand(SteeringHand val)
    {
        if (SteeringOptionsManager.Instance != null && SteeringOptionsManager.Instance.CurrentSteeringSetup != null) {
            steeringHand = val;
            PlayerPrefs.SetInt(SteeringHandPrefKey, (int)steeringHand);
            // The new hand is saved and pushed to the options manager before listeners hear of it.
            SteeringOptionsManager.Instance.SetSteeringHand(steeringHand);
            OnSteeringHandChanged(steeringHand);
        }
    }

    public void SetSteeringType(int val)
    {
        if (SteeringOptionsManager.Instance != null && SteeringOptionsManager.Instance.CurrentSteeringSetup != null) {
            steeringType = val;
            PlayerPrefs.SetInt(SteeringTypePrefKey, steeringType);
            SteeringOptionsManager.Instance.SetSteeringType(steeringType);
            OnSteeringTypeChanged(steeringType);
        }
    }

    private void OnSteeringHandSet(SteeringHand val)
    {
        // The event is raised only when it has subscribers.
        if (SteeringHandSet != null) {
            SteeringHandSet(val);
        }
    }

    private void OnSteeringTypeSet(int val)
    {
        if (SteeringTypeSet != null) {
            SteeringTypeSet(val);
        }
    }

    private void OnSteeringHandChanged(SteeringHand val)
    {
        if (SteeringHandChanged != null) {
            SteeringHandChanged(val);
        }
    }

    private void OnSteeringTypeChanged(int val)
    {
        if (SteeringTypeChanged != null) {
            SteeringTypeChanged(val);
        }
    }
}
