/*
 * Puts the game vehicle's rigidbody to sleep 0.2 seconds after the end-game animation starts. It
 * subscribes to AnimationStarted in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class ForceStop : MonoBehaviour {

	// Use this for initialization
	void Start () {

		EndGameAnimation.Instance.AnimationStarted += ForceStopOnEndGame;

	}

	void OnDestroy() {
		if (EndGameAnimation.Instance != null) {
			EndGameAnimation.Instance.AnimationStarted -= ForceStopOnEndGame;
		}
	}
	
	void ForceStopOnEndGame () {

		// The coroutine is started by its string name, so renaming WaitForStop breaks this call.
		StartCoroutine("WaitForStop");

	}

	IEnumerator WaitForStop() {
		yield return new WaitForSeconds(0.2f);
		GameManager.Instance.Vehicle.rigidbody.Sleep();
	}

}
