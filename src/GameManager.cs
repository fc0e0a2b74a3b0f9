using System;
using System.Collections;
using System.Collections.Generic;
using IAP;
using Settings;
using UnityEngine;

/// <summary>
/// Runs the level named in GameSettings: loads it, times the run, and at its end scores it,
/// keeps the best score and stars and unlocks the next level.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; private set; }

	public static event Action InstanceInit;

	public event Action LevelLoaded;
	public event Action GameStarted;
	public event Action GameRestart;
	public event Action GameFinished;
	public event Action LevelDataReloaded;

	public float ElapsedTime { get; private set; }
	public GameResult GameResult { get; private set; }
	public IScore Score { get; private set; }
	public LevelData CurrentLevelSettings { get; private set; }
	public List<LevelScoreData> CurrentModeScoreData { get; private set; }
	public LevelScoreData CurrentScoreData { get; private set; }
	public bool NextUnlocked { get; private set; }
	public bool NextWasUnlocked { get; private set; }

	/// <summary>
	/// The level's first time threshold: this time scores 5000.
	/// </summary>
	public float BestTime
	{
		get { return CurrentLevelSettings.timeThresholds[0]; }
	}

	public bool IsInfiniteTime
	{
		get { return BestTime <= 0; }
	}

	private GameMode gameMode;
	private GameDifficulty gameDifficulty;
	private VehicleType vehicleType;
	private int levelIndex;
	private bool isRunning;

	private void Awake()
	{
		Instance = this;

		LevelSettings settings = GameSettings.Instance.levelSettings;
		gameMode = settings.GameMode;
		gameDifficulty = settings.GameDifficulty;
		vehicleType = settings.VehicleType;
		string[] levelList = LevelDataManager.Instance.GetLevelList(gameMode);
		levelIndex = Mathf.Max(0, Array.IndexOf(levelList, settings.LevelName));
		settings.LevelName = levelList[levelIndex];
		CurrentLevelSettings = LevelDataManager.Instance.GetLevelData(gameMode, settings.LevelName);
		GameSettings.Instance.SetLoadedLevelSettings();
		LoadScores();

		if (InstanceInit != null) InstanceInit();
	}

	private void Start()
	{
		MenuManager.Instance.MenuOpen += HandleMenuOpen;
		MenuManager.Instance.MenuClose += HandleMenuClose;
		StartCoroutine(LoadLevel());
	}

	/// <summary>
	/// The level stands still while the pause menu is open.
	/// </summary>
	private void HandleMenuOpen(Menu menu)
	{
		if (menu.name == "PauseMenu") PauseLevel(true);
	}

	private void HandleMenuClose(Menu menu)
	{
		if (menu.name == "PauseMenu") PauseLevel(false);
	}

	/// <summary>
	/// The level content is up one frame after the scene, when every Start has run.
	/// </summary>
	private IEnumerator LoadLevel()
	{
		yield return null;
		Debug.Log("LEVEL LOADED: " + gameMode + " " + GameSettings.Instance.levelSettings.LevelName);
		if (LevelLoaded != null) LevelLoaded();
		isRunning = true;
		if (GameStarted != null) GameStarted();
	}

	private void Update()
	{
		// Scaled time, so a paused level does not count.
		if (isRunning)
		{
			ElapsedTime += Time.deltaTime;
		}
	}

	private void OnDestroy()
	{
		if (MenuManager.Instance != null)
		{
			MenuManager.Instance.MenuOpen -= HandleMenuOpen;
			MenuManager.Instance.MenuClose -= HandleMenuClose;
		}
		// Leaving a paused level goes on at normal speed.
		PauseLevel(false);
	}

	public void PauseLevel(bool pause)
	{
		Time.timeScale = pause ? 0 : 1;
	}

	public void RestartLevel()
	{
		if (GameRestart != null) GameRestart();
		UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
	}

	public void ReloadCurrentLevelsData()
	{
		LoadScores();
		if (LevelDataReloaded != null) LevelDataReloaded();
	}

	private void LoadScores()
	{
		CurrentModeScoreData = LevelScoreDataManager.Instance.LoadModeScores(gameMode, gameDifficulty, vehicleType);
		CurrentScoreData = CurrentModeScoreData[levelIndex];
		NextUnlocked = levelIndex + 1 < CurrentModeScoreData.Count && CurrentModeScoreData[levelIndex + 1].levelState != LevelState.Locked;
	}

	/// <summary>
	/// The level's end, called by its finish zone or a crash. Only the first end of a run counts.
	/// </summary>
	public void FinishLevel(GameResult result)
	{
		if (!isRunning)
		{
			return;
		}
		isRunning = false;
		GameResult = result;

		Score = gameMode == GameMode.RoofDriftFreestyle || gameMode == GameMode.RoofDriftTraining ? new DriftLevelScore() : new LevelScore();
		Score.CalculatePoints();
		Score.isFirst = CurrentScoreData.scoreFinal == 0;
		Score.isHighscore = Score.finalScore > CurrentScoreData.scoreFinal;
		if (Score.isHighscore)
		{
			CurrentScoreData.scoreFinal = Score.finalScore;
			CurrentScoreData.time = ElapsedTime;
		}
		int newStars = Mathf.Max(0, Score.StarCount - CurrentScoreData.starCount);
		CurrentScoreData.starCount += newStars;
		if (Score.AllStars)
		{
			CurrentScoreData.levelState = LevelState.Gold;
		}

		NextWasUnlocked = NextUnlocked;
		if (result == GameResult.Success && levelIndex + 1 < CurrentModeScoreData.Count)
		{
			if (!NextUnlocked)
			{
				CurrentModeScoreData[levelIndex + 1].levelState = LevelState.Unlocked;
			}
			NextUnlocked = true;
		}
		LevelScoreDataManager.Instance.SaveModeScores(gameMode, gameDifficulty, vehicleType, CurrentModeScoreData);

		if (newStars > 0)
		{
			StoreManager.Instance.SetCurencyStarCount(StoreManager.Instance.GetCurencyStarCount() + newStars);
		}
		if (gameMode == GameMode.Tutorial && result == GameResult.Success)
		{
			PlayerPrefs.SetInt("TutorialCompleted", 1);
		}

		Debug.Log("LEVEL FINISHED: " + result + " time " + ElapsedTime + " score " + Score.finalScore + " stars " + Score.StarCount);
		if (GameFinished != null) GameFinished();
	}
}
