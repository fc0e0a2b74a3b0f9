/*
 * Holds the time-score bounds that LevelScore reads and a serializable per-level record of state,
 * index, score, stars and time.
 */
using System;

public static class LevelScoreValues
{
	public static readonly int TimeScoreMin = 0;
	public static readonly int TimeScoreMax = 5000;
}

[ Serializable ]
public class LevelScoreData
{
	public LevelState levelState; 
	
	public int levelIndex;
	
	public int scoreFinal;
	
	public int starCount;
	
	public float time;
}
