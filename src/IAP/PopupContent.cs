/*
 * Keeps the store's fixed native popups as shared static instances, each a title, a message and an
 * array of button labels that callers read through the public fields and GetPopupMessage.
 */
namespace IAP
{
    /// <summary>
    /// Title, message and button labels of a native popup of the store. A message may hold "{0}",
    /// which GetPopupMessage fills with the item's display name.
    /// </summary>
    public class PopupContent
    {
        /// <summary>
        /// The restore and store-not-ready messages hold no "{0}", so GetPopupMessage returns them
        /// unchanged whatever name it is given.
        /// </summary>
        public static readonly PopupContent restoreSuccess = new PopupContent(
            "Restore complete",
            "Your purchases have been restored.",
            new string[] {"OK"});
        public static readonly PopupContent restoreFail = new PopupContent(
            "Restore failed",
            "Your purchases could not be restored. Please try again later.",
            new string[] {"OK"});
        /// <summary>
        /// The only popup here with two buttons, "No" at index 0 and "Yes" at index 1; the others
        /// have a single "OK".
        /// </summary>
        public static readonly PopupContent contentPurchuaseQuery = new PopupContent(
            "Purchase",
            "Do you want to buy this item{0}?",
            new string[] {"No", "Yes"});
        public static readonly PopupContent contentPurchuaseFail = new PopupContent(
            "Purchase failed",
            "The purchase{0} was not completed.",
            new string[] {"OK"});
        public static readonly PopupContent contentPurchuaseSuccess = new PopupContent(
            "Thank you!",
            "The purchase{0} was successful.",
            new string[] {"OK"});
        public static readonly PopupContent storeNotReady = new PopupContent(
            "Store not ready",
            "The store is not available right now. Please try again later.",
            new string[] {"OK"});
        public static readonly PopupContent contentPurchuaseAlreadyDone = new PopupContent(
            "Already purchased",
            "You already own this item{0}.",
            new string[] {"OK"});

        public string title;
        public string message;
        public string[] buttons;

        public PopupContent(string title, string message, string[] buttons)
        {
            this.title = title;
            this.message = message;
            this.buttons = buttons;
        }

        /// <summary>
        /// An empty name leaves "{0}" out; another is put in after a space.
        /// </summary>
        public string GetPopupMessage(string displayName)
        {
            // For example, with "Gold", "Do you want to buy this item{0}?" becomes "Do you want to
            // buy this item Gold?", and with null or "" it becomes "Do you want to buy this
            // item?", so no stray space is left before the punctuation.
            return message.Replace("{0}", string.IsNullOrEmpty(displayName) ? string.Empty : " " + displayName);
        }
    }
}
