/*
 * Handles the back button as a two-press exit: a press more than 5 seconds after the last toast
 * shows a new toast and starts a cloud save sync, a press 0.5 to 5 seconds after it kills the
 * process, and earlier presses are ignored.
 */
using UnityEngine;
using System.Diagnostics;
using Valtanix.UI;
using Valtanix.UI.DefinedWindows;

namespace AndroidStaff
{
	public static class BackButtonManager
	{
		public static bool blockTouche = false;

		public static void Back()
		{
			PerformCloseGame();
		}

		static void PerformCloseGame()
		{
			// timeToastShowed starts at 0, so before any toast the gap is measured from app start.
			float timeAfterPressed = Time.realtimeSinceStartup - timeToastShowed;
			
			if (timeAfterPressed < 0.5f)
			{
				return;
			}

			if (timeAfterPressed > 5.0f)
			{
				ShowExitToast();
				PM.CloudSave.Synchronize();
			}
			else
			{
				AndroidQuit();
			}
		}

		static void AndroidQuit()
		{
			Process.GetCurrentProcess().Kill();
		}

		static void ShowExitToast()
		{
			timeToastShowed = Time.realtimeSinceStartup;
			EtceteraAndroid.showToast(Core.Locale.GetString("TapAgaintoExitGame"));
		}

		private static float timeToastShowed = 0;
	}
}
