using System;
using System.Collections;
using UnityEngine;

namespace Valtanix {
	/// <summary>
	/// Small helpers: delayed calls run on Core.MonoBehaviourHost, so they outlive the caller's scene.
	/// </summary>
	public static class Utils {
		/// <summary>
		/// Calls the action after this many seconds of game time.
		/// </summary>
		public static void InvokeAfter (Action action, float seconds) {
			global::Core.MonoBehaviourHost.StartCoroutine (InvokeAfterWait (new WaitForSeconds (seconds), action));
		}

		/// <summary>
		/// Calls the action after this many seconds of real time, whatever the time scale.
		/// </summary>
		public static void InvokeAfterRealtime (Action action, float seconds) {
			global::Core.MonoBehaviourHost.StartCoroutine (InvokeAfterWait (new WaitForSecondsRealtime (seconds), action));
		}

		public static void InvokeAfterRealtimeRandom (Action action, float minSeconds, float maxSeconds) {
			InvokeAfterRealtime (action, UnityEngine.Random.Range (minSeconds, maxSeconds));
		}

		static IEnumerator InvokeAfterWait (object wait, Action action) {
			yield return wait;
			action ();
		}

		/// <summary>
		/// Maps value from the range [inMin, inMax] onto [outMin, outMax], clamped to the ends.
		/// </summary>
		public static float TransformedLerp (float inMin, float inMax, float outMin, float outMax, float value) {
			return Mathf.Lerp (outMin, outMax, Mathf.InverseLerp (inMin, inMax, value));
		}

		public static bool IsNullOrEmpty (string value) {
			return string.IsNullOrEmpty (value);
		}

		/// <summary>
		/// The colour as RRGGBB, or RRGGBBAA with alpha, as rich-text colour tags take it.
		/// </summary>
		public static string ColorToHex (Color color, bool withAlpha) {
			string hex = ToHexByte (color.r) + ToHexByte (color.g) + ToHexByte (color.b);
			return withAlpha ? hex + ToHexByte (color.a) : hex;
		}

		static string ToHexByte (float channel) {
			return Mathf.RoundToInt (Mathf.Clamp01 (channel) * 255f).ToString ("X2");
		}
	}
}
