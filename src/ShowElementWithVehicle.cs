/*
 * Keeps this object active only while the level's vehicle type equals gameModeActive, following
 * type-change events from Start until it is destroyed.
 */
using UnityEngine;
using Settings;

public class ShowElementWithVehicle : MonoBehaviour
{
	public VehicleType gameModeActive;
	
	// Use this for initialization
	void Start ()
	{
		GameSettings.Instance.levelSettings.VehicleTypeChanged +=HandleGameSettingsInstancelevelSettingsVehicleTypeChanged;
		// Applies the current type at once rather than waiting for a change event.
		SetObjectActive(GameSettings.Instance.levelSettings.VehicleType);
	}
	
	void OnDestroy ()
	{
		GameSettings.Instance.levelSettings.VehicleTypeChanged -= HandleGameSettingsInstancelevelSettingsVehicleTypeChanged;	
	}

	void HandleGameSettingsInstancelevelSettingsVehicleTypeChanged (VehicleType vehicleType)
	{
		SetObjectActive(vehicleType);
	}

	void SetObjectActive (VehicleType vehicleType)
	{
		// Toggles only when the state differs, so an event repeating the current type does
		// nothing.
		if(vehicleType == gameModeActive && gameObject.active == false)
			gameObject.SetActiveRecursively(true);
		else if(vehicleType != gameModeActive && gameObject.active == true)
			gameObject.SetActiveRecursively(false);
	}
}
