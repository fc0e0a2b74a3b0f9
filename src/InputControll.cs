using UnityEngine;

/// <summary>
/// An on-screen driving control; Value is what it reads now (0..1, or -1..1 for steering).
/// </summary>
public class InputControll : MonoBehaviour
{
	public float Value { get; protected set; }
}
