// Stand-in for Unity's SystemInfo and QualitySettings: a plain phone with 2 GB of memory and two quality levels.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 2048; } }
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
