using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coins or gems flying, one after another, from where a reward was won to the currency they go
/// to. The flight's progress, 0 to 1, is reported on eventAnimCoinsProgress.
/// </summary>
public class RewardAnimation : MonoBehaviour
{
	public enum eRewardType
	{
		Coins,
		Gems
	}

	public GameObject coinPrefab;
	public GameObject gemPrefab;
	/// <summary>
	/// Seconds between two icons setting off.
	/// </summary>
	public float interval = 0.05f;

	public event Action<float> eventAnimCoinsProgress;

	private readonly List<GameObject> flying = new List<GameObject>();
	private Coroutine running;

	/// <summary>
	/// Each icon flies for the given time; an animation still running is ended first.
	/// </summary>
	public void StartAnimation(eRewardType type, float flightTime, int count, Transform from, Transform to)
	{
		EndAnimation();
		GameObject prefab = type == eRewardType.Coins ? coinPrefab : gemPrefab;
		if (prefab == null || !isActiveAndEnabled)
		{
			return;
		}
		running = StartCoroutine(Animate(prefab, flightTime, Mathf.Max(1, count), from, to));
	}

	/// <summary>
	/// Stops the flight and takes away the icons still flying.
	/// </summary>
	public void EndAnimation()
	{
		if (running != null)
		{
			StopCoroutine(running);
			running = null;
		}
		foreach (GameObject icon in flying)
		{
			if (icon != null)
			{
				bTween.instance.Stop(icon);
				PrefabsFactory.Destroy(icon);
			}
		}
		flying.Clear();
	}

	private IEnumerator Animate(GameObject prefab, float flightTime, int count, Transform from, Transform to)
	{
		float total = flightTime + interval * (count - 1);
		float nextStart = 0f;
		int started = 0;
		for (float t = 0f; t < total; t += Time.deltaTime)
		{
			while (started < count && t >= nextStart)
			{
				Launch(prefab, flightTime, from.position, to.position);
				started++;
				nextStart += interval;
			}
			Progress(t / total);
			yield return null;
		}
		foreach (GameObject icon in flying)
		{
			PrefabsFactory.Destroy(icon);
		}
		flying.Clear();
		running = null;
		Progress(1f);
	}

	private void Launch(GameObject prefab, float flightTime, Vector3 start, Vector3 end)
	{
		GameObject icon = PrefabsFactory.Instantiate(prefab, transform);
		icon.transform.position = start;
		icon.transform.localScale = Vector3.one;
		int id = bTween.instance.MoveTo(icon.transform, end, flightTime, false, bTween.eLoopType.None, Ease.EaseInOutQuart);
		bTween.instance.RegisterID(icon, id);
		flying.Add(icon);
	}

	private void Progress(float progress)
	{
		if (eventAnimCoinsProgress != null)
		{
			eventAnimCoinsProgress(progress);
		}
	}
}
