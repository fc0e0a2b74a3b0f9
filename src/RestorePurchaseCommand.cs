/*
 * Asks StoreManager to restore purchases on press, and listens for successful purchases for as
 * long as the component lives. A success event with the all-levels item ID unlocks every level,
 * whether it came from this restore or from any other purchase.
 */
using UnityEngine;
using Network;
using IAP;
using Measurement;

public class RestorePurchaseCommand : ButtonCommand
{
        protected override void Awake()
        {
            base.Awake();
            // Subscribing in Awake is paired with removal in OnDestroy, so the handler does not
            // outlive the component.
            StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
        }

        private void OnDestroy()
        {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
        }

        protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
        StoreManager.Instance.Restore();
        }

        private void HandleStoreManagerInstanceInAppPurchuaseSuccess(string iapID)
        {
            if (iapID == IAPItemID.iap_level_all.ToString()) {
                StoreManager.Instance.UnlockAllLevels();
            }
        }
}
