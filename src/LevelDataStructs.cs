/*
 * Level enums: progress state with Locked as the default, element categories for level pieces, and
 * special element types whose only member is the vehicle start placement.
 */
using UnityEngine;

public enum LevelState { Locked, Unlocked, Gold }
public enum LevelElementCategory { None, Construction, Military, Desert, Universal, Buildings, ShoppingMall, City, Docks
, AirPort, ExtremeCrates, ExtremeStreet, Arab, RoadSigns, Venice, Drift, Roof, DrivingTest, AircraftCarrier, CityEnvironment, IslandCargo
, IslandNavy, IslandMarina, UniversalBoats, CityRoundabout, Emergency }

public enum SpecialLevelElementType
{    
    VehiclePlacementStart
}
