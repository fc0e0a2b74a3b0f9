using UnityEngine;

/// <summary>
/// The high-score animation along the screen edges; EndScreen holds it as an inspector field only.
/// </summary>
public class ScreenEdgeAnimation : MonoBehaviour
{
}
