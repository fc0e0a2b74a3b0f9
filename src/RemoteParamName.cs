/// <summary>
/// Names of remote interval parameters, written in upper case with underscores.
/// </summary>
public enum RemoteParamName
{
    MODE_POPUP_INTERVAL,
    GAME_PROTECTION_POPUP_INTERVAL,

    END_GAME_AD_INTERVAL
}
