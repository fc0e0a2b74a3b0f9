/*
 * Common provider contract: an enable flag, Initialize with a parent Transform and id strings, and
 * a background-return event.
 */
using UnityEngine;


public interface IProvider {

    #region Events

    event AdAction FalseBackFromBackgroundEvent;

    #endregion

    #region Fields

    bool IsProviderEnable{get;set;}

    #endregion

    #region Interfaces

    void Initialize(Transform parent, string[] ids);

    #endregion
}
