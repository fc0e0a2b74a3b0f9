using System.Collections.Generic;
using Settings;

/// <summary>
/// The world-best time and drift score of each level, as the game's server answered them
/// (ScoreDatabase). A lower time and a higher score are better. The list stays null until the
/// server has answered.
/// </summary>
public static class BestScoresHelper
{
	public class BestScore
	{
		public string level;
		public float time;
		public int score;
	}

	public static List<BestScore> bestScoresList;

	/// <summary>
	/// Key of the current level on the server: mode, difficulty, vehicle and level name.
	/// </summary>
	public static string CurrentLevelKey
	{
		get
		{
			var settings = GameSettings.Instance.levelSettings;
			return settings.GameMode + "_" + settings.GameDifficulty + "_" + settings.VehicleType + "_" + settings.LevelName;
		}
	}

	/// <summary>
	/// Takes the player's time and score of the current level into the list where they beat the
	/// world bests, and sends them to the server then. A time of 0 or less is no time.
	/// </summary>
	public static void Check (float time, int score)
	{
		BestScore best = GetCurrentBest ();
		if (best == null)
		{
			best = new BestScore ();
			best.level = CurrentLevelKey;
			bestScoresList.Add (best);
		}

		bool isBetter = false;
		if (time > 0 && (best.time <= 0 || time < best.time))
		{
			best.time = time;
			isBetter = true;
		}
		if (score > best.score)
		{
			best.score = score;
			isBetter = true;
		}

		if (isBetter)
		{
			ScoreDatabase.Instance.SendScore (best.level, time, score);
		}
	}

	/// <summary>
	/// The world-best time of the current level, the given own time counting as one; 0 when there
	/// is none.
	/// </summary>
	public static float GetBestTime (float time)
	{
		BestScore best = GetCurrentBest ();
		float worldBest = best != null ? best.time : 0;
		return time > 0 && (worldBest <= 0 || time < worldBest) ? time : worldBest;
	}

	/// <summary>
	/// The world-best drift score of the current level, the given own score counting as one.
	/// </summary>
	public static int GetBestDriftScore (int score)
	{
		BestScore best = GetCurrentBest ();
		int worldBest = best != null ? best.score : 0;
		return score > worldBest ? score : worldBest;
	}

	private static BestScore GetCurrentBest ()
	{
		string level = CurrentLevelKey;
		return bestScoresList.Find (b => b.level == level);
	}
}
