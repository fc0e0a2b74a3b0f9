/*
 * Turns one finger's touch phases into events on this collider. Began raises TouchDown, the first
 * Moved raises BeginMove and later ones raise Moving. Any other phase raises EndMove, if the touch
 * moved, and then TouchUp.
 */
using UnityEngine;

/// <summary>
/// Raises the touches of the finger that went down on this object's collider.
/// </summary>
public class ObserverCollider : MonoBehaviour
{
    public event ObserverColliderTouchEventHandler TouchDown;
    public event ObserverColliderTouchEventHandler TouchUp;
    public event ObserverColliderTouchEventHandler BeginMove;
    public event ObserverColliderTouchEventHandler Moving;
    public event ObserverColliderTouchEventHandler EndMove;

    public void OnTouch(TouchPhase phase, ObserverTouch touch)
    {
        if (phase == TouchPhase.Began) {
            if (TouchDown != null) TouchDown(touch);
        }
        else if (phase == TouchPhase.Moved) {
            ObserverColliderTouchEventHandler handler = touch.Moved ? Moving : BeginMove;
            // Set after the handler is chosen, so only the first move of a touch counts as
            // BeginMove.
            touch.Moved = true;
            if (handler != null) handler(touch);
        }
        else {
            if (touch.Moved && EndMove != null) EndMove(touch);
            if (TouchUp != null) TouchUp(touch);
        }
    }
}
