using UnityEngine;
using Settings;

/// <summary>
/// The Game Center leaderboards of the levels: each level, with its mode, difficulty and vehicle,
/// has one for time and one for score, their ids made from the id formats in the local
/// parameters. A level won with a time limit reports its time (hundredths of a second) and score.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public static LeaderboardManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished += HandleGameFinished;
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    public void ShowLeaderboard()
    {
        PluginManager.ShowLeaderboards(LeaderboardTimeScope.all);
    }

    public void ShowLeaderboard(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, string levelName)
    {
        PluginManager.ShowLeaderboard(GetLeaderboardID(gameMode, gameDifficulty, vehicleType, levelName, true), LeaderboardTimeScope.all);
    }

    /// <summary>
    /// The score leaderboard of the current level settings, or its time leaderboard.
    /// </summary>
    public string GetCurrentLeaderboardID(bool score)
    {
        LevelSettings settings = GameSettings.Instance.levelSettings;
        return GetLeaderboardID(settings.GameMode, settings.GameDifficulty, settings.VehicleType, settings.LevelName, score);
    }

    string GetLeaderboardID(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, string levelName, bool score)
    {
        string format = PluginManager.GetLocalParameter(score ? "LEADERBOARD_SCORE" : "LEADERBOARD_TIME");
        return string.Format(format, gameMode, gameDifficulty, vehicleType, levelName);
    }

    void HandleGameFinished()
    {
        if (GameManager.Instance.GameResult == GameResult.Success && !GameManager.Instance.IsInfiniteTime)
        {
            PluginManager.ReportScore(Mathf.RoundToInt(GameManager.Instance.ElapsedTime * 100), GetCurrentLeaderboardID(false));
            PluginManager.ReportScore(GameManager.Instance.Score.finalScore, GetCurrentLeaderboardID(true));
        }
    }
}
