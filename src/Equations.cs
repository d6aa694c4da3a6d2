using UnityEngine;

/// <summary>
/// Easing equations in the (t, b, c, d) form: time, start value, change and duration.
/// </summary>
public static class Equations
{
	/// <summary>
	/// The eased value at time t of a change from b to b + c over d. t is clamped to [0, d], since
	/// callers pass a time past the end on the last frame; Back overshoots on the way.
	/// </summary>
	public static float ChangeFloat(float t, float b, float c, float d, Ease ease)
	{
		if (d <= 0f)
		{
			return b + c;
		}
		t = Mathf.Clamp(t, 0f, d) / d;
		switch (ease)
		{
			case Ease.EaseOutQuart:
				t -= 1f;
				return -c * (t * t * t * t - 1f) + b;
			case Ease.EaseOutQuint:
				t -= 1f;
				return c * (t * t * t * t * t + 1f) + b;
			case Ease.EaseInOutQuart:
				t *= 2f;
				if (t < 1f)
				{
					return c / 2f * t * t * t * t + b;
				}
				t -= 2f;
				return -c / 2f * (t * t * t * t - 2f) + b;
			case Ease.EaseOutBack:
				const float s = 1.70158f;
				t -= 1f;
				return c * (t * t * ((s + 1f) * t + s) + 1f) + b;
			case Ease.EaseOutBounce:
				return c * Bounce(t) + b;
			default:
				return c * t + b;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
