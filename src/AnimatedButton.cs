/*
 * Plays the default sprite animation on every touch-up, after the base tap check, whether or not
 * the touch counted as a tap.
 */
using UnityEngine;

public class AnimatedButton : Button 
{
    public override void HandleColliderTouchUp(ObserverTouch touch)
    {
        base.HandleColliderTouchUp(touch);
        animation.PlayDefault();
    }
}
