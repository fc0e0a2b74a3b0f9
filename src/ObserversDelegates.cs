using UnityEngine;

/// <summary>
/// Multitouch observers event delegate
/// </summary>
public delegate void MultiTouchDelegate(ObserverMultiTouch touch);


/// <summary>
/// Multitouch observers dispatch event delegate
/// </summary>
public delegate void MultiTouchDispatchDelegate();


/// <summary>
/// Collider observers event handler
/// </summary>
public delegate void ObserverColliderTouchEventHandler(ObserverTouch touch);
