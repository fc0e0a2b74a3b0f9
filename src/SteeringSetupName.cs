/// <summary>
/// Named steering setups per vehicle kind; Car is the default.
/// </summary>
public enum SteeringSetupName
{
    Car,
    Boat,
    Jet,
    Boat2,
    Heli,
    Car_Handbrake
}
