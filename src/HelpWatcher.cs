/*
 * Opens the Help menu and pauses the level on each level load until Help has been opened once, a
 * fact saved in PlayerPrefs.
 */
using UnityEngine;


public class HelpWatcher : MonoBehaviour
{
	/// <summary>
	/// Menu name.
	/// </summary>
	private readonly string menuName = "Help";

	private void Start()
	{
		// Nothing is subscribed unless the saved flag reads False, so once it is set this
		// component does nothing.
		if (PlayerPrefs.GetInt (PrefNamesInt.WasHelpOpened.ToString ()) == (int)GeneralStates.False)
		{
			MenuManager.Instance.MenuOpened += HandleMenuManagerInstanceMenuOpened;
			MenuManager.Instance.MenuClosed += HandleMenuClosed;

			if (GameManager.Instance != null)
			{
				GameManager.Instance.LevelLoaded += HandleLevelLoaded;
			}
		}
	}

	private void OnDestroy ()
	{
		MenuManager.Instance.MenuOpened -= HandleMenuManagerInstanceMenuOpened;
		MenuManager.Instance.MenuClosed -= HandleMenuClosed;
		if (GameManager.Instance != null)
		{
			GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
		}
	}
	
	private void HandleLevelLoaded ()
	{
		MenuManager.Instance.EnableMenu (this.menuName);
		GameManager.Instance.PauseLevel (true);
	}

	private void HandleMenuManagerInstanceMenuOpened (Menu menu)
	{
		if (menu.name == this.menuName)
		{ 
			// Opening Help by any route saves the flag and stops further automatic openings on
			// level load.
			PlayerPrefs.SetInt (PrefNamesInt.WasHelpOpened.ToString (), (int)GeneralStates.True);

			if (GameManager.Instance != null)
			{
				GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
			}
		}
	}

	private void HandleMenuClosed (Menu menu)
	{
		if (menu.name == this.menuName)
		{
			// Unpausing happens on the first Help close only, since this handler removes itself.
			MenuManager.Instance.MenuClosed -= HandleMenuClosed;

			if (GameManager.Instance != null)
			{
				GameManager.Instance.PauseLevel (false);
			}
		}
	}
}
