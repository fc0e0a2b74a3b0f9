/*
 * Image popup contract: initialized under a parent Transform, it shows an image from a URL with a
 * title, message and buttons, reports clicks as a string, and raises touch-toggle and
 * background-return events.
 */
using UnityEngine;

public interface IPopupWithImg 
{
    #region Events

    event AdActionString ClickButtonEvent;
    event AdAction DisableAllTouchesEvent;
    event AdAction EnableAllTouchesEvent;
    event AdAction FalseBackFromBackgroundEvent;
    #endregion

    #region Methods

    void Initialize(Transform parent);

    void ShowPopup(string imgUrl, string title, string message, string[] buttons);
    #endregion
}
