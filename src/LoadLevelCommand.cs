using UnityEngine;

/// <summary>
/// Loads the scene levelName, showing the Loading menu meanwhile.
/// </summary>
public class LoadLevelCommand : ButtonCommand
{
	public string levelName;

	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		MenuManager.Instance.EnableMenu("Loading");
		UnitySceneManager.LoadUnityScene(levelName);
	}
}
