/*
 * Turns touch events from an ObserverCollider into a ButtonPressed event. Touch-down records the
 * start point, and each move event adds that step's squared world-space length. Touch-up raises
 * the event only while that sum stays under movementDistanceClose. Awake finds the collider,
 * animation and GUI camera before Start subscribes to the collider, so a collider must be found by
 * then.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ObserverCollider))]
public class Button : ElementGUI
{
    public ObserverCollider collider;
    public exSpriteAnimation animation;
	public static float movementTapTime = 0.27f;
    /// <summary>
    /// The limit is compared with a sum of squared step lengths, not with a distance: two 1-unit
    /// steps give 2, which is not below 2, so that touch is not a tap.
    /// </summary>
    public float movementDistanceClose = 2f;
    protected float tapTimer;
    protected Vector3 lastPosition;
    protected float sqrDistance;
    protected Camera guiCamera;

    public event Action<Button> ButtonPressed;

	protected virtual void Awake()
	{
		if (collider == null) {
			collider = GetComponentCustom<ObserverCollider>();
		}

	    if (animation == null) {
	        animation = GetComponentCustom<exSpriteAnimation>();
        }

		// Touch handlers convert screen positions through this camera, so it has to be set before
		// the first touch arrives.
		if (DragObserver.Instance != null) {
			guiCamera = DragObserver.Instance.Cam;
		}

        if (!Util.IsScreenHD()) {
					// For example, the default of 2 becomes 2.4 on screens that are not HD.
					movementDistanceClose = movementDistanceClose*1.2f;
        }

	}

	protected virtual void Start()
	{
		collider.TouchUp += HandleColliderTouchUp;
		collider.TouchDown += HandleColliderTouchDown;
		collider.BeginMove += HandleColliderBeginMove;		
		collider.Moving += HandleColliderMoving;
		collider.EndMove += HandleColliderEndMove;
	}

	private T GetComponentCustom<T>() where T : Component
    {
          // The component on this object is used first; otherwise the first match in the children
          // is used, or null if there is none.
          T res = GetComponent<T>();
		  if (res == null) {
              res = GetComponentInChildren<T>();
			}
        	return res;
        
    }

	public virtual void HandleColliderTouchDown(ObserverTouch touch)
    {
        lastPosition = guiCamera.ScreenToWorldPoint(touch.LastPos);
        // The sum is reset on each touch-down, so movement from an earlier touch never carries
        // over.
        sqrDistance = 0;
        tapTimer = Time.time;
    }

    public virtual void HandleColliderTouchUp(ObserverTouch touch)
    {
        if (WasGestureTap()) {
            OnButtonPressed();
        }
    }

    public virtual void HandleColliderBeginMove(ObserverTouch touch)
    {
        MeasureDistance(touch);
    }

	public virtual void HandleColliderMoving(ObserverTouch touch)
	{
		MeasureDistance(touch);
	}

    public virtual void HandleColliderEndMove(ObserverTouch touch)
    {

    }

	protected virtual void OnDestroy()
	{
	}

    public virtual void Reset()
    {
    }

    private void MeasureDistance(ObserverTouch touch)
    {
        Vector3 curPos = guiCamera.ScreenToWorldPoint(touch.LastPos);
        // Each step adds to the sum, so back-and-forth motion counts too: moving one unit right
        // and then one unit back gives 2, even though the touch ends where it started.
        sqrDistance += (curPos - lastPosition).sqrMagnitude;
        lastPosition = curPos;
    }

    protected bool WasGestureTap()
    {
        bool tap = false;
        if (sqrDistance < movementDistanceClose) {
            tap = true;
        }
        
        return tap;
    }

    protected void OnButtonPressed()
    {
        // A disabled Button raises nothing, even on a valid tap.
        if (ButtonPressed != null && enabled) {
            ButtonPressed(this);
        }
    }
}
