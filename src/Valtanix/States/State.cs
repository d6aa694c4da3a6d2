using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valtanix.States {
	/// <summary>
	/// A state of the application, switched to by its Key. While it is on, its scene (if the state
	/// names one and the build has it) is loaded beside the scenes already there.
	/// </summary>
	public abstract class State {
		bool entered;

		public abstract string Key { get; }

		/// <summary>
		/// The scene loaded while the state is on, or null for none.
		/// </summary>
		protected virtual string SceneName { get { return null; } }

		/// <summary>
		/// Whether the state is on and its scene (if any) has loaded.
		/// </summary>
		public bool IsLoaded { get; private set; }

		internal void Enter (object arg) {
			entered = true;
			IsLoaded = false;
			OnEnter (arg);
			if (SceneName != null && Application.CanStreamedLevelBeLoaded (SceneName)) {
				SceneManager.LoadSceneAsync (SceneName, LoadSceneMode.Additive).completed += operation => Loaded ();
			} else {
				Loaded ();
			}
		}

		void Loaded () {
			if (!entered) {
				return;
			}
			IsLoaded = true;
			OnLoaded ();
		}

		internal void Exit () {
			entered = false;
			IsLoaded = false;
			OnExit ();
			if (SceneName != null && SceneManager.GetSceneByName (SceneName).IsValid ()) {
				SceneManager.UnloadSceneAsync (SceneName);
			}
		}

		/// <summary>
		/// Leaves this state when it is the active sub-state; its parent becomes active again.
		/// </summary>
		public void LeaveSubState () {
			global::Core.States.LeaveSubstate (this);
		}

		protected virtual void OnEnter (object arg) {
		}

		/// <summary>
		/// Called once the state's scene has loaded, or right after OnEnter when it has none.
		/// </summary>
		protected virtual void OnLoaded () {
		}

		protected virtual void OnExit () {
		}

		/// <summary>
		/// Called when a sub-state above this state was left.
		/// </summary>
		protected internal virtual void OnBecameActive () {
		}
	}
}
