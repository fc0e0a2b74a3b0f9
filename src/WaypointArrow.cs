/*
 * Keeps an arrow attached to the level's vehicle, turned toward the first active waypoint until
 * all waypoints are visited and then toward the parking zone. Loading a level attaches the arrow
 * and finds the zone; finishing the game detaches it and moves it away. tempArrow gets the arrow's
 * yaw as a rotation about z.
 */
using UnityEngine;

public class WaypointArrow : MonoBehaviour
{
    public Transform ArrowTransform;
    public Transform target;
    public Transform parkingZone;

    private Transform carParent;
    public Transform tempArrow;

    private void Awake()
    {
        if (ArrowTransform == null)
        {
            Debug.LogError("ARROW TRANSFORM IS NULL!!!");
        }

        // GameManager.Instance must already exist during Awake.
        GameManager.Instance.LevelLoaded += HandleLevelLoaded;
        GameManager.Instance.GameFinished += HandleGameFinished;
    }

    private void HandleGameFinished()
    {
        ArrowTransform.parent = null;
        // With no parent, the local position is the world position.
        ArrowTransform.localPosition = new Vector3(5000, 5000, 0);
    }

    private void HandleLevelLoaded()
    {
        var placement = FindObjectOfType(typeof(VehiclePlacement)) as VehiclePlacement;
        parkingZone = placement.gameObject.transform;
        
        ArrowTransform.parent = (FindObjectOfType(typeof(Vehicle)) as Vehicle).transform;
        ArrowTransform.localPosition = new Vector3(0, 0, 0);
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;    
            GameManager.Instance.GameFinished -= HandleGameFinished;
        }
    }

    private void Update()
    {
        if (!WaypointManager.Instance.VisitedAll)
        {
            // While waypoints remain, at least one active visual must exist, or index 0 throws.
            target = WaypointManager.Instance.activeWaypointVisualsInstances[0].transform;

            if (target && ArrowTransform)
            {
                ArrowTransform.LookAt(target);
                // The yaw is negated onto z; for example, a y angle of 90 gives a z angle of -90.
                tempArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, - ArrowTransform.localRotation.eulerAngles.y));
            }
        }
        else
        {
            target = parkingZone;

            if (target && ArrowTransform)
            {
                ArrowTransform.LookAt(target);
                tempArrow.localRotation = Quaternion.Euler(new Vector3(0, 0, -ArrowTransform.localRotation.eulerAngles.y));
            }
        }
    }

    private Transform GetLevelElementRoot(Transform child)
    {
        if (child.parent == null)
        {
            return null;
        }

        var level = child.parent.gameObject.GetComponent<LevelElement>();
        if (level != null)
        {
            return child.parent;
        }

        // Walks up recursively and returns the nearest ancestor holding a LevelElement, never the
        // child itself, or null once it reaches the root.
        return GetLevelElementRoot(child.parent);
    }
}
