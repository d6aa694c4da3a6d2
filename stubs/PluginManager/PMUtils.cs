// Stand-in for the plugin manager's helpers: a wait in real time as a coroutine.
using System.Collections;
using UnityEngine;

public static class PMUtils
{
	public static IEnumerator WaitForSecondsRealTime(float seconds)
	{
		yield return new WaitForSecondsRealtime(seconds);
	}
}
