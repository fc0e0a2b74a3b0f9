using UnityEngine;

public class Boat : Vehicle
{
	public BoatController BoatController
	{
		get
		{
			// Looks the component up once and caches it; while none is attached, each access
			// searches again.
			if (boatController == null)
			{
				boatController = GetComponent<BoatController>();
			}

			return boatController;
		}
	}

	public override float SteeringSensitivity {
		get
		{
			// Is there a boat controller?
			if(BoatController)
			{
				// Yes, use its steering sensitivity to override the vehicles'.
				return BoatController.steerSensivity;
			}
			// Otherwise use the base class' steering sensitivity.
			return base.SteeringSensitivity;
		}
		// Writes both places so the getter returns the same value whether or not a controller
		// exists.
		set
		{
			// Set the base classes' steering sensitivity.
			base.SteeringSensitivity = value;
			// Do we have a boat controller?
			if (BoatController)
			{
				// Yes, override the boat controller's steering sensitivity to our own.
				boatController.steerSensivity = value;
			}
		}
	}

	public override bool ManualReverse
	{
		get
		{
			// Manual reverse is the inverse of the controller's auto-reverse flag, as in Car.
			return !BoatController.autoReverse;
		}
		set
		{
			BoatController.autoReverse = !value;
		}
	}

	private BoatController boatController;
}
