using System;
using UnityEngine;

namespace Settings
{
	/// <summary>
	/// The player's choice of mode, difficulty, vehicle and level, kept in PlayerPrefs.
	/// </summary>
	public class GameSettings
	{
		private static GameSettings instance;

		public static GameSettings Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameSettings();
				}
				return instance;
			}
		}

		public readonly LevelSettings levelSettings = new LevelSettings();

		// The settings the current level was loaded with.
		private GameMode loadedGameMode;
		private GameDifficulty loadedGameDifficulty;
		private VehicleType loadedVehicleType;
		private string loadedLevelName;

		public void SetLoadedLevelSettings()
		{
			loadedGameMode = levelSettings.GameMode;
			loadedGameDifficulty = levelSettings.GameDifficulty;
			loadedVehicleType = levelSettings.VehicleType;
			loadedLevelName = levelSettings.LevelName;
		}

		/// <summary>
		/// Undoes choices made since the level was loaded. The mode goes first, since setting it
		/// picks the mode's first level.
		/// </summary>
		public void ResetLevelSettingsToLoaded()
		{
			if (loadedLevelName == null)
			{
				return;
			}
			levelSettings.GameMode = loadedGameMode;
			levelSettings.GameDifficulty = loadedGameDifficulty;
			levelSettings.VehicleType = loadedVehicleType;
			levelSettings.LevelName = loadedLevelName;
		}
	}

	public class LevelSettings
	{
		public event Action<VehicleType> VehicleTypeChanged;

		public GameMode GameMode
		{
			get { return (GameMode)PlayerPrefs.GetInt(PrefNamesInt.GameMode.ToString(), (int)GameMode.SimpleParking); }
			set
			{
				// Another mode starts from its first level.
				if (value != GameMode)
				{
					LevelName = LevelDataManager.Instance.GetLevelList(value)[0];
				}
				PlayerPrefs.SetInt(PrefNamesInt.GameMode.ToString(), (int)value);
			}
		}

		public GameDifficulty GameDifficulty
		{
			get { return (GameDifficulty)PlayerPrefs.GetInt(PrefNamesInt.GameDifficulty.ToString(), (int)GameDifficulty.Normal); }
			set { PlayerPrefs.SetInt(PrefNamesInt.GameDifficulty.ToString(), (int)value); }
		}

		public VehicleType VehicleType
		{
			get { return (VehicleType)PlayerPrefs.GetInt(PrefNamesInt.CarType.ToString(), (int)VehicleType.DefaultVehicle); }
			set
			{
				PlayerPrefs.SetInt(PrefNamesInt.CarType.ToString(), (int)value);
				if (VehicleTypeChanged != null) VehicleTypeChanged(value);
			}
		}

		public string LevelName
		{
			get { return PlayerPrefs.GetString(PrefNames.LevelName.ToString(), LevelDataManager.Instance.GetLevelList(GameMode)[0]); }
			set { PlayerPrefs.SetString(PrefNames.LevelName.ToString(), value); }
		}

		public string SceneryName
		{
			get { return LevelDataManager.Instance.GetLevelData(GameMode, LevelName).sceneryName; }
		}
	}
}
