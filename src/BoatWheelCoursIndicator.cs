/*
 * Smoothly eases this object's rotation toward wheelTrans's rotation, resetting to identity
 * whenever enabled.
 */
using UnityEngine;

public class BoatWheelCoursIndicator : MonoBehaviour
{
	public Transform wheelTrans;

	public float lerpSpeed = 2f;

	private Transform trans;

	private void Awake ()
	{
		trans = transform;
	}

	private void OnEnable ()
	{
		trans.rotation = Quaternion.identity;
	}

	private void Update ()
	{
		// Lerp clamps t, so long frames snap fully.
		trans.rotation = Quaternion.Lerp (trans.rotation, wheelTrans.rotation, Time.deltaTime * lerpSpeed);
	}
}
