using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valtanix.UI.Internal {
	/// <summary>
	/// The windows of one UI root: registered by key, drawn in the order of their layers, with one
	/// focused window, a history of standard and modal windows (index 0 is the top), the lock that
	/// modal windows hold, and the queue that lets one queued show or hide run at a time.
	/// </summary>
	public class Hierarchy {
		readonly List<Window> windows = new List<Window> ();
		readonly List<Window> renderQueue = new List<Window> ();
		readonly List<IHistoryTrigger> history = new List<IHistoryTrigger> ();
		readonly Queue<KeyValuePair<UnityEngine.Object, Action>> calls = new Queue<KeyValuePair<UnityEngine.Object, Action>> ();
		bool queueBusy;
		UnityEngine.Object queueHolder;
		int locks;
		IFocusable focused;
		IHistoryTrigger transitionBase;
		IHistoryTrigger transitionTarget;

		public event Action<IHistoryTrigger, IHistoryTrigger> TransitionWillStart;
		public event Action<IHistoryTrigger, IHistoryTrigger> TransitionEnded;

		public IEnumerable<Window> Windows { get { return windows; } }

		public IFocusable Focused { get { return focused; } }

		public IHistoryTrigger TopHistoryWindow { get { return history.Count > 0 ? history[0] : null; } }

		/// <summary>
		/// Whether a window of the history lies under the top one, for a step back to show.
		/// </summary>
		public bool CanStepBack { get { return history.Count > 1; } }

		public bool IsLockedByModal { get { return locks > 0; } }

		/// <summary>
		/// Takes a window in: it is then found by key, drawn and shown through this hierarchy.
		/// </summary>
		public void Bind (Window window, int layer) {
			window.BindToHierarchy (this, layer, false);
		}

		public void AssignWindow (Window window) {
			if (!windows.Contains (window)) {
				windows.Add (window);
				renderQueue.Add (window);
			}
			if (window.Canvas == null) {
				window.Canvas = window.GetComponentInParent<Canvas> ();
			}
		}

		public bool IsValidWindowKey (string key) {
			return !string.IsNullOrEmpty (key) && !windows.Any (w => w.Key == key);
		}

		public void DropWindow (Window window, Action callback = null) {
			RemoveWindowFromHistory (window as IHistoryTrigger);
			windows.Remove (window);
			renderQueue.Remove (window);
			if (focused == window as IFocusable) {
				focused = null;
			}
			((IHierarchyManagedWindow)window).DropInternal (callback);
		}

		/// <summary>
		/// Forgets the windows whose objects were destroyed, as when their scene unloads, and frees
		/// the queue from a show or hide that their destruction cut off.
		/// </summary>
		public void RemoveDestroyedWindows () {
			foreach (var window in windows.Where (w => w == null).ToList ()) {
				RemoveWindowFromHistory (window as IHistoryTrigger);
				windows.Remove (window);
				renderQueue.Remove (window);
				if (ReferenceEquals (focused, window)) {
					focused = null;
				}
			}
			if (queueBusy && queueHolder == null) {
				ReleaseQueue ();
			}
		}

		public Window GetWindow (string key) {
			return windows.FirstOrDefault (w => w != null && w.Key == key);
		}

		public void UpdateRenderQueue (Window window) {
			renderQueue.Remove (window);
			// Ordered by layer, then offset; the given window goes on top of its equals. Compared
			// as longs, since some layers are near int.MaxValue.
			long order = (long)window.RenderLayer * 1000 + window.RenderOffset;
			int index = renderQueue.FindIndex (w => w != null && (long)w.RenderLayer * 1000 + w.RenderOffset > order);
			renderQueue.Insert (index < 0 ? renderQueue.Count : index, window);
			for (int i = 0; i < renderQueue.Count; i++) {
				if (renderQueue[i] != null) {
					renderQueue[i].transform.SetSiblingIndex (i);
				}
			}
		}

		public void NotifyWindowWillShow (Window window) { }

		public void NotifyWindowWillHide (Window window) { }

		public void WindowWasShown (Window window) { }

		public void WindowWasHidden (Window window) { }

		public void WindowWasEnabled (Window window) { }

		public void WindowWasDisabled (Window window) { }

		public void Focus (IFocusable window) {
			if (focused == window) {
				return;
			}

			var previous = focused;
			focused = window;
			if (previous != null) {
				previous.Unfocus ();
			}
			window.Focus ();
		}

		/// <summary>
		/// Unfocuses the window; if it had the focus, the topmost visible focusable window takes it.
		/// </summary>
		public void Unfocus (IFocusable window) {
			window.Unfocus ();
			if (focused != window) {
				return;
			}

			focused = null;
			for (int i = renderQueue.Count - 1; i >= 0; i--) {
				var candidate = renderQueue[i] as FocusableWindow;
				if (candidate != null && !ReferenceEquals (candidate, window) && candidate.IsVisible && !candidate.IsHiding) {
					Focus (candidate);
					return;
				}
			}
		}

		public void Lock () {
			locks++;
			if (locks > 1) {
				return;
			}

			foreach (var window in windows.ToList ()) {
				if (window != null && window.IsEnabled && !(window is ModalWindow)) {
					var args = new DisableCallArgs ();
					args.CallType = EnableCallType.UiLock;
					window.Disable (args);
				}
			}
		}

		/// <summary>
		/// When the last lock goes, the windows that the lock kept down are enabled again: huds and
		/// free windows, and the top of the history.
		/// </summary>
		public void Unlock () {
			if (locks == 0) {
				return;
			}

			locks--;
			if (locks > 0) {
				return;
			}

			foreach (var window in windows.ToList ()) {
				if (window == null || !window.IsVisible || window.IsHiding || window.IsEnabled) {
					continue;
				}

				var trigger = window as IHistoryTrigger;
				if (trigger == null || GetHistoryPosition (trigger) == 0) {
					window.Enable (new EnableCallArgs ());
				}
			}
		}

		internal void Enqueue (UnityEngine.Object owner, Action call) {
			calls.Enqueue (new KeyValuePair<UnityEngine.Object, Action> (owner, call));
			RunNext ();
		}

		internal void ReleaseQueue () {
			queueBusy = false;
			RunNext ();
		}

		void RunNext () {
			while (!queueBusy && calls.Count > 0) {
				var call = calls.Dequeue ();
				if (call.Key != null) {
					queueBusy = true;
					queueHolder = call.Key;
					call.Value ();
				}
			}
		}

		public void RegisterHistoryTriggerShow (IHistoryTrigger window, Action proceed, Action fail) {
			var previousTop = TopHistoryWindow;
			if (previousTop == window) {
				// Already the top: it comes back as the history's own transition goes on.
				proceed ();
				return;
			}

			history.Remove (window);
			history.Insert (0, window);
			StartTransition (previousTop, window);
			if (previousTop == null) {
				proceed ();
			} else {
				previousTop.ReactOnShowCall (window, proceed, fail);
			}
		}

		public int GetHistoryPosition (IHistoryTrigger window) {
			return window == null ? -1 : history.IndexOf (window);
		}

		public void RemoveWindowFromHistory (IHistoryTrigger window) {
			if (window != null) {
				history.Remove (window);
			}
		}

		/// <summary>
		/// A window that the history hides to make room stays in it; one that hides itself leaves,
		/// and when it was the top, the window under it comes back.
		/// </summary>
		public void HistoryTriggerHide (IHistoryTrigger window, HideCallArgs args) {
			if (args.callType == CallType.History) {
				return;
			}

			int position = GetHistoryPosition (window);
			if (position < 0) {
				return;
			}

			history.RemoveAt (position);
			if (position == 0 && history.Count > 0 && args.TriggerHierarchyEvents) {
				var newTop = history[0];
				StartTransition (window, newTop);
				newTop.ReactOnHideCall (window);
			}
		}

		/// <summary>
		/// Ends the running transition when its target has shown, or when the window that left has
		/// hidden and the target under it was already visible.
		/// </summary>
		public void HistoryTransitionFinished (IHistoryTrigger window) {
			if (transitionTarget == null) {
				return;
			}

			bool ended = window == transitionTarget
				|| (window == transitionBase && transitionTarget.IsVisible && !transitionTarget.IsShowing);
			if (!ended) {
				return;
			}

			var from = transitionBase;
			var to = transitionTarget;
			transitionBase = null;
			transitionTarget = null;
			if (TransitionEnded != null) {
				TransitionEnded (from, to);
			}
		}

		public void RebuildWindowHistory (IHistoryTrigger window) {
			history.Clear ();
			history.Add (window);
		}

		void StartTransition (IHistoryTrigger from, IHistoryTrigger to) {
			transitionBase = from;
			transitionTarget = to;
			if (TransitionWillStart != null) {
				TransitionWillStart (from, to);
			}
		}
	}
}
