using UnityEngine;

/// <summary>
/// Base of the GUI's touchable elements.
/// </summary>
public class ElementGUI : MonoBehaviour
{
}
