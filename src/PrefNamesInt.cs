/// <summary>
/// Integer preference keys: game setup, flags such as DisableAds and WasPromptDisplayed, and
/// counters such as RunsCount and the crash and retry counts.
/// </summary>
public enum PrefNamesInt
{
	Default,
	
	GameMode,
	GameDifficulty,
	PenalizeCollisions,
	
	GearBoxState,
	ManualGearBox,
	
	CameraSetting,
	
	CarType,
	CameraType,

    
	WasHelpOpened,
    DisableAds,
    RunsCount,

    DoneVIP,

    AutoLoadCarSettings,

    StarCount,

    CrashCountSincePopup,

    CrashCountSinceAd,

    RetryCountSinceModePopup,

    WasPromptDisplayed,

    WasCrossPromoDisplayed,

    SteeringHand,

    SteeringType
}
