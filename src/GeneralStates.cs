/// <summary>
/// A yes/no kept as an int in PlayerPrefs, where a missing key reads as False.
/// </summary>
public enum GeneralStates
{
	False,
	True
}
