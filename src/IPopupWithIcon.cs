/*
 * Popup contract: initialized with a parent Transform and app ids; it can check installs and
 * reports button clicks as a string.
 */
using UnityEngine;

public interface IPopupWithIcon
{
    #region Events

    event AdActionString ClickButtonEvent;

    #endregion
    #region Interfaces

    bool IsAppInstalled(string appId);

    void Initialize(Transform parent, string[] apps);

    void ShowPopup(string appId, string title, string message, string[] buttons);
    #endregion
}
