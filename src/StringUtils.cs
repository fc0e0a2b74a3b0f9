using UnityEngine;

public static class StringUtils
{
	/// <summary>
	/// Seconds as minutes, seconds and hundredths, rounded to the hundredth: 83.456 gives "01:23.46".
	/// </summary>
	public static string TimeFormater(float seconds)
	{
		int hundredths = Mathf.RoundToInt(seconds * 100f);
		return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	/// <summary>
	/// A score counted up as a float shows as a whole number: 1234.6 gives "1235".
	/// </summary>
	public static string IntFormater(float value)
	{
		return Mathf.RoundToInt(value).ToString();
	}
}
