/*
 * Each instance is one dot of a circular loading spinner. Init places the dot on a circle at its
 * fraction of a full turn. RefreshImage sets its alpha from the spinner's head and tail positions,
 * measured relative to that fraction.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadingFragment : MonoBehaviour
{
	private Image img;

	private float fragmentPercent;

	private Color baseColor;

	private void Awake()
	{
		this.img = base.GetComponent<Image>();
		this.baseColor = this.img.color;
	}

	public void Init(float fragmentPercent, float radius)
	{
		this.fragmentPercent = fragmentPercent;
		RectTransform component = base.GetComponent<RectTransform>();
		// A fragmentPercent of 0.25 with radius 100 lands at about (0, 100), the top of the
		// circle.
		float y = Mathf.Sin(fragmentPercent * 2f * 3.14159274f) * radius;
		float x = Mathf.Cos(fragmentPercent * 2f * 3.14159274f) * radius;
		component.anchoredPosition = new Vector2(x, y);
	}

	public void RefreshImage(float maxPercent, float minPercent, float disparity)
	{
		this.NormalizePercent(ref maxPercent);
		this.NormalizePercent(ref minPercent);
		float a;
		// After shifting, the tail value exceeds the head value only when the dot lies between
		// tail and head. Example: head 0.5, tail 0, dot 0.25 and disparity 0.5 give 0.25 and 0.75,
		// so alpha is 0.25 / 0.5 = 0.5.
		if (minPercent > maxPercent)
		{
			a = maxPercent;
		}
		else
		{
			a = 0f;
		}
		a /= disparity;
		this.baseColor.a = a;
		this.img.color = this.baseColor;
	}

	/// <summary>
	/// Moves percent into this dot's frame and wraps it by one turn at most. Inputs in [0,1] land
	/// in (-1,1) after the shift, so one step brings them back into [0,1].
	/// </summary>
	private void NormalizePercent(ref float percent)
	{
		percent -= this.fragmentPercent;
		if (percent > 1f)
		{
			percent -= 1f;
		}
		else if (percent < 0f)
		{
			percent += 1f;
		}
	}
}
