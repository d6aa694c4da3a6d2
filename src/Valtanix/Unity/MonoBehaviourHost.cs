using System;
using UnityEngine;

namespace Valtanix.Unity {
	/// <summary>
	/// Core.MonoBehaviourHost: a behaviour kept across scene loads that runs coroutines for
	/// objects that are not behaviours, tells when the application is paused or resumed, and
	/// passes the phone's back key on to Core.RequestBack.
	/// </summary>
	public class MonoBehaviourHost : MonoBehaviour, ICoroutineHost {
		public event Action<bool> ApplicationPause;

		void Update () {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				global::Core.RequestBack ();
			}
		}

		void OnApplicationPause (bool paused) {
			if (ApplicationPause != null) {
				ApplicationPause (paused);
			}
		}
	}
}
