using UnityEngine;

/// <summary>
/// Does its work once the DelayButton on the same object has waited out its delay.
/// </summary>
public class DelayButtonCommand : MonoBehaviour
{
    protected virtual void Awake()
    {
        GetComponent<DelayButton>().PostDelay += HandlePostDelay;
    }

    protected virtual void HandlePostDelay()
    {
    }
}
