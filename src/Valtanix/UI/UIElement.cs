using System;
using System.Collections;
using UnityEngine;
using Valtanix.UI.Internal;

namespace Valtanix.UI {
	/// <summary>
	/// Base of everything the hierarchy shows and hides. A show or hide waits in the hierarchy's
	/// queue (unless it skips it), then runs its transition over time (unless it skips it):
	/// WillShow, the transition, Shown and the enable; or the disable, WillHide, the transition and
	/// Hidden. A hidden element's GameObject is inactive.
	/// </summary>
	public abstract class UIElement : MonoBehaviour, IUIElement {
		enum State {
			Hidden,
			Showing,
			Visible,
			Hiding
		}

		/// <summary>
		/// Seconds of game time that a show or hide transition takes.
		/// </summary>
		public const float TransitionTime = 0.25f;

		/// <summary>
		/// Seconds that hiding the element takes.
		/// </summary>
		public float hideTransitionTime { get { return TransitionTime; } }

		/// <summary>
		/// Set on an element that stands active in its scene only to wake with it: it is not shown
		/// at start, and hides itself once the scene has woken.
		/// </summary>
		[HideInInspector]
		public bool hiddenAtStart;

		State state = State.Hidden;
		bool initialized;
		Coroutine transition;
		ShowCallArgs runningShow;
		HideCallArgs runningHide;

		protected UIElement () { }

		public virtual int HierarchyPower { get { return 0; } }
		protected Hierarchy ParentHierarchy { get; set; }

		public bool IsShowing { get { return state == State.Showing; } }
		/// <summary>
		/// From the end of the show to the end of the hide: a hiding element is still visible.
		/// </summary>
		public bool IsVisible { get { return state == State.Visible || state == State.Hiding; } }
		public bool IsHiding { get { return state == State.Hiding; } }
		public bool IsHidden { get { return state == State.Hidden; } }
		public bool IsInTransition { get { return state == State.Showing || state == State.Hiding; } }
		public bool IsEnabled { get; private set; }

		public event Action WillShow;
		public event Action Shown;
		public event Action WillHide;
		public event Action Hidden;
		public event Action Enabled;
		public event Action Disabled;

		public void Show () {
			Show (new ShowCallArgs ());
		}

		public void Hide () {
			Hide (new HideCallArgs ());
		}

		public void HideWithoutTransition () {
			var args = new HideCallArgs ();
			args.SkipTransition = true;
			Hide (args);
		}

		public void Enable () {
			Enable (new EnableCallArgs ());
		}

		protected virtual void Show (ShowCallArgs args) {
			if (state == State.Visible || state == State.Showing) {
				args.Terminate ();
				if (args.FailCallback != null) {
					args.FailCallback ();
				}
				return;
			}

			if (state == State.Hiding) {
				// The show overrides the hide that is running: that hide ends here, unreported.
				args.CausedCallOverride = true;
				StopTransition ();
				var hide = runningHide;
				runningHide = null;
				state = State.Hidden;
				ReleaseQueue (hide != null && hide.HoldsQueue);
			}

			Queue (args.SkipQueue, () => {
				args.HoldsQueue = !args.SkipQueue && ParentHierarchy != null;
				RunExecuteShow (args);
			});
		}

		protected virtual void Hide (HideCallArgs args) {
			if (state == State.Hidden || state == State.Hiding) {
				args.Terminate ();
				if (args.FailCallback != null) {
					args.FailCallback ();
				}
				return;
			}

			if (state == State.Showing) {
				// The hide overrides the show that is running.
				args.CausedCallOverride = true;
				StopTransition ();
				var show = runningShow;
				runningShow = null;
				state = State.Visible;
				ReleaseQueue (show != null && show.HoldsQueue);
			}

			Queue (args.SkipQueue, () => {
				args.HoldsQueue = !args.SkipQueue && ParentHierarchy != null;
				ExecuteHide (args);
			});
		}

		void Queue (bool skipQueue, Action call) {
			if (skipQueue || ParentHierarchy == null) {
				call ();
			} else {
				ParentHierarchy.Enqueue (this, call);
			}
		}

		void ReleaseQueue (bool holdsQueue) {
			if (holdsQueue && ParentHierarchy != null) {
				ParentHierarchy.ReleaseQueue ();
			}
		}

		internal virtual void RunExecuteShow (ShowCallArgs args) {
			if (args.CallWillShow) {
				OnWillShow ();
			}

			ExecuteShow (args);
		}

