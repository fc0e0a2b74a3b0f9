/*
 * Plays a short press animation when a tap is released on the collider, then acts after a delay.
 * Release raises ButtonDown and shows frame 1; a coroutine waits waitTime seconds of real time,
 * then shows frame 0, calls the base press handling and raises PostDelay. isWaiting blocks further
 * taps while waiting.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ObserverCollider), typeof(BoxCollider))]
public class DelayButton : Button {
	public float waitTime = 0.2f;
	
	protected bool isWaiting = false;
	
	public event System.Action PostDelay;
	
	public event System.Action ButtonDown;

	/// <summary>
	/// Stopping the coroutine here would otherwise leave isWaiting true, so the flag is cleared
	/// too.
	/// </summary>
	protected void OnDisable() {
		StopAllCoroutines();
		isWaiting = false;
	}
	
	public override void HandleColliderTouchUp(ObserverTouch touch){
		if (isWaiting == false && WasGestureTap() && gameObject.active) {
			isWaiting = true;
			OnButtonDown();
			ActionEnable();
			StartCoroutine("WaitAndSwitch");
		}
	}
	
	protected IEnumerator WaitAndSwitch() {
		float waitStart = Time.realtimeSinceStartup;
		
		// Real time is not scaled by Time.timeScale, so the 0.2 s default still passes while the
		// game is paused.
		while (Time.realtimeSinceStartup - waitStart <= waitTime) {
			yield return null;
		}
		
		isWaiting = false;
		ActionDisable();
		PostDelayAction();
	}
	
	protected virtual void PostDelayAction() {
		OnButtonPressed();
		OnPostDelay();
	}
	
	private void OnPostDelay() {
		if (PostDelay != null) {
			PostDelay();
		}
	}
	
	private void OnButtonDown() {
		if (ButtonDown != null) {
			ButtonDown();
		}
	}
	
	protected virtual void ActionEnable() {
		animation.SetFrame(animation.defaultAnimation.name, 1);
	}
	
	protected virtual void ActionDisable() {
		animation.SetFrame(animation.defaultAnimation.name, 0);
	}
}
