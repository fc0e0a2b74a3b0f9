/*
 * Picks a vehicle and a scenery for a level from a level name such as "level3", falling back to
 * the caller's default when the name holds no number.
 */
using UnityEngine;

public static class LevelRules
{
    public static VehicleType GetVehicle(string levelName, GameMode gameMode, GameDifficulty gameDifficulty, VehicleType defaultValue)
    {
        var level = -1;
        if (!int.TryParse(levelName.Replace("level", string.Empty), out level))
        {
            Debug.Log("SCENERY: CANNOT PARSE LEVEL");
            return defaultValue;
        }

        return defaultValue;
    }

    public static string GetScenery(string levelName, GameMode gameMode, GameDifficulty gameDifficulty, string defaultValue)
    {
        var level = -1;
        // Replace is case-sensitive and removes every "level", so "level12" parses and gives
        // "roof-drift", while "Level12" gives the default.
        if (!int.TryParse(levelName.Replace("level", string.Empty), out level))
        {
            Debug.Log("SCENERY: CANNOT PARSE LEVEL");
            return defaultValue;
        }

        return "roof-drift";
    }
}
