/*
 * Base that subscribes to a SwitchButton in Awake; subclasses override the empty handler.
 */
using UnityEngine;

public class SwitchButtonCommand : MonoBehaviour {

    public SwitchButton button;

    protected virtual void Awake()
    {
        // Lookup order: inspector field, this object, then children.
        if (button == null)
        {
            button = GetComponent<SwitchButton>();
        }
        if (button == null)
        {
            button = GetComponentInChildren<SwitchButton>();
        }
        button.StateChange += HandleButtonStateChange;

    }

    protected virtual void HandleButtonStateChange(bool state, SwitchButton button)
    {

    }
}
