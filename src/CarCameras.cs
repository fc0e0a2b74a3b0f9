using UnityEngine;

[ExecuteInEditMode]public class CarCameras : MonoBehaviour
{
    public float distance = 10;
    public float rotationDampening = 4;
    public float targetPositionDampening = 4;
    public float distanceDamping = 5;
    public float pitchAngleMin = -2;
    public float pitchAngleMax = 90;
    public float distanceMin = 5;		//minimum distance to target
    public float distanceMax = 100;		//maximum distance to target
    public float yawAngle;
    public float pitchAngle;
    float currentDistance;
    public Vector3 targetOffset;

    [HideInInspector]public Transform myTransform;
    [HideInInspector]public Transform mtarget;
    public Transform target;
    Quaternion rotation;

    void Start()
    {
        // get the camera transform
        myTransform = transform;
        mtarget = target;
    }


    /// <summary>
    /// Runs after every Update, so the target has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        // if we have a target, then update the camera
        if (target)
        {
            // compute the variables we need this frame
            distance = Mathf.Clamp(distance, distanceMin, distanceMax);
            pitchAngle = ClampAngle(pitchAngle, pitchAngleMin, pitchAngleMax);
            // Lerp clamps its factor to 0..1, so this closes a fixed share of the remaining turn
            // each frame. At 60 fps with dampening 4 that share is about 0.067, and any factor of
            // 1 or more snaps straight to the goal.
            rotation = Quaternion.Lerp(myTransform.rotation, GetTargetRotation(), Time.deltaTime*rotationDampening);
            currentDistance = Mathf.Lerp(currentDistance, distance, distanceDamping * Time.deltaTime);
            
            Vector3 position = new Vector3(0,0,-currentDistance);

            // we now transform the 'currentDistance' to be 'behind' the target, using the rotation that the target has (must ignore 'targetOffset' here)
            Vector3 result = rotation * position + target.position;

            // finally we set the camera's pos and rotation
            myTransform.rotation = rotation;
            myTransform.position = result;
        }
    }


    Quaternion GetTargetRotation()
    {
        // Only the car's heading is followed, so its pitch and roll never tilt the camera.
        // yawAngle is an offset from that heading.
        return Quaternion.Euler(pitchAngle, yawAngle + target.rotation.eulerAngles.y, 0);
    }

    /// <summary>
    /// Wraps by 360 at most once, so -370 becomes -10, which the default limits then clamp to -2.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }


    public void SetInPlaceImmediately()
    {
        // get the distance we want
        currentDistance = distance;

        Vector3 pos = myTransform.position;

        // set our position now
        myTransform.position = pos;
        // and look at target
        if (target)
        {
            // Starting from the goal rotation and the full distance means the easing in LateUpdate
            // has nothing left to close.
            myTransform.rotation = GetTargetRotation();
        }
        LateUpdate();
    }
}
