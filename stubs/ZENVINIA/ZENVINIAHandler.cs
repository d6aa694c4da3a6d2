// Stand-in for the online service's entry point: ready as soon as it starts, scores find no server, and WeekEnded follows the date.
using System;
using System.Collections;
using UnityEngine;
using ZENVINIA;

public static class ZENVINIAHandler
{
	static MonoBehaviour host;
	static Action initialized;

	/// <summary>Raised when the service has started; a handler added after that is called at once.</summary>
	public static event Action ZENVINIAInitializedEvent
	{
		add
		{
			initialized += value;
			if (IsInitialized()) value();
		}
		remove { initialized -= value; }
	}

	/// <summary>Raised when the date enters a new week.</summary>
	public static event Action WeekEnded;

	/// <summary>Whether the service has started since this start of the game.</summary>
	public static bool IsInitialized()
	{
		return host != null && host == Core.MonoBehaviourHost;
	}

	/// <summary>Starts the service once per start of the game and watches the week.</summary>
	public static void Init()
	{
		if (IsInitialized()) return;
		host = Core.MonoBehaviourHost;
		host.StartCoroutine(WatchWeek());
		if (initialized != null) initialized();
	}

	/// <summary>Reports a score to the ranking of the category; null is the main ranking.</summary>
	public static void ReportScore(int score, string data, string tag, string category)
	{
		Client.Instance.ReportScoreRequest(category, score, data);
	}

	/// <summary>Adds the score to the player's total in the additive ranking.</summary>
	public static void ReportAdditiveHighscore(int score)
	{
		Client.Instance.ReportScoreRequest("additive", score, null);
	}

	static IEnumerator WatchWeek()
	{
		int week = MultiplayerState.week;
		while (true)
		{
			yield return new WaitForSecondsRealtime(1f);
			if (MultiplayerState.week != week)
			{
				week = MultiplayerState.week;
				if (WeekEnded != null) WeekEnded();
			}
		}
	}
}
