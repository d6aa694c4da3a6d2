// Stand-in for the publisher's plugin manager: ready one frame after start-up, remote parameters only from remote_parameters.json in GAME_DATA_DIR, no redeem codes; panels, leaderboards, adverts and review pages are printed.
using System;
using UnityEngine;

public static class PluginManager
{
	static Runner runner;
	static bool ready, signedIn;
	static Action isReady;

	public static event Action InitInappsSuccessfullEvent;
	public static event Action LoginInGCSuccessfullEvent;
	public static event Action<string, int> GetRewardSuccessEvent;

	/// <summary>Raised once a frame after start-up, when the plugins are ready.</summary>
	public static event Action PluginManagerIsReadyEvent
	{
		add { Wake(); isReady += value; }
		remove { isReady -= value; }
	}

	public static bool IsPluginManagerReady
	{
		get { Wake(); return ready; }
	}

	/// <summary>Starts the plugins on first use after a start of the player; they report ready on the next frame.</summary>
	static void Wake()
	{
		if (runner != null) return;
		ready = false;
		signedIn = false;
		var host = new GameObject("PluginManager") { hideFlags = HideFlags.HideAndDontSave };
		UnityEngine.Object.DontDestroyOnLoad(host);
		runner = host.AddComponent<Runner>();
	}

	class Runner : MonoBehaviour
	{
		void Start()
		{
			ready = true;
			isReady?.Invoke();
		}
	}

	/// <summary>The app is never under the store's review here.</summary>
	public static bool IsInReview() { return false; }

	/// <summary>The value that remote_parameters.json names for the key, or null.</summary>
	public static string GetRemoteParameter(string key) { return PK.RemoteParameters.Get(key); }

	/// <summary>The app ships no local parameters here: always empty.</summary>
	public static string GetLocalParameter(string key) { return string.Empty; }

	/// <summary>Tells the plugins whether a game is on; nothing here depends on it.</summary>
	public static void SetGameState(PMGameState state) { }

	public static void LogEvent(string name) { Debug.Log("PluginManager: event " + name); }

	public static bool GameCenterIsSignedIn() { return signedIn; }

	public static void GameCenterLogIn()
	{
		signedIn = true;
		Debug.Log("PluginManager: signed in to the game centre");
		LoginInGCSuccessfullEvent?.Invoke();
	}

	public static void GameCenterLogOut()
	{
		signedIn = false;
		Debug.Log("PluginManager: signed out of the game centre");
	}

	public static void ShowLeaderboards(LeaderboardTimeScope scope) { Debug.Log("PluginManager: the leaderboards (" + scope + ") would show"); }

	public static void ShowAchievements() { Debug.Log("PluginManager: the achievements would show"); }

	public static void ReportScore(int score, string leaderboard) { Debug.Log("PluginManager: score " + score + " reported to leaderboard " + leaderboard); }

	public static void ShowAdIfPossible() { Debug.Log("PluginManager: an advert would show"); }

	public static void CacheAdWithVariant(string variant) { }

	public static void ShowMoreGames() { Debug.Log("PluginManager: the publisher's other games would show"); }

	public static void OpenSharePanel(string text, Texture2D image, string title)
	{
		Debug.Log("PluginManager: share panel \"" + title + "\": " + text + (image != null ? " with an image of " + image.width + "x" + image.height : string.Empty));
	}

	public static void OpenSharePanel(string[] items, string title) { Debug.Log("PluginManager: share panel \"" + title + "\": " + string.Join(" ", items)); }

	/// <summary>The app's store link; the stand-in has none.</summary>
	public static string GetAppLink() { return string.Empty; }

	public static void DisplayAppReviewPage(string appId) { Debug.Log("PluginManager: the store's review page of app \"" + appId + "\" would open"); }

	/// <summary>Asks for a redeem code; none is ever accepted, so GetRewardSuccessEvent is not raised.</summary>
	public static void GetRewardForCode() { Debug.Log("PluginManager: redeem code panel: no code accepted"); }

	public static void ScheduleGameNotification(string message, DateTime when) { Debug.Log("PluginManager: notification \"" + message + "\" would show at " + when.ToString("u")); }

	public static void ClearGameNotifications() { }

	public static void ClearReceivedLocalNotifications() { }
}
