/*
 * Also shows a store item when the player's stars cover its star requirement; a negative
 * requirement falls back to the base check alone.
 */
using UnityEngine;
using Settings;
using Game;
using IAP;

public class ShowElementWithIAPAndStars : ShowElementWithIAP { 
    protected override bool ShowItemCheck(int itemIndex) {
        int starCount = StoreManager.Instance.GetRequiredStarCount(iapID[itemIndex]);
        return starCount >= 0 ? base.ShowItemCheck(itemIndex) ||
            StoreManager.Instance.GetCurencyStarCount() - starCount >= 0 :
            base.ShowItemCheck(itemIndex);
	}
}
