using UnityEngine;

/// <summary>
/// The framework's log: each level goes to the matching Debug call.
/// </summary>
public static class Log {
	public static void Info (object message) {
		Debug.Log (message);
	}

	public static void Info (object message, Object context) {
		Debug.Log (message, context);
	}

	public static void InfoFormat (string format, params object[] args) {
		Debug.LogFormat (format, args);
	}

	public static void Warning (object message) {
		Debug.LogWarning (message);
	}

	public static void Error (object message) {
		Debug.LogError (message);
	}
}
