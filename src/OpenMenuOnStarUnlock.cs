using UnityEngine;
using IAP;

/// <summary>
/// Open menu on star unlock.
/// </summary>
public class OpenMenuOnStarUnlock : MonoBehaviour
{
	/// <summary>
	/// Assign who's unlocking should trigger open menu event.
	/// </summary>
	public IAPItemID itemID;

	private void Start ()
	{
		StoreManager.Instance.ItemUnlockedWithStars += this.HandleStoreManagerInstanceItemUnlockedWithStars;		
	}

	private void OnDestroy ()
	{
		StoreManager.Instance.ItemUnlockedWithStars -= this.HandleStoreManagerInstanceItemUnlockedWithStars;
	}

	/// <summary>
	/// Only the item set in the inspector opens the congratulations menu.
	/// </summary>
	private void HandleStoreManagerInstanceItemUnlockedWithStars (IAPItemID unlockedID)
	{
		if (unlockedID == itemID)
		{
			MenuManager.Instance.EnableMenu("StarUnlockCongratulations", true, false);
		}
	}
}
