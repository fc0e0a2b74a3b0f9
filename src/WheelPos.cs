using UnityEngine;

/// <summary>
/// Wheel enumeration.
/// </summary>
public enum WheelPos
{
	/// <summary>
	/// Values are used as array indices, going front to rear and left to right.
	/// </summary>
	FRONT_LEFT			= 0, 
	FRONT_RIGHT			= 1,
	REAR_LEFT			= 2,
	REAR_RIGHT			= 3
}