		internal virtual void ExecuteShow (ShowCallArgs args) {
			if (args.IsTerminated) {
				ShowFailed (args);
				return;
			}

			state = State.Showing;
			runningShow = args;
			gameObject.SetActive (true);
			if (args.SkipTransition || !gameObject.activeInHierarchy) {
				SetTransitionProgress (1f);
				ShowSuccessfull (args);
			} else {
				transition = StartCoroutine (Transition (0f, 1f, () => ShowSuccessfull (args)));
			}
		}

		internal virtual void ShowSuccessfull (ShowCallArgs args) {
			transition = null;
			runningShow = null;
			state = State.Visible;
			OnShown ();
			Enable (new EnableCallArgs ());
			if (args.SuccessCallback != null) {
				args.SuccessCallback ();
			}
			ReleaseQueue (args.HoldsQueue);
		}

		internal virtual void ShowFailed (ShowCallArgs args) {
			if (state == State.Showing) {
				state = State.Hidden;
				gameObject.SetActive (false);
			}
			runningShow = null;
			if (args.FailCallback != null) {
				args.FailCallback ();
			}
			ReleaseQueue (args.HoldsQueue);
		}

		internal virtual void ExecuteHide (HideCallArgs args) {
			if (args.IsTerminated || state != State.Visible) {
				args.Terminate ();
				if (args.FailCallback != null) {
					args.FailCallback ();
				}
				ReleaseQueue (args.HoldsQueue);
				return;
			}

			Disable (new DisableCallArgs ());
			OnWillHide ();
			state = State.Hiding;
			runningHide = args;
			if (args.SkipTransition || !gameObject.activeInHierarchy) {
				SetTransitionProgress (0f);
				HideSuccessfull (args);
			} else {
				transition = StartCoroutine (Transition (1f, 0f, () => HideSuccessfull (args)));
			}
		}

		internal virtual void HideSuccessfull (HideCallArgs args) {
			transition = null;
			runningHide = null;
			state = State.Hidden;
			gameObject.SetActive (false);
			OnHidden ();
			if (args.SuccessCallback != null) {
				args.SuccessCallback ();
			}
			ReleaseQueue (args.HoldsQueue);
		}

		internal virtual void Enable (EnableCallArgs args) {
			if (args.IsTerminated || IsEnabled) {
				return;
			}

			IsEnabled = true;
			OnEnabled ();
		}

		internal virtual void Disable (DisableCallArgs args) {
			if (args.IsTerminated || !IsEnabled) {
				return;
			}

			IsEnabled = false;
			OnDisabled ();
		}

		IEnumerator Transition (float from, float to, Action finished) {
			for (float time = 0f; time < TransitionTime; time += Time.unscaledDeltaTime) {
				SetTransitionProgress (Mathf.Lerp (from, to, time / TransitionTime));
				yield return null;
			}

			SetTransitionProgress (to);
			finished ();
		}

		void StopTransition () {
			if (transition != null) {
				StopCoroutine (transition);
				transition = null;
			}
		}

		/// <summary>
		/// The transition fades the element's CanvasGroup, when it has one.
		/// </summary>
		void SetTransitionProgress (float progress) {
			var group = GetComponent<CanvasGroup> ();
			if (group != null) {
				group.alpha = progress;
			}
		}

		protected virtual void Start () {
			if (hiddenAtStart && IsHidden) {
				gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Called by the hierarchy that takes the element in; the element is initialized once, before
		/// any show.
		/// </summary>
		/// <summary>
		/// Shows an element that its scene holds visible when it loads: at once, outside the queue.
		/// </summary>
		internal void ShowAtStart () {
			var args = new ShowCallArgs ();
			args.SkipQueue = true;
			args.SkipTransition = true;
			Show (args);
		}

		internal void BindToHierarchy (Hierarchy hierarchy, int layer, bool resetWindowPosition) {
			BindToHierarchyInternal (hierarchy, layer, resetWindowPosition);
			if (!initialized) {
				initialized = true;
				Initialize ();
			}
		}

		protected virtual void BindToHierarchyInternal (Hierarchy hierarchy, int layer, bool resetWindowPosition) {
			gameObject.layer = layer;
		}

		protected internal virtual void Initialize () { }

		protected virtual void LogElementEvent (string message) { }

		protected virtual void OnWillShow () {
			if (WillShow != null) {
				WillShow ();
			}
		}

		protected virtual void OnShown () {
			if (Shown != null) {
				Shown ();
			}
		}

		protected virtual void OnWillHide () {
			if (WillHide != null) {
				WillHide ();
			}
		}

		protected virtual void OnHidden () {
			if (Hidden != null) {
				Hidden ();
			}
		}

		protected virtual void OnEnabled () {
			if (Enabled != null) {
				Enabled ();
			}
		}

		protected virtual void OnDisabled () {
			if (Disabled != null) {
				Disabled ();
			}
		}
	}
}
