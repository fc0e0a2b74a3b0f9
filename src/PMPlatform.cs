/// <summary>
/// Platform identifiers; IOS_platform is value 0 and so the default.
/// </summary>
public enum PMPlatform
{
    IOS_platform,
    editor_platform,
    wp8_platform,
    android_platform,
    amazon_platform
}
