namespace Measurement
{
    /// <summary>
    /// An achievement of the game: its name, the goal it is reached at and its description.
    /// </summary>
    public class Achievement
    {
        public AchievementName name;
        public int goal;
        public string description;

        public Achievement(AchievementName name, int goal, string description)
        {
            this.name = name;
            this.goal = goal;
            this.description = description;
        }

        /// <summary>
        /// The Game Center id, from the game's local parameters.
        /// </summary>
        public string GetAchievementID()
        {
            return PluginManager.GetLocalParameter(name.ToString());
        }
    }
}
