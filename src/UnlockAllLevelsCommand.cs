/*
 * Unlocks every level on press, but only when StoreManager reports the all-levels item as
 * purchased.
 */
using IAP;

public class UnlockAllLevelsCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
        if (StoreManager.Instance.ItemPurchuaseCheck(IAPItemID.iap_level_all)) {
            StoreManager.Instance.UnlockAllLevels();
        }

	}
}
