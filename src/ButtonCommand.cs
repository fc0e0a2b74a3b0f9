using UnityEngine;

/// <summary>
/// Does its work when the Button on the same object is pressed.
/// </summary>
public class ButtonCommand : MonoBehaviour
{
    protected virtual void Awake()
    {
        GetComponent<Button>().ButtonPressed += HandlePressed;
    }

    protected virtual void HandlePressed(Button button)
    {
    }
}
