/// <summary>
/// None is -1, so this enum's default value 0 is Warning, not None.
/// </summary>
public enum MessageIcon { None = -1, Warning = 0, Star = 1 };
