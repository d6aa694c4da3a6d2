// Stand-in for LeanTween's tween descriptor: one tween's delay, callbacks and progress.
using System;
using UnityEngine;

public class LTDescr
{
	readonly float time;
	readonly Action begin;
	readonly Action<float> apply;
	float delay, elapsed;
	bool started;
	Action onStart, onComplete;

	internal LTDescr(GameObject target, float time, Action begin, Action<float> apply)
	{
		Target = target;
		this.time = time;
		this.begin = begin;
		this.apply = apply;
	}

	internal GameObject Target { get; private set; }

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }

	/// <summary>Called when the delay is over and the tween starts.</summary>
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	/// <summary>Moves the tween on by this much time; true when it has finished.</summary>
	internal bool Advance(float step)
	{
		if (!started)
		{
			delay -= step;
			if (delay > 1e-4f) return false;
			started = true;
			step = Mathf.Max(0f, -delay);
			begin?.Invoke();
			onStart?.Invoke();
		}
		elapsed += step;
		float done = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		apply(done);
		if (done < 1f - 1e-4f) return false;
		onComplete?.Invoke();
		return true;
	}
}
