/*
 * Bridges the EtceteraAndroid plugin's native alerts, one- and two-field prompts, update popup and
 * email composer to this class's events. Initialize subscribes the handlers to
 * EtceteraAndroidManager's static events, after which button clicks and prompt results come back
 * through OnPopupClick and the OnPomptFinished overloads. Before opening native UI, each Show
 * method raises FalseBackFromBackgroundEvent.
 */
using UnityEngine;

public class AndroidEtceteraProvider : MonoBehaviour
{
    public event AdAction FalseBackFromBackgroundEvent;
    public event AdActionString PopupButtonClickEvent;
    public event AdAction PopupCancelledEvent;
    public event AdActionString PromptWithOneFieldFinishedEvent;
    public event AdActionDoubleString PromptWithTwoFieldFinishedEvent;
    public event AdAction PromptCancelledEvent;
    public event AdAction UpdatePopupFinnishedEvent;

    private void OnFalseBackFromBackground()
    {
        if (FalseBackFromBackgroundEvent != null)
            FalseBackFromBackgroundEvent();
    }

    public void OnUpdatePopupFinnished()
    {
        if (UpdatePopupFinnishedEvent != null)
            UpdatePopupFinnishedEvent();
    }

    public void OnPopupClick(string button)
    {
        // The update popup's labels are caught here: Wait or Update Now end the update popup, with
        // Update Now first opening the store page for the appId local parameter, and neither
        // reaches PopupButtonClickEvent. Any other label is passed on, and a regular popup using
        // these labels is handled as the update popup.
        if (button == "Wait" || button == "Update Now")
        {
            if (button == "Update Now")
                Application.OpenURL("market://details?id=" + PluginManager.GetLocalParameter("appId"));

            OnUpdatePopupFinnished();
        }
        else
        {
            if (PopupButtonClickEvent != null)
                PopupButtonClickEvent(button);
        }
    }

    public void OnPomptFinished(string text)
    {
        if (PromptWithOneFieldFinishedEvent != null)
            PromptWithOneFieldFinishedEvent(text);
    }

    public void OnPomptFinished(string text1, string test2)
    {
        if (PromptWithTwoFieldFinishedEvent != null)
            PromptWithTwoFieldFinishedEvent(text1, test2);
    }

    public void OnPomptCancelled()
    {
        if (PromptCancelledEvent != null)
            PromptCancelledEvent();

    }

    public void MailComposerFinnished(string text)
    {
        if (Logger.DEBUG)
            Logger.Log("MailComposerFinnished with text=" + text);
    }

    public void Initialize(Transform parent)
    {
        if (parent != null)
            transform.parent = parent;
        // Calling Initialize more than once subscribes the handlers again, so each callback then
        // runs once per subscription.
        EtceteraAndroidManager.alertButtonClickedEvent += OnPopupClick;
        // The compiler picks the OnPomptFinished overload by each event's delegate type: one text
        // for the single-field event, two for the two-field event.
        EtceteraAndroidManager.promptFinishedWithTextEvent += OnPomptFinished;
        EtceteraAndroidManager.twoFieldPromptFinishedWithTextEvent += OnPomptFinished;
        EtceteraAndroidManager.promptCancelledEvent += OnPomptCancelled;
    }

    public void Initialize()
    {
        Initialize(null);
    }

    public void ShowPopup(string title, string message, string[] buttons)
    {
        OnFalseBackFromBackground();
        // buttons must hold at least one label, and an empty array fails at buttons[0]; labels
        // past the second are ignored.
        if (buttons.Length >= 2)
            EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
        else
            EtceteraAndroid.showAlert(title, message, buttons[0]);
    }

    public void ShowPrompt(string title, string message, string[] placeHolders, bool autocomplete)
    {
        // Only one or two placeholders open a prompt, with empty default text and OK and NO
        // buttons; any other count opens nothing and raises no event.
        if (placeHolders.Length == 1)
        {
            OnFalseBackFromBackground();
            EtceteraAndroid.showAlertPrompt(title, message, string.Empty, placeHolders[0], "OK", "NO");
        }
        else if (placeHolders.Length == 2)
        {
            OnFalseBackFromBackground();
            EtceteraAndroid.showAlertPromptWithTwoFields(title, message, string.Empty, placeHolders[0], string.Empty, placeHolders[1], "OK", "NO");
        }
    }

    public void ShowUpdatePopup(string actualVersion, string updateDescription)
    {
        Debug.Log("[PM] updatePopupOn=" + PluginManager.GetLocalParameter("updatePopupOn"));
        // Shows at most once while the saved counter stays 0: it is skipped unless the remote
        // UPDATE_POPUP_ON is TRUE in any letter case and updatePopupCounter is 0. A skipped popup
        // still raises UpdatePopupFinnishedEvent, so callers waiting on it continue.
        if (PluginManager.GetRemoteParameter("UPDATE_POPUP_ON").ToUpper() != "TRUE" || PlayerPrefs.GetInt("updatePopupCounter", 0) > 0)
        {
            if (Logger.DEBUG)
                Logger.Log("NOT SHOW UPDATE POPUP with updatePopupOn=" + PluginManager.GetRemoteParameter("UPDATE_POPUP_ON") + " and popup counter=" + PlayerPrefs.GetInt("updatePopupCounter", 0));

            OnUpdatePopupFinnished();
        }
        else
        {
            Debug.Log("[PM] Try To Show UpdatePopup");
            OnFalseBackFromBackground();
            // The counter is saved before the alert opens, so the popup is not shown again even if
            // the user never taps a button.
            PlayerPrefs.SetInt("updatePopupCounter", 1);
            EtceteraAndroid.showAlert("What's new in " + actualVersion, updateDescription, "Wait", "Update Now");
        }
    }

    public bool ShowMailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        OnFalseBackFromBackground();

        if (Logger.DEBUG)
            Logger.Log("showMailComposer");

        EtceteraAndroid.showEmailComposer(toAddress, subject, text, isHTML);
        return true;
    }


    public bool ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML)
    {
        OnFalseBackFromBackground();

        if (Logger.DEBUG)
            Logger.Log("ShowMailComposerWithAttachment");

        // The attachment path is plain concatenation, so filePathToAttachment must end with a
        // separator, e.g. "/data/files/" + "log.txt" gives "/data/files/log.txt".
        EtceteraAndroid.showEmailComposer(toAddress, subject, body, isHTML, filePathToAttachment + attachmentFilename);
        return true;
    }
}
