// Stand-in for the Etcetera plugin's Android side: a toast is printed.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showToast(string text, bool useShortDuration = false) { Debug.Log("Toast: " + text); }
}
