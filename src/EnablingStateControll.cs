using UnityEngine;

/// <summary>
/// One child object per state: only the current state's child is active.
/// </summary>
public class EnablingStateControll : StateControll
{
    private void Awake()
    {
        stateCount = transform.childCount;
        ShowState();
    }

    protected override void ShowState()
    {
        for (int i = 0; i < stateCount; i++) {
            transform.GetChild(i).gameObject.SetActive(i == state);
        }
    }
}
