namespace Network
{
    /// <summary>
    /// Reports achievements to Game Center and opens its achievements screen.
    /// </summary>
    public static class AchievementManager
    {
        public static void ReportAchievement(string achievementId, float percent)
        {
            PluginManager.ReportAchievement(achievementId, percent);
        }

        public static void ShowAchievements()
        {
            PluginManager.ShowAchievements();
        }
    }
}
