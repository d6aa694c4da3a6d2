// Stand-in for Unity's Debug: log lines go to the console.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Log calls pass through to the host, and the context object is ignored.
	/// </summary>
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Hosting.Engine.LogException(e); }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Hosting.Engine.Log(type, text);
		}
	}
}
