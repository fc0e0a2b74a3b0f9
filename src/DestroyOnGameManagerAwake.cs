/*
 * Destroys its own GameObject when the GameManager.InstanceInit event fires, unsubscribing first
 * so the handler runs once.
 */
using System;
using UnityEngine;

public class DestroyOnGameManagerAwake : MonoBehaviour
{
    private void Awake()
    {
        GameManager.InstanceInit += this.HandleGameManagerAwake;
    }

	private void OnDestroy()
	{
		GameManager.InstanceInit -= this.HandleGameManagerAwake;
	}

	void HandleGameManagerAwake ()
	{
		Debug.Log ("Game MANAGER AWAKE");
		GameManager.InstanceInit -= this.HandleGameManagerAwake;
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
}
