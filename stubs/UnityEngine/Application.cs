// Stand-in for Unity's Application: a desktop player whose data folder is GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Application values here are either fixed or set by the host, where Unity reads them from the
	/// device and the build.
	/// </summary>
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hexgame");
				return dir;
			}
		}
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string productName { get { return "Hex"; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Whether the network is there; the host may turn it off.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static event Action<string, string, LogType> logMessageReceived;

		static Application()
		{
			Hosting.Engine.Logged += (type, text) => logMessageReceived?.Invoke(text, string.Empty, type);
		}

		/// <summary>Whether the build has a scene of this name.</summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Hosting.Builders.Scene(levelName).Item2 != null; }

		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit() { Debug.Log("Application.Quit"); Hosting.Engine.QuitRequested = true; }
	}
}
