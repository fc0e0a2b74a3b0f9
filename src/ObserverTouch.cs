using UnityEngine;

/// <summary>
/// One finger on a collider, as DragObserver follows it.
/// </summary>
public class ObserverTouch
{
    /// <summary>Last screen position of the finger.</summary>
    public Vector3 LastPos;
    public bool Moved;
    public ObserverCollider Collider;
}
