using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Talks to the game's server about world-best scores: GetAllData fills
/// BestScoresHelper.bestScoresList with the best of every level, SendScore sends one result.
/// Created on first access and kept across scene loads.
/// </summary>
public class ScoreDatabase : MonoBehaviour
{
	private readonly string allScoresUrl = "http://www.gamestudio.example/studio/scores/getAll.php";
	private readonly string sendScoreUrl = "http://www.gamestudio.example/studio/scores/sendScore.php";

	private bool isLoading;

	private static ScoreDatabase instance;

	public static ScoreDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject ("ScoreDatabase");
				DontDestroyOnLoad (obj);
				instance = obj.AddComponent<ScoreDatabase> ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Asks the server for all bests; one request at a time. On an error the list stays as it was.
	/// </summary>
	public void GetAllData ()
	{
		if (!this.isLoading)
		{
			this.StartCoroutine (this.LoadAllData ());
		}
	}

	public void SendScore (string level, float time, int score)
	{
		this.StartCoroutine (this.SendScoreCor (level, time, score));
	}

	/// <summary>
	/// The reply has a line "level;time;score" for each level.
	/// </summary>
	private IEnumerator LoadAllData ()
	{
		this.isLoading = true;
		var www = new WWW (this.allScoresUrl);
		yield return www;
		this.isLoading = false;

		if (!string.IsNullOrEmpty (www.error))
		{
			Debug.Log ("-----> BEST SCORES FAILED: " + www.error + " <-----");
			yield break;
		}

		var list = new List<BestScoresHelper.BestScore> ();
		foreach (string line in www.text.Split ('\n'))
		{
			string[] fields = line.Trim ().Split (';');
			if (fields.Length == 3)
			{
				var best = new BestScoresHelper.BestScore ();
				best.level = fields[0];
				best.time = float.Parse (fields[1], CultureInfo.InvariantCulture);
				best.score = int.Parse (fields[2], CultureInfo.InvariantCulture);
				list.Add (best);
			}
		}
		BestScoresHelper.bestScoresList = list;
		Debug.Log ("-----> BEST SCORES LOADED: " + list.Count + " <-----");
	}

	private IEnumerator SendScoreCor (string level, float time, int score)
	{
		var form = new WWWForm ();
		form.AddField ("level", level);
		form.AddField ("time", time.ToString (CultureInfo.InvariantCulture));
		form.AddField ("score", score.ToString (CultureInfo.InvariantCulture));

		var www = new WWW (this.sendScoreUrl, form);
		yield return www;

		Debug.Log ("-----> BEST SCORE SENT: " + level + " " + www.text + " <-----");
	}
}
