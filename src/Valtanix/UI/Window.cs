/*
 * Base for hierarchy-managed windows. A window binds to a Hierarchy and reports each lifecycle
 * step (will show, will hide, shown, hidden, enabled, disabled) to it. It also mirrors the enabled
 * state onto its required CanvasGroup: interaction is off after Initialize and is switched on by
 * enable and off by disable, so a window can be visible yet not clickable. Enable is refused while
 * a modal locks the hierarchy, unless the args mark this window as top modal or override the lock.
 * Key changes raise KeyChanged with the old and new key.
 */
using System;
using UnityEngine;
using Valtanix.UI.Internal;

namespace Valtanix.UI {
	/// <summary>
	/// Base behaviour for Windows.
	/// </summary>
	[RequireComponent (typeof (CanvasGroup))]
	public abstract class Window : UIElement, IWindow, IHierarchyManagedWindow {
		[HideInInspector]
		public string alternativeCanvas = string.Empty;

		[HideInInspector]
		public string groupIdentifier = string.Empty;

		[SerializeField, HideInInspector, HighlightIfNullOrEmpty]
		protected string key = string.Empty;

		protected CanvasGroup CanvasGroup { get; private set; }

		protected Window () : base () { }

		public event Action<string, string> KeyChanged;

		public string Key { get { return key; } }
		public Canvas Canvas { get; set; }
		public string SourceScene { get; set; }
		public virtual string Group { get { return groupIdentifier; } }
		public virtual int RenderOffset { get { return 0; } }
		public override int HierarchyPower { get { return 1; } }
		/// <summary>
		/// Subclasses override this; HudWindow computes hudLayer*2+1, so OverModal gives 5, above
		/// ModalWindow's 4.
		/// </summary>
		public virtual int RenderLayer { get { return 0; } }

		public void Drop (Action callback) {
			LogElementEvent ("Drop requested.");
			ParentHierarchy.DropWindow (this, callback);
		}

		internal override void Enable (EnableCallArgs args) {
			LogElementEvent ("Enable requested");
			// Example: while a ModalWindow is open, a FreeWindow's enable is terminated, but the
			// top ModalWindow sets IsTopModal and an OverModal HudWindow sets
			// OverrideHierarchyLock, so both pass.
			if (!args.OverrideHierarchyLock && ParentHierarchy != null && ParentHierarchy.IsLockedByModal && !args.IsTopModal) {
				LogElementEvent ("Enable could not be executed because of current hierarchy state.");
				args.Terminate ();
				return;
			}

			base.Enable (args);
		}

		protected override void OnWillShow () {
			// The render queue is updated before the will-show notifications go out.
			ParentHierarchy.UpdateRenderQueue (this);
			base.OnWillShow ();
			ParentHierarchy.NotifyWindowWillShow (this);
			LogElementEvent ("Will show");
		}

		protected override void OnWillHide () {
			base.OnWillHide ();
			ParentHierarchy.NotifyWindowWillHide (this);
			LogElementEvent ("Will hide");
		}

		protected override void OnShown () {
			base.OnShown ();
			if (ParentHierarchy != null) {
				ParentHierarchy.WindowWasShown (this);
			}
			LogElementEvent ("Shown");
		}

		protected override void OnHidden () {
			// The hierarchy is told before the base hidden handling runs, which is the reverse of
			// the order used in OnShown.
			if (ParentHierarchy != null) {
				ParentHierarchy.WindowWasHidden (this);
			}
			base.OnHidden ();
			LogElementEvent ("Hidden");
		}

		protected override void OnEnabled () {
			if (CanvasGroup != null) {
				CanvasGroup.interactable = true;
				CanvasGroup.blocksRaycasts = true;
			}

			if (ParentHierarchy != null) {
				ParentHierarchy.WindowWasEnabled (this);
			}
			base.OnEnabled ();
			LogElementEvent ("Enabled");
		}

		protected override void OnDisabled () {
			if (CanvasGroup != null) {
				CanvasGroup.interactable = false;
				CanvasGroup.blocksRaycasts = false;
			}
			if (ParentHierarchy != null) {
				ParentHierarchy.WindowWasDisabled (this);
			}
			base.OnDisabled ();
			LogElementEvent ("Disabled");
		}

		public virtual void SetKey (string newKey) {
			// An invalid key is ignored without any event; SetKeyInternal below skips both this
			// validation and the log.
			if (!ParentHierarchy.IsValidWindowKey (newKey)) {
				return;
			}

			var oldKey = key;
			key = newKey;
			if (KeyChanged != null) {
				KeyChanged (oldKey, newKey);
			}

			LogElementEvent ("New key set");
		}

		protected internal void SetKeyInternal (string newKey) {
			var oldKey = key;
			key = newKey;
			if (KeyChanged != null) {
				KeyChanged (oldKey, newKey);
			}
		}

		protected internal override void Initialize () {
			base.Initialize ();
			CanvasGroup = GetComponent<CanvasGroup> ();
			CanvasGroup.interactable = false;
			CanvasGroup.blocksRaycasts = false;
		}

		protected sealed override void BindToHierarchyInternal (Hierarchy hierarchy, int layer, bool resetWindowPosition) {
			SourceScene = gameObject.scene.name;
			// ParentHierarchy is set only after the base binding, and AssignWindow is called with
			// it right after.
			base.BindToHierarchyInternal (hierarchy, layer, resetWindowPosition);
			ParentHierarchy = hierarchy;
			ParentHierarchy.AssignWindow (this);
			if (resetWindowPosition) {
				transform.localPosition = Vector3.zero;
			}
		}

		protected sealed override void LogElementEvent (string message) {
			Log.InfoFormat ("[ui] Window '{0}' -- {1}", key, message);
		}

		void IHierarchyManagedWindow.DropInternal (Action callback) {
			var args = new HideCallArgs ();
			// The same callback is attached to success and failure, so the caller hears back
			// either way; with TriggerHierarchyEvents off, no history transition is reported.
			args.SkipQueue = true;
			args.TriggerHierarchyEvents = false;
			args.SuccessCallback += callback;
			args.FailCallback += callback;
			Hide (args);
		}
	}
}
