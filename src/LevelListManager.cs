using System.Collections.Generic;
using Settings;
using UnityEngine;

/// <summary>
/// The level list of the level-select menu: one button per level of the chosen mode, which plays
/// it; a locked level's button does nothing. Refilled whenever the menu opens.
/// </summary>
public class LevelListManager : MonoBehaviour
{
	public static LevelListManager Instance { get; private set; }

	/// <summary>
	/// The level-select menu, which holds the buttons.
	/// </summary>
	public Menu menu;

	private List<LevelScoreData> scores;
	private readonly List<GameObject> buttons = new List<GameObject>();

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		MenuManager.Instance.MenuOpen += HandleMenuOpen;
	}

	private void OnDestroy()
	{
		MenuManager.Instance.MenuOpen -= HandleMenuOpen;
	}

	private void HandleMenuOpen(Menu openedMenu)
	{
		if (openedMenu == menu)
		{
			UpdateAllLevelData();
			ReloadList();
		}
	}

	public void UpdateAllLevelData()
	{
		LevelSettings settings = GameSettings.Instance.levelSettings;
		scores = LevelScoreDataManager.Instance.LoadModeScores(settings.GameMode, settings.GameDifficulty, settings.VehicleType);
	}

	public void ReloadList()
	{
		foreach (GameObject button in buttons)
		{
			Destroy(button);
		}
		buttons.Clear();

		string[] levelList = LevelDataManager.Instance.GetLevelList(GameSettings.Instance.levelSettings.GameMode);
		for (int i = 0; i < levelList.Length; i++)
		{
			GameObject go = new GameObject("Level" + (i + 1));
			go.transform.parent = menu.transform;
			go.transform.localPosition = new Vector3(-4.5f + 3 * (i % 4), 1.5f - 1.5f * (i / 4), 0);
			go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
			go.AddComponent<ObserverCollider>();
			go.AddComponent<Button>();
			go.AddComponent<exSpriteFont>().text = ("LEVEL " + (i + 1) + " "
				+ (scores[i].levelState == LevelState.Locked ? "LOCKED" : new string('*', scores[i].starCount))).TrimEnd();
			if (scores[i].levelState != LevelState.Locked)
			{
				LevelButtonCommand command = go.AddComponent<LevelButtonCommand>();
				command.level = levelList[i];
				command.levelName = UnitySceneManager.GameSceneName;
			}
			buttons.Add(go);
		}
	}
}
