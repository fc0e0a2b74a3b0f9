namespace Measurement
{
    /// <summary>
    /// The game's achievements; each name is the local parameter key of its Game Center id.
    /// </summary>
    public enum AchievementName
    {
        Achievement01
    }
}
