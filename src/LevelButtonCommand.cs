/// <summary>
/// A button of the level list: plays its level.
/// </summary>
public class LevelButtonCommand : LoadLevelCommand
{
	public string level;

	protected override void HandlePressed(Button button)
	{
		Settings.GameSettings.Instance.levelSettings.LevelName = level;
		base.HandlePressed(button);
	}
}
