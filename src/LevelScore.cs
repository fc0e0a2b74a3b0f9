/*
 * Scores a timed level against LevelScoreValues.TimeScoreMax. CalculatePoints only acts when time
 * is not infinite. On success it sets the time score and stars; on failure it zeroes both. Stars
 * and progress both compare CalculateTimeScore against the same two thresholds: the maximum and
 * half of it.
 */
using System;
using UnityEngine;

[ Serializable ]
public class LevelScore : IScore 
{
	public int finalScore { get; set; }
	public bool isHighscore { get; set; }

    public bool isGold;

	public static float pointMultiplier = 100; 

	public bool AllStars 
	{ 
		get
		{
			return this.StarCount == 3; 
		}
	}

	public bool isFirst { get; set; }
	
	// Star count
	public int StarCount { get; private set; }
	public void CalculatePoints() 
	{
		if( !GameManager.Instance.IsInfiniteTime )
		{
			if( GameManager.Instance.GameResult == GameResult.Success )
			{
				this.finalScore = this.CalculateTimeScore();
				this.StarCount = this.CalculateStarsCount();
			}
			else
			{
				this.finalScore = 0;
				this.StarCount = 0;
			}
		}
	}

	/// <summary>
	/// Progress toward the next star as a fraction; e.g. with max 5000, a score of 3750 gives
	/// (3750-2500)/2500 = 0.5, and a score of 1250 gives 1250/2500 = 0.5. Above max it measures the
	/// excess over max.
	/// </summary>
	public float CalculateStarsLimit()
	{
		int scoreResult = this.CalculateTimeScore();
		
		float bestScore = LevelScoreValues.TimeScoreMax;
		float scoreForOneStar = LevelScoreValues.TimeScoreMax * 0.5f;
		
		// A run faster than the best time scores above the maximum, e.g. 25s against 30s gives
		// 6000, hence (6000-5000)/5000 = 0.2.
		if( scoreResult >= bestScore )
		{
			return ( scoreResult - bestScore ) / bestScore;
		}
		else if( scoreResult >= scoreForOneStar )
		{
			return ( scoreResult - scoreForOneStar ) / ( bestScore - scoreForOneStar );
		}
		
		return scoreResult / scoreForOneStar;
	
	}

	public int CalculateStarsCount()
	{
		int scoreResult = this.CalculateTimeScore();
	
		float bestScore = LevelScoreValues.TimeScoreMax;
		float scoreForOneStar = LevelScoreValues.TimeScoreMax * 0.5f;
	
		// Example: 3750 is below 5000 but at least 2500, so it earns 2 stars; a run that scores
		// nothing still earns 1.
		if( scoreResult >= bestScore )
		{
			return 3;
		}
		else if( scoreResult >= scoreForOneStar )
		{
			return 2;
		}

		return 1;
	}

	public int CalculateTimeScore()
	{
		float bestTime = GameManager.Instance.BestTime;
		float time = GameManager.Instance.ElapsedTime;
		float pointValue = LevelScoreValues.TimeScoreMax;

		// The score scales inversely with elapsed time: best 30s and elapsed 40s give 5000*0.75 =
		// 3750; matching the best time gives exactly 5000.
		pointValue *= bestTime / time;
		
		return Mathf.RoundToInt( pointValue );
	}
}
