using System;
using UnityEngine;

namespace Valtanix.Unity {
	/// <summary>
	/// Core.MonoBehaviourHost: a behaviour kept across scene loads that runs coroutines for
	/// objects that are not behaviours, and tells when the application is paused or resumed.
	/// </summary>
	public class MonoBehaviourHost : MonoBehaviour, ICoroutineHost {
		public event Action<bool> ApplicationPause;

		void OnApplicationPause (bool paused) {
			if (ApplicationPause != null) {
				ApplicationPause (paused);
			}
		}
	}
}
