/*
 * Scores a drift level run. Unless time is infinite, CalculatePoints sets finalScore on success
 * from the points manager's total, rounded, and sets stars from elapsed time against best time and
 * collisions. On failure it sets both to zero; with infinite time, earlier values are kept.
 */
using UnityEngine;
using System;

[ Serializable ]
public class DriftLevelScore : IScore 
{
	public int finalScore { get; set; }
	public bool isHighscore { get; set; }
	public bool isFirst { get; set; }

	public bool AllStars 
	{ 
		get
		{
			return this.StarCount == 3; 
		}
	}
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

	public float CalculateStarsLimit()
	{
		// Returns a constant 1 here, unlike the score-based progress fraction in LevelScore.
		return 1;
	}

	public int CalculateStarsCount()
	{
		int collisionCount = StatisticsManager.Instance.VehicleStatsMeter.CollisionCount;
		float time = GameManager.Instance.ElapsedTime;
		float bestTime = GameManager.Instance.BestTime;
		// Example: a best time of 40s gives a limit of 50s, so a 45s run without collisions earns
		// 2 stars.
		float timeLimit = bestTime * 1.25f;

		// RoofDriftFreestyle always earns zero stars, whatever the time or collisions.
		if( Settings.GameSettings.Instance.levelSettings.GameMode == GameMode.RoofDriftFreestyle )
		{
			return 0;
		}

		if( time <= bestTime )
		{
			if( collisionCount > 0 )
			{
				return 2;
			}

			return 3;
		}
		else if( time <= timeLimit )
		{
			if( collisionCount > 0 )
			{
				return 1;
			}

			return 2;
		}

		return 1;
	}

	public int CalculateTimeScore()
	{
		float pointValue = PointsManager.Instance.GetTotalPoints();

		return Mathf.RoundToInt( pointValue );		
	}
}
