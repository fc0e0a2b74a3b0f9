/// <summary>
/// A separate preference-key enum with the single member GameSettings.
/// </summary>
public enum PrefNamesEditor
{
	GameSettings
}
