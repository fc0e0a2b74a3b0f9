/*
 * Stores each level's results per vehicle and reads them back. Load rebuilds one vehicle
 * dictionary per level of the mode from the PlayerPrefs string, and LoadModeScores narrows these
 * to one vehicle through ScoreRules. SaveModeScores reloads the stored data, merges the given
 * scores through ScoreRules and writes the whole string back. Unlocking makes that same round trip
 * for each vehicle that ScoreRules ties to the level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Level scores and states, kept in PlayerPrefs under one key per mode and difficulty: levels
/// split by '|', each a ';' list of "vehicle,state,score,stars,time" (ScoreRules' per-level
/// vehicle dictionaries).
/// </summary>
public class LevelScoreDataManager
{
	private static LevelScoreDataManager instance;

	public static LevelScoreDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelScoreDataManager();
			}
			return instance;
		}
	}

	private static string Key(GameMode gameMode, GameDifficulty gameDifficulty)
	{
		// One key per mode and difficulty pair, shared by all vehicles.
		return "Scores" + gameMode + gameDifficulty;
	}

	private List<SerializableDictionary<VehicleType, LevelScoreData>> Load(GameMode gameMode, GameDifficulty gameDifficulty)
	{
		var scores = new List<SerializableDictionary<VehicleType, LevelScoreData>>();
		// A missing key reads as an empty string, which splits into one empty level, so a fresh
		// install loads every level with no entries.
		string[] saved = PlayerPrefs.GetString(Key(gameMode, gameDifficulty)).Split('|');
		// The level count comes from LevelDataManager, not from the saved string: saved levels
		// past that count are dropped, and levels missing from the string load empty.
		for (int i = 0; i < LevelDataManager.Instance.GetLevelList(gameMode).Length; i++)
		{
			var level = new SerializableDictionary<VehicleType, LevelScoreData>();
			foreach (string entry in i < saved.Length ? saved[i].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
			{
				string[] fields = entry.Split(',');
				// The fields are vehicle, state, score, stars and time, with the enums stored as
				// ints, e.g. '0,1,1500,3,62.5'. A later entry for the same vehicle overwrites an
				// earlier one.
				level[(VehicleType)int.Parse(fields[0])] = new LevelScoreData {
					levelState = (LevelState)int.Parse(fields[1]),
					scoreFinal = int.Parse(fields[2]),
					starCount = int.Parse(fields[3]),
					time = float.Parse(fields[4], CultureInfo.InvariantCulture)
				};
			}
			scores.Add(level);
		}
		return scores;
	}

	public List<LevelScoreData> LoadModeScores(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType)
	{
		List<LevelScoreData> scores = ScoreRules.ExtractScores(vehicleType, Load(gameMode, gameDifficulty));
		for (int i = 0; i < scores.Count; i++)
		{
			scores[i].levelIndex = i;
		}
		// The first level is always open.
		if (scores.Count > 0 && scores[0].levelState == LevelState.Locked)
		{
			scores[0].levelState = LevelState.Unlocked;
		}
		return scores;
	}

	public void SaveModeScores(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, List<LevelScoreData> modeScores)
	{
		var scores = Load(gameMode, gameDifficulty);
		ScoreRules.ApplyScores(vehicleType, modeScores, ref scores);
		// Written in the same format that Load reads, with the time in the invariant culture so
		// that it parses again on any locale.
		PlayerPrefs.SetString(Key(gameMode, gameDifficulty), string.Join("|", scores.Select(level => string.Join(";",
			level.Select(e => (int)e.Key + "," + (int)e.Value.levelState + "," + e.Value.scoreFinal + "," + e.Value.starCount + ","
				+ e.Value.time.ToString(CultureInfo.InvariantCulture))))));
	}

	public void UnlockLevel(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, int zeroBasedIndex)
	{
		foreach (VehicleType vehicle in ScoreRules.GetVehiclesForLevelUnlock(vehicleType))
		{
			List<LevelScoreData> scores = LoadModeScores(gameMode, gameDifficulty, vehicle);
			// Only a locked level is changed and saved, so levels that are already open keep their
			// state. An index past the level count throws.
			if (scores[zeroBasedIndex].levelState == LevelState.Locked)
			{
				scores[zeroBasedIndex].levelState = LevelState.Unlocked;
				SaveModeScores(gameMode, gameDifficulty, vehicle, scores);
			}
		}
	}

	/// <summary>
	/// Every level of every mode and difficulty.
	/// </summary>
	public void UnlockAllLevels()
	{
		foreach (GameMode gameMode in LevelDataManager.Instance.Modes)
		{
			foreach (GameDifficulty gameDifficulty in Enum.GetValues(typeof(GameDifficulty)))
			{
				for (int i = 0; i < LevelDataManager.Instance.GetLevelList(gameMode).Length; i++)
				{
					// Goes through DefaultVehicle, so the vehicles affected are those ScoreRules
					// gives for it. Each call reloads the key and may save it again.
					UnlockLevel(gameMode, gameDifficulty, VehicleType.DefaultVehicle, i);
				}
			}
		}
	}
}
