// Stand-in for the LeanTween library: tweens a value, a scale, a turn or a move over game time, run by a hidden object made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;

public static class LeanTween
{
	static Runner runner;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	/// <summary>Counts from one number to the other and hands each value to the callback.</summary>
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(new LTDescr(gameObject, time, null, t => callOnUpdate(Mathf.LerpUnclamped(from, to, t))));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var from = Vector3.zero;
		return Add(new LTDescr(gameObject, time, () => from = gameObject.transform.localScale, t => gameObject.transform.localScale = Vector3.LerpUnclamped(from, to, t)));
	}

	/// <summary>Turns the object's local angles, each on its own, to the given ones.</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		var from = Vector3.zero;
		return Add(new LTDescr(gameObject, time, () => from = gameObject.transform.localEulerAngles, t => gameObject.transform.localEulerAngles = Vector3.LerpUnclamped(from, to, t)));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		float from = 0f;
		return Add(new LTDescr(gameObject, time, () => from = gameObject.transform.localPosition.x, t =>
		{
			var p = gameObject.transform.localPosition;
			p.x = Mathf.LerpUnclamped(from, to, t);
			gameObject.transform.localPosition = p;
		}));
	}

	static LTDescr Add(LTDescr tween)
	{
		if (runner == null)
		{
			tweens.Clear();
			var host = new GameObject("LeanTween") { hideFlags = HideFlags.HideAndDontSave };
			UnityEngine.Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<Runner>();
		}
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Advances every tween by one frame of game time; a tween whose object is gone is dropped.</summary>
	class Runner : MonoBehaviour
	{
		void Update()
		{
			foreach (var tween in tweens.ToArray())
			{
				bool finished = true;
				if (tween.Target != null) Messages.Guard(() => finished = tween.Advance(Time.deltaTime));
				if (finished) tweens.Remove(tween);
			}
		}
	}
}
