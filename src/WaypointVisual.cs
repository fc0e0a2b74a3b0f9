/*
 * Abstract contract for a waypoint's visual: size, position, visibility and enabled state.
 */
using UnityEngine;

public abstract class WaypointVisual : MonoBehaviour{


	public abstract Vector3 Size {get;set;}
	public abstract Vector3 Position {get;set;}
	
	public abstract float Visibility {get;set;}
	public abstract bool Enabled {get;set;}
	
}
