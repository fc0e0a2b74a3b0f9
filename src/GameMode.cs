/// <summary>
/// Game modes with explicit numeric values, which aren't contiguous.
/// </summary>
public enum GameMode
{
    RoofDriftFreestyle = 121,
    RoofDriftTraining = 122,

    Tutorial = 123,
    Sandbox = 124,

    SimpleParking = 0,
    RoofStunt = 1,
    RoofSports = 2,
    RoofLicense = 6,
}
