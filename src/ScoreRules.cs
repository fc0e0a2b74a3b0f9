/*
 * Converts between per-level score dictionaries keyed by vehicle and a flat list holding one score
 * per level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScoreRules
{
    /// <summary>
    /// Returns one entry per level, in order: a new LevelScoreData when the dictionary is empty,
    /// otherwise the dictionary's first value, whatever its key.
    /// </summary>
    public static List<LevelScoreData> ExtractScores(VehicleType vehicleType, List<SerializableDictionary<VehicleType, LevelScoreData>> loadedScores)
    {
        var extractedScores = new List<LevelScoreData>();
        for (int levelIndex = 0; levelIndex < loadedScores.Count; levelIndex++)
        {
            if (loadedScores[levelIndex].Count == 0)
            {
                extractedScores.Add(new LevelScoreData());
            }
            else
            {
                extractedScores.Add(loadedScores[levelIndex].Values.First());
            }
        }

        return extractedScores;
    }

    /// <summary>
    /// Each savedScores[i] replaces the value under the dictionary's existing first key, or is
    /// stored under vehicleType when the dictionary is empty. scores needs at least
    /// savedScores.Count entries, or indexing throws.
    /// </summary>
    public static void ApplyScores(VehicleType vehicleType, List<LevelScoreData> savedScores, ref List<SerializableDictionary<VehicleType, LevelScoreData>> scores)
    {
        for (int i = 0; i < savedScores.Count; i++)
        {
            if (scores[i].Count > 0)
            {
                scores[i][scores[i].Keys.First()] = savedScores[i];
            }
            else
            {
                scores[i][vehicleType] = savedScores[i];
            }
        }
    }

    public static VehicleType[] GetVehiclesForLevelUnlock(VehicleType vehicleType)
    {
        // Returns every VehicleType value, whichever vehicle is passed.
        return (VehicleType[])System.Enum.GetValues(typeof(VehicleType));
    }
}
