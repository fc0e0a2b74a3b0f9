/// <summary>
/// Keys for SetVideoManagerMetadata in IPlatformPluginManager; each value is passed as a string.
/// </summary>
public enum VideoManagerMetadata
{
    level,
    level_name,
    score
}
