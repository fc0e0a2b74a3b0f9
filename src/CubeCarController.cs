/*
 * Each frame copies throttle, brake and steer from the PlayerInput singleton into public fields.
 */
using UnityEngine;

public class CubeCarController : MonoBehaviour {
	public float throttle;
	public float breaks;
	public float steer;

	void Update ()
	{
		//自己的类做你想做的转换吧
		throttle = PlayerInput.Instance.Throttle;
		breaks = PlayerInput.Instance.Brakes;
		steer = PlayerInput.Instance.Steer;
	}
}
