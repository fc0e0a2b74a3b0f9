using UnityEngine;
using IAP;

namespace Game
{
	/// <summary>
	/// Shows elements[i] while the item iapID[i] is owned and hides it otherwise. Checked when the
	/// object is enabled and again after a purchase, a restore or a star unlock.
	/// </summary>
	public class ShowElementWithIAP : MonoBehaviour
	{
		public IAPItemID[] iapID;

		public GameObject[] elements;

		private void Awake ()
		{
			StoreManager.Instance.InAppPurchuaseSuccess += this.HandleStoreChange;
			StoreManager.Instance.RestoreSuccess += this.UpdateElements;
			StoreManager.Instance.ItemUnlockedWithStars += this.HandleStoreChange;
		}

		private void OnEnable ()
		{
			this.UpdateElements ();
		}

		private void OnDestroy ()
		{
			StoreManager.Instance.InAppPurchuaseSuccess -= this.HandleStoreChange;
			StoreManager.Instance.RestoreSuccess -= this.UpdateElements;
			StoreManager.Instance.ItemUnlockedWithStars -= this.HandleStoreChange;
		}

		protected virtual bool ShowItemCheck (int itemIndex)
		{
			return StoreManager.Instance.ItemPurchuaseCheck (this.iapID[itemIndex]);
		}

		private void HandleStoreChange<T> (T item)
		{
			this.UpdateElements ();
		}

		private void UpdateElements ()
		{
			for (int i = 0; i < this.iapID.Length && i < this.elements.Length; i++)
			{
				this.elements[i].SetActiveRecursively (this.ShowItemCheck (i));
			}
		}
	}
}
