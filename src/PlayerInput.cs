using UnityEngine;

/// <summary>
/// The driving input: what the on-screen controls read, and the gearshift setting.
/// </summary>
public class PlayerInput : MonoBehaviour
{
	public static PlayerInput Instance;

	public InputControll throttleControll;
	public InputControll brakesControll;
	public InputControll steerControll;

	/// <summary>
	/// Set by the gearshift switch: reverse is a gear of its own instead of coming with the brakes.
	/// </summary>
	public bool ManualReverse;

	public float Throttle { get { return Read(throttleControll); } }
	public float Brakes { get { return Read(brakesControll); } }
	public float Steer { get { return Read(steerControll); } }

	private void Awake()
	{
		Instance = this;
	}

	private static float Read(InputControll controll)
	{
		return controll != null ? controll.Value : 0f;
	}
}
