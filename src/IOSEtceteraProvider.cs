/*
 * Wraps native iOS dialogs. ShowPopup opens an alert whose button callback is OnPopupClick, which
 * separates the update popup's buttons from other popups' buttons. The update-popup flow always
 * ends with UpdatePopupFinnishedEvent. That event is raised either after a button click or
 * directly by ShowUpdatePopup when the popup is switched off or was shown before. Prompt results
 * are forwarded through events, and both mail-composer methods return false.
 */
using System;
using UnityEngine;

public class IOSEtceteraProvider : MonoBehaviour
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
		{
			FalseBackFromBackgroundEvent();
		}
	}

	public void OnUpdatePopupFinnished()
	{
		if (UpdatePopupFinnishedEvent != null)
		{
			UpdatePopupFinnishedEvent();
		}
	}

	public void OnPopupClick(string button)
	{		
		// Buttons are matched by exact label. Any popup with a "Wait" or "Update Now" button is
		// handled as the update popup, and "Update Now" first opens the store page built from the
		// local appId. Any other label goes to PopupButtonClickEvent.
		if (button == "Wait" || button == "Update Now")
		{			
			if (button == "Update Now")
			{
				Application.OpenURL("https://itunes.apple.com/app?id=" + PluginManager.GetLocalParameter("appId"));
			}
			OnUpdatePopupFinnished();
		}
		else if (PopupButtonClickEvent != null)
		{
			PopupButtonClickEvent(button);
		}
	}

	public void OnPomptFinished(string text)
	{		
		if (PromptWithOneFieldFinishedEvent != null)
		{
			PromptWithOneFieldFinishedEvent(text);
		}
	}

	public void OnPomptFinished(string text1, string test2)
	{		
		if (PromptWithTwoFieldFinishedEvent != null)
		{
			PromptWithTwoFieldFinishedEvent(text1, test2);
		}
	}

	public void OnPomptCancelled()
	{		
		if (PromptCancelledEvent != null)
		{
			PromptCancelledEvent();
		}
	}

	public void MailComposerFinnished(string text)
	{
		if (Logger.DEBUG)
		{
			Logger.Log("MailComposerFinnished with text=" + text);
		}
	}

	public void Initialize(Transform parent)
	{
		if (parent != null)
		{
			transform.parent = parent;
		}
	}

	public void Initialize()
	{
		Initialize(null);
	}

	public void ShowPopup(string title, string message, string[] buttons)
	{
		Device.NativeAlert.Show(title, message, buttons, OnPopupClick);
	}

	public void ShowPrompt(string title, string message, string[] placeHolders, bool autocomplete)
	{
	}

	public void ShowUpdatePopup(string actualVersion, string updateDescription)
	{
		// The popup is skipped unless UPDATE_POPUP_ON equals "TRUE" (any case) and the stored
		// counter is 0 or missing. The finished event is still raised, so code waiting on the
		// update flow can continue.
		if (PluginManager.GetRemoteParameter("UPDATE_POPUP_ON").ToUpper() != "TRUE" || PlayerPrefs.GetInt("updatePopupCounter", 0) > 0)
		{
			if (Logger.DEBUG)
			{
				Logger.Log("NOT SHOW UPDATE POPUP with updatePopupOn=" + PluginManager.GetRemoteParameter("UPDATE_POPUP_ON") + " and popup counter=" + PlayerPrefs.GetInt("updatePopupCounter", 0));
			}
			
			OnUpdatePopupFinnished();
		}
	} 

	public bool ShowMailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		return false;
	}

	public bool ShowMailComposerWithAttachment(string filePathToAttachment, string attachmentMimeType, string attachmentFilename, string toAddress, string subject, string body, bool isHTML)
	{
		return false;
	}
}
