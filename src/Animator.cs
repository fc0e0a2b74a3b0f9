using System.Collections;
using UnityEngine;

/// <summary>
/// Animations timed with Time.realtimeSinceStartup, so they run while the level is paused
/// (timeScale 0). Global, so it wins over UnityEngine.Animator.
/// </summary>
public static class Animator
{
	/// <summary>
	/// Scales from the current local scale to the target in the given real time, along the ease.
	/// </summary>
	public static IEnumerator ScaleToRealTime (Transform transform, Vector3 targetScale, float time, Ease ease)
	{
		Vector3 startScale = transform.localScale;
		float startTime = Time.realtimeSinceStartup;
		float t = 0.0f;

		while (t < 1.0f)
		{
			yield return null;
			t = time > 0.0f ? (Time.realtimeSinceStartup - startTime) / time : 1.0f;
			transform.localScale = startScale + (targetScale - startScale) * ease.Evaluate (t);
		}
	}

	/// <summary>
	/// Fades the sprite's color from its current one to the target in the given real time.
	/// </summary>
	public static IEnumerator LerpColorRealTime (exSprite sprite, Color targetColor, float time)
	{
		Color startColor = sprite.color;
		float startTime = Time.realtimeSinceStartup;
		float t = 0.0f;

		while (t < 1.0f)
		{
			yield return null;
			t = time > 0.0f ? Mathf.Clamp ((Time.realtimeSinceStartup - startTime) / time, 0.0f, 1.0f) : 1.0f;
			sprite.color = Color.Lerp (startColor, targetColor, t);
		}
	}
}
