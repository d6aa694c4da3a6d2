/*
 * Drives the spinner. Init spaces the fragments evenly around the circle. Each frame the head
 * advances by rotationSpeed turns per second, and the tail is kept disparity behind it in the
 * rotation direction. Both values go to every fragment so it can recompute its alpha.
 */
using UnityEngine;

public class LoadingHandler : MonoBehaviour
{
	private float maxPercent;

	private float minPercent;

	private float direction;

	public LoadingFragment[] fragments;

	public float radius = 100f;

	public float rotationSpeed = 1f;

	public float disparity = 0.5f;

	private void Start()
	{
		this.Init();
	}

	private void Update()
	{
		this.maxPercent += this.rotationSpeed * Time.deltaTime;
		this.minPercent = this.maxPercent - this.disparity * this.direction;
		this.NormalizePercent(ref this.maxPercent);
		this.NormalizePercent(ref this.minPercent);
		this.RefreshImages();
	}

	private void Init()
	{
		// With 8 fragments each one gets 0.125 of a turn, placed at 0, 0.125 and so on up to
		// 0.875. With an empty array the share is infinite, but the loop runs zero times.
		float fragmentShare = 1f / this.fragments.Length;
		this.maxPercent = 0f;
		for (int i = 0; i < this.fragments.Length; i++)
		{
			this.fragments[i].Init(this.maxPercent, this.radius);
			this.maxPercent += fragmentShare;
		}
		this.maxPercent = 0f;
		// direction is read only here, so the tail side is fixed by the sign rotationSpeed has at
		// Start.
		this.direction = Mathf.Sign(this.rotationSpeed);
		this.minPercent = this.maxPercent - this.disparity * this.direction;
		this.NormalizePercent(ref this.minPercent);
		this.RefreshImages();
	}

	private void RefreshImages()
	{
		for (int i = 0; i < this.fragments.Length; i++)
		{
			this.fragments[i].RefreshImage(this.maxPercent, this.minPercent, this.disparity);
		}
	}

	/// <summary>
	/// Wraps by one turn at most. Values stay in [0,1] only while each frame's step and the
	/// disparity are each no more than one turn.
	/// </summary>
	private void NormalizePercent(ref float percent)
	{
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
