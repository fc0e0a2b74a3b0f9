/// <summary>
/// Vehicle types.
/// </summary>
public enum VehicleType
{
	/// <summary>
	/// Explicit values keep saved CarType numbers valid.
	/// </summary>
	DefaultVehicle 		= 0,
	RoofTrucker2		= 1,
	RoofTrucker			= 2,
	Nissan370z 			= 3,
	PorcheCayman 		= 4,
	ChevroletCorvette 	= 5
}//enum
