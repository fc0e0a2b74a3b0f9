using UnityEngine;

/// <summary>
/// Counts the starts of the game in PlayerPrefs (RunsCount); the first start is 1.
/// </summary>
public static class ApplicationStartsCounter
{
	public static int StartsCount { get; private set; }

	public static void CountStart()
	{
		StartsCount = PlayerPrefs.GetInt(PrefNamesInt.RunsCount.ToString()) + 1;
		PlayerPrefs.SetInt(PrefNamesInt.RunsCount.ToString(), StartsCount);
	}
}
