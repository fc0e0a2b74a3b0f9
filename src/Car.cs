/*
 * Adapts Vehicle to components on the same object, which are fetched lazily and cached. Driving
 * permission and steering time go to the touch controller when one is present. Manual reverse
 * inverts the drivetrain's autoReverse, and stopping the engine also finishes the sound
 * controller.
 */
using UnityEngine;

public class Car : Vehicle
{

	public override bool CanDrive {

		set {
			// The touch controller is optional, as in SteeringSensitivity.
			if (CarController) {
				CarController.canDrive = value;
			}


			// The flag is stored even without a controller, so the getter still reflects it.
			canDrive = value;
		}

		get {

			return canDrive;
		}
	}

	private Drivetrain _drivetrain;
	public Drivetrain Drivetrain {

		get {
			// Unity's overloaded null check means a missing component is looked up again on every
			// access.
			if (_drivetrain == null) {

				_drivetrain = GetComponent<Drivetrain> ();
			}

			return _drivetrain;
		}

	}

	private SoundController _soundController;
	public SoundController SoundController {

		get {
			if (_soundController == null) {

				_soundController = GetComponent<SoundController> ();
			}
			return _soundController;
		}
	}

	private TouchScreenCarController _carController;
	public TouchScreenCarController CarController {

		get {
			if (_carController == null) {

				_carController = GetComponent<TouchScreenCarController> ();
			}
			return _carController;
		}
	}


	public override float SteeringSensitivity {
		get {
			if (CarController) {
				return CarController.steerTime;
			} else
				return base.SteeringSensitivity;
		}
		set {
			base.SteeringSensitivity = value;
			if (CarController) {
				CarController.steerTime = value;
			}

		}
	}

	public override bool ManualReverse {

		get {

			return !Drivetrain.autoReverse;
		}

		set {

			Drivetrain.autoReverse = !value;
		}
	}

	public override void StopEngine ()
	{
		base.StopEngine ();
		if (SoundController != null) {
			SoundController.Finish ();
		}
	}
}
