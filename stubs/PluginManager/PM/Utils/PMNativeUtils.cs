// Stand-in for the plugin manager's native helpers: keeps and prints the advertising consent it is told.
using UnityEngine;

namespace PM.Utils
{
	public static class PMNativeUtils
	{
		static bool consent;

		public static void ConsentChange(bool consent)
		{
			PMNativeUtils.consent = consent;
			Debug.Log("PM: advertising consent " + (consent ? "given" : "withdrawn"));
		}
	}
}
