/*
 * Reads the level table once, on the first use of Instance, and keeps it for the rest of the run.
 * Each line of the levels text asset becomes a LevelData in its mode's list, in file order, so a
 * level's position in that list is the index that other code uses for it. Lookups go by mode, then
 * by level name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class LevelData
{
	public string levelName;
	public string sceneryName;
	public float[] timeThresholds;
}

/// <summary>
/// The levels of each mode, read from Resources/levels.txt: one line per level with its mode,
/// name, scenery and time thresholds.
/// </summary>
public class LevelDataManager
{
	private static LevelDataManager instance;

	public static LevelDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelDataManager();
			}
			return instance;
		}
	}

	private readonly Dictionary<GameMode, List<LevelData>> levels = new Dictionary<GameMode, List<LevelData>>();

	private LevelDataManager()
	{
		TextAsset file = (TextAsset)Resources.Load("levels");
		foreach (string line in file.text.Split('\n'))
		{
			// Spaces, tabs and a trailing '\r' all separate words. A line is skipped if it has
			// fewer than three words or if its first word starts with '#'.
			string[] words = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 3 || words[0].StartsWith("#"))
			{
				continue;
			}
			// Throws if the first word is not the name of a GameMode.
			GameMode mode = (GameMode)Enum.Parse(typeof(GameMode), words[0]);
			if (!levels.ContainsKey(mode))
			{
				levels[mode] = new List<LevelData>();
			}
			// Words after the third are time thresholds, read with the invariant culture: 'M a b
			// 30 45.5' gives {30, 45.5}, and a line of exactly three words gives an empty array.
			levels[mode].Add(new LevelData {
				levelName = words[1],
				sceneryName = words[2],
				timeThresholds = words.Skip(3).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray()
			});
		}
	}

	public IEnumerable<GameMode> Modes
	{
		get { return levels.Keys; }
	}

	public string[] GetLevelList(GameMode gameMode)
	{
		// Throws KeyNotFoundException for a mode that no line named.
		return levels[gameMode].Select(level => level.levelName).ToArray();
	}

	public LevelData GetLevelData(GameMode gameMode, string levelName)
	{
		// Null when no level of that mode has this name.
		return levels[gameMode].Find(level => level.levelName == levelName);
	}
}
