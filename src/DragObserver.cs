/*
 * Each frame, walks the current touches. A touch that begins is raycast through Cam, and when it
 * hits an ObserverCollider while touches are not blocked, an ObserverTouch is kept under its
 * finger id. Later moves, ends and cancels of that finger update LastPos and go to the collider's
 * OnTouch, and an end or cancel drops the entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follows the fingers each frame: the collider under a finger going down, seen through the GUI
/// camera, gets that finger's touches until it is lifted.
/// </summary>
public class DragObserver : MonoBehaviour
{
    public static DragObserver Instance;
    public Camera Cam;
    /// <summary>While set, no touch is raised.</summary>
    public bool BlockTouches;
    private Dictionary<int, ObserverTouch> fingers = new Dictionary<int, ObserverTouch>();

    private void Awake()
    {
        Instance = this;
        if (Cam == null) {
            Cam = Camera.main;
        }
    }

    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++) {
            Touch touch = Input.GetTouch(i);
            ObserverTouch observed;
            if (touch.phase == TouchPhase.Began) {
                RaycastHit hit;
                ObserverCollider target = null;
                if (Physics.Raycast(Cam.ScreenPointToRay(touch.position), out hit)) {
                    target = hit.collider.GetComponent<ObserverCollider>();
                }
                // Forgets any earlier target of this finger id, so a begin that misses leaves no
                // stale entry behind.
                fingers.Remove(touch.fingerId);
                if (target == null || BlockTouches) continue;
                observed = new ObserverTouch { Collider = target };
                fingers[touch.fingerId] = observed;
            }
            else if (!fingers.TryGetValue(touch.fingerId, out observed) || touch.phase == TouchPhase.Stationary) {
                continue;
            }
            observed.LastPos = touch.position;
            // The entry is removed before OnTouch, but the local reference still carries this last
            // touch to the collider.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                fingers.Remove(touch.fingerId);
            }
            if (!BlockTouches && observed.Collider) {
                observed.Collider.OnTouch(touch.phase, observed);
            }
        }
    }
}
