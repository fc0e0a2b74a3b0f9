/*
 * Calls AdManager's more-games display after the base press handling.
 */
using IAP;

public class ShowMoreGamesCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
        AdManager.ShowMoreGames();
	}
}
