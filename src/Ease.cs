using System;

/// <summary>
/// Easing curves of the real-time animations (Animator).
/// </summary>
public enum Ease
{
	EaseInExpo,
	EaseOutElastic
}

public static class EaseExtensions
{
	/// <summary>
	/// Maps the time fraction t (0 to 1) to the progress of the animation: 0 at the start, 1 at the
	/// end. The elastic curve overshoots 1 on the way.
	/// </summary>
	public static float Evaluate (this Ease ease, float t)
	{
		if (t <= 0.0f) return 0.0f;
		if (t >= 1.0f) return 1.0f;

		switch (ease)
		{
		case Ease.EaseInExpo:
			return (float)Math.Pow (2.0, 10.0 * (t - 1.0));
		default:
			return (float)(Math.Pow (2.0, -10.0 * t) * Math.Sin ((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
		}
	}
}
