using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valtanix.UI;
using Valtanix.UI.Internal;

public static partial class Core {
	/// <summary>
	/// The window system: one hierarchy holds the windows of the framework's UI root and of every
	/// loaded scene, found by their keys. A window that is active in its scene when the scene loads
	/// starts shown; one asked for while no loaded scene has it shows if the next scene brings it.
	/// </summary>
	public static class UI {
		const string RootResource = "Valtanix/UIRoot";

		static Hierarchy hierarchy;
		static string awaitedKey;

		public static event Action<IHistoryTrigger, IHistoryTrigger> TransitionWillStart;
		public static event Action<IHistoryTrigger, IHistoryTrigger> TransitionEnded;

		/// <summary>
		/// The camera that renders the UI canvases.
		/// </summary>
		public static Camera Camera { get; private set; }

		/// <summary>
		/// The layer of UI objects.
		/// </summary>
		public static int Layer { get { return 5; } }

		internal static Hierarchy Hierarchy { get { return hierarchy; } }

		internal static void Setup () {
			hierarchy = new Hierarchy ();
			hierarchy.TransitionWillStart += (from, to) => {
				if (TransitionWillStart != null) {
					TransitionWillStart (from, to);
				}
			};
			hierarchy.TransitionEnded += (from, to) => {
				if (TransitionEnded != null) {
					TransitionEnded (from, to);
				}
			};
			var root = UnityEngine.Object.Instantiate (Resources.Load<GameObject> (RootResource));
			root.name = "UI";
			UnityEngine.Object.DontDestroyOnLoad (root);
			Camera = root.GetComponentInChildren<Camera> (true);
			SceneManager.sceneLoaded -= SceneLoaded;
			SceneManager.sceneLoaded += SceneLoaded;
			SceneManager.sceneUnloaded -= SceneUnloaded;
			SceneManager.sceneUnloaded += SceneUnloaded;
			Bind (root);
			foreach (var scene in Enumerable.Range (0, SceneManager.sceneCount).Select (SceneManager.GetSceneAt)) {
				SceneLoaded (scene, LoadSceneMode.Additive);
			}
		}

		static void SceneLoaded (Scene scene, LoadSceneMode mode) {
			foreach (var go in scene.GetRootGameObjects ()) {
				Bind (go);
			}
			var awaited = awaitedKey == null ? null : hierarchy.GetWindow (awaitedKey);
			awaitedKey = null;
			if (awaited != null) {
				awaited.Show ();
			}
		}

		static void SceneUnloaded (Scene scene) {
			hierarchy.RemoveDestroyedWindows ();
		}

		/// <summary>
		/// Binds every new window first, then shows those that are active, so a window shown at
		/// start finds the windows of its scene.
		/// </summary>
		static void Bind (GameObject root) {
			var windows = root.GetComponentsInChildren<Window> (true).Where (window => !hierarchy.Windows.Contains (window)).ToList ();
			var shown = windows.Where (window => window.gameObject.activeInHierarchy && !window.hiddenAtStart).ToList ();
			foreach (var window in windows) {
				hierarchy.Bind (window, Layer);
			}
			foreach (var window in shown) {
				window.ShowAtStart ();
			}
		}

		public static IWindow GetWindow (string key) {
			return hierarchy.GetWindow (key);
		}

		public static T GetWindow<T> () where T : class {
			return hierarchy.Windows.OfType<T> ().FirstOrDefault ();
		}

		public static void ShowWindow (string key) {
			var window = hierarchy.GetWindow (key);
			if (window == null) {
				Log.Warning ("[ui] No window with key " + key + " yet; it shows if the next scene brings it");
				awaitedKey = key;
				return;
			}
			window.Show ();
		}

		public static void HideWindow (string key) {
			var window = hierarchy.GetWindow (key);
			if (window != null) {
				window.Hide ();
			}
		}

		public static IWindow GetCurrentFocusedWindow () {
			return hierarchy.Focused as IWindow;
		}

		public static void HideCurrentFocusedWindow () {
			var window = hierarchy.Focused as IWindow;
			if (window != null) {
				window.Hide ();
			}
		}

		public static IWindow GetTopHistoryWindow () {
			return hierarchy.TopHistoryWindow;
		}

		public static void DropWindowsFromGroup (string group) {
			foreach (var window in hierarchy.Windows.Where (w => w.Group == group).ToList ()) {
				window.Drop (null);
			}
		}

		/// <summary>
		/// The windows that the framework's UI root brings.
		/// </summary>
		public static class DefinedWindows {
			/// <summary>
			/// Names the dialog's type here, so that its static Show and ButtonPressed are reached as
			/// Core.UI.DefinedWindows.MessageDialog.
			/// </summary>
			public abstract class MessageDialog : Valtanix.UI.DefinedWindows.MessageDialog { }

			public static Valtanix.UI.DefinedWindows.LoadingWindow LoadingWindow {
				get { return GetWindow<Valtanix.UI.DefinedWindows.LoadingWindow> (); }
			}

			public static Valtanix.UI.DefinedWindows.ActivityWindow ActivityWindow {
				get { return GetWindow<Valtanix.UI.DefinedWindows.ActivityWindow> (); }
			}
		}
	}
}
