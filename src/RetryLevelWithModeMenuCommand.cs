/*
 * Restarts the level on press, but after a set number of retries shows the GameMode menu instead.
 * The interval comes from a remote parameter. A retry counter kept in PlayerPrefs rises on each
 * qualifying press and returns to zero when the menu is shown. Owners of the deluxe item, or an
 * empty or non-numeric parameter, always go straight to a restart. When the GameMode menu closes
 * after having opened, the level settings are reset and the counter drops by one, never below
 * zero.
 */
using UnityEngine;
using Menus;
using IAP;

	public class RetryLevelWithModeMenuCommand : ButtonCommand
	{
		/// <summary>
		/// Set once the GameMode menu has opened; a close that arrives before any open is ignored.
		/// </summary>
		private bool wasOpened;
		private string menuName = "GameMode";

		protected override void Awake()
		{
			base.Awake();

			MenuManager.Instance.MenuOpened += HandleMenuManagerInstanceMenuOpened;
			MenuManager.Instance.MenuClosed += HandleMenuManagerInstanceMenuClosed;


		}

		void OnDestroy()
		{
			MenuManager.Instance.MenuOpened -= HandleMenuManagerInstanceMenuOpened;
			MenuManager.Instance.MenuClosed -= HandleMenuManagerInstanceMenuClosed;
		}

		void HandleMenuManagerInstanceMenuOpened(Menu menu)
		{
			if (menu.name == menuName) {
				wasOpened = true;
			}
		}

		void HandleMenuManagerInstanceMenuClosed(Menu menu)
		{
			// The close handler reacts only to the GameMode menu and only after it has been seen
			// opening.
			if (menu.name == menuName && wasOpened) {


				Settings.GameSettings.Instance.ResetLevelSettingsToLoaded(); // reset previous set level settings
				int retryCount = PlayerPrefs.GetInt(PrefNamesInt.RetryCountSinceModePopup.ToString());
				retryCount = Mathf.Max(0, retryCount - 1); // decrement count of candidates for popup, not below its inital value 0, in order to do not show popup without waitning for next interval of ads show
				PlayerPrefs.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), retryCount);

			}
		}


		protected override void HandlePressed(Button button)
		{
			base.HandlePressed(button);

		  string param = PluginManagerUtil.GetRemoteParameter(RemoteParamName.MODE_POPUP_INTERVAL); 
		  bool deluxeBought = StoreManager.Instance.ItemPurchuaseCheck(IAPItemID.iap_deluxe);

		  Debug.Log("Remote param =" + param);

			int popupIntervalParamValue;
			// For example, with an interval of 3 and a stored count of 2, this press raises the
			// count to 3, which meets 3, so the menu opens and the count goes back to 0.
			if (!deluxeBought && !string.IsNullOrEmpty(param) && int.TryParse(param, out popupIntervalParamValue)) {

				int retryCount = PlayerPrefs.GetInt(PrefNamesInt.RetryCountSinceModePopup.ToString());
				retryCount++;
				PlayerPrefs.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), retryCount);

				// With an interval of 0 or less the counter still rises on every press, but the
				// menu is never shown.
				if (popupIntervalParamValue > 0 && retryCount >= popupIntervalParamValue) {
					
                	MenuManager.Instance.EnableMenu(menuName, true, false);
		            PlayerPrefs.SetInt(PrefNamesInt.RetryCountSinceModePopup.ToString(), 0);

				}
				else {
					Restart();
				}
			}
			else {
				Restart();
			}
		}



		/// <summary>
		/// Uses the same menu sequence and restart call as RetryLevelCommand.
		/// </summary>
		private void Restart()
		{

                        MenuManager.Instance.DisableCurrent();
                        MenuManager.Instance.DisableMenu("PauseMenu", false);
						MenuManager.Instance.EnableMenu("Loading");
				GameManager.Instance.RestartLevel();
			
		}
}
