/*
 * Makes a level-load button target the next unlocked level in the current game mode. When the game
 * finishes or level data reloads, it finds the current level in the mode's list and stores the
 * following one if it is not locked. A press writes that name into the settings before the base
 * load runs.
 */
using UnityEngine;

/// <summary>
/// Loads up the next level on your level progression
/// </summary>
public class LoadNextLevelCommand : LoadLevelCommand {
	private string levelToLoad;
	
	protected override void Awake() {
		base.Awake();
		
		//make sure each level load event is attached appropriately
		GameManager.Instance.GameFinished += HandleLevelFinished;
		GameManager.Instance.LevelDataReloaded += HandleLevelFinished;
		
		// The game scene is always loaded, and it reads which level to play from the LevelName
		// setting.
		levelName = UnitySceneManager.GameSceneName;
	}
	
	private void HandleLevelFinished() {
		// The button shows only when the next level is unlocked and NextWasUnlocked is false.
		gameObject.active = GameManager.Instance.NextUnlocked
			&& GameManager.Instance.NextWasUnlocked == false;
		
		string[] levelList = LevelDataManager.Instance.GetLevelList(
			Settings.GameSettings.Instance.levelSettings.GameMode
		);
		
		for (int index = 0; index < levelList.Length; index++) {
			if (levelList[index] == Settings.GameSettings.Instance.levelSettings.LevelName) {
				// For the list [a, b, c] with current level b, index 1 gives 2 < 3, so c is chosen
				// if score entry 2 is not Locked. Otherwise the loop stops and levelToLoad keeps
				// its previous value.
				bool notLast = index + 1 < levelList.Length;
				
				if (notLast && GameManager.Instance
						.CurrentModeScoreData[index + 1].levelState 
						!= LevelState.Locked) {
					levelToLoad = levelList[index + 1];
					return;
				} else {
					break;
				}
			}
		}
	}
	
	protected override void HandlePressed(Button button) {
		Debug.Log(levelToLoad);
		Settings.GameSettings.Instance.levelSettings.LevelName = levelToLoad;
		base.HandlePressed(button);
	}
}
