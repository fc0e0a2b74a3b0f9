using System;
using UnityEngine;

/// <summary>
/// Knows the steering setups (one per kind of vehicle) and which one is current. The current setup
/// is saved by its SteeringSetupName position and chosen again at Start.
/// </summary>
public class SteeringOptionsManager : MonoBehaviour
{
	public static SteeringOptionsManager Instance;

	public SteeringSetup[] setups;
	/// <summary>
	/// The setup chosen when none has been saved.
	/// </summary>
	public SteeringSetupName defaultSetup;

	/// <summary>
	/// The hand and layout type the driving controls use now.
	/// </summary>
	public SteeringHand steeringHand;
	public int steeringType;

	public SteeringSetup CurrentSteeringSetup { get; private set; }

	public event Action SteeringSetupSet;

	private readonly string setupPrefKey = "SteeringSetup";

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		SetSteeringSetup((SteeringSetupName)PlayerPrefs.GetInt(setupPrefKey, (int)defaultSetup));
	}

	public void SetSteeringSetup(SteeringSetupName setupName)
	{
		CurrentSteeringSetup = Array.Find(setups, s => s.name == setupName);
		if (CurrentSteeringSetup == null) {
			return;
		}
		PlayerPrefs.SetInt(setupPrefKey, (int)setupName);
		if (SteeringSetupSet != null) {
			SteeringSetupSet();
		}
	}

	public void SetSteeringHand(SteeringHand hand)
	{
		steeringHand = hand;
	}

	public void SetSteeringType(int type)
	{
		steeringType = type;
	}
}

/// <summary>
/// A steering setup and the hand and layout type it starts with. Its name is the suffix of the
/// PlayerPrefs keys, so each setup keeps its own choice.
/// </summary>
[Serializable]
public class SteeringSetup
{
	public SteeringSetupName name;
	public SteeringHand defaultHand;
	public int defaultType;

	public override string ToString()
	{
		return name.ToString();
	}
}
