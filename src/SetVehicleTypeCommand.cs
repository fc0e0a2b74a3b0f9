/*
 * On press, after base handling, writes the configured vehicle type into GameSettings' level
 * settings.
 */
using UnityEngine;
using Settings;

public class SetVehicleTypeCommand : ButtonCommand
{
    public VehicleType vehicleType;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        GameSettings.Instance.levelSettings.VehicleType = this.vehicleType;
    }
}
