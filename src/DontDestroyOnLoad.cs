/*
 * Keeps this GameObject alive across scene loads once Awake runs.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	private void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}
}
