using System.Collections;
using UnityEngine;

public static class Util
{
	public static int BoolToInt(bool val)
	{
		return val ? 1 : 0;
	}

	/// <summary>
	/// A retina-size screen: 960 wide or more on its longer side.
	/// </summary>
	public static bool IsScreenHD()
	{
		return Mathf.Max(Screen.width, Screen.height) >= 960;
	}

	/// <summary>
	/// Waits in real time, so it also ends while the game is paused (timeScale 0).
	/// </summary>
	public static IEnumerator WaitForSecondsRealTime(float seconds)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < seconds) {
			yield return null;
		}
	}
}
