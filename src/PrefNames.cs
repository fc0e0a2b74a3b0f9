/// <summary>
/// Preference key names, kept separate from the integer keys in PrefNamesInt; Default is value 0.
/// </summary>
public enum PrefNames
{
	Default,
	
	CameraPosition,
	GridSize,
	
	SteeringSensitivity,
	
	LevelName,
	
	Sound,
	Music,
	
	CameraYaw,
	CameraPitch,
	CameraHeight,
	CameraDistance,

    LastCarSettingsName,

    AllLevelUnlockedThisVersion
}
