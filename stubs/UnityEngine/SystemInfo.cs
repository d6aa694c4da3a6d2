// Stand-in for Unity's SystemInfo, Handheld and QualitySettings: a plain phone with 2 GB of memory, two quality levels and no vibration motor.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
		public static string deviceModel { get { return "Stand-in Phone"; } }
		public static string operatingSystem { get { return "Stand-in OS"; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	public static class QualitySettings
	{
		static readonly string[] levels = { "Low", "High" };
		static int level = levels.Length - 1;

		public static string[] names { get { return (string[])levels.Clone(); } }

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, levels.Length - 1); }
	}
}
