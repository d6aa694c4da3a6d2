using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Valtanix.UI.Internal;

namespace Valtanix.UI {
	/// <summary>
	/// <c>FocusableWindow</c> is the base class for windows that supports 'Focus' concept.
	/// Current focused window renders over the other windows of its layer within the same hierarchy.
	/// Current window is focused by clicking on it.
	/// </summary>
	public abstract class FocusableWindow : Window, IFocusable, IPointerDownHandler {
		protected FocusableWindow () { }
		public override int RenderLayer { get { return 2; } }
		/// <summary>
		/// A focused window draws one step above unfocused windows on the same layer.
		/// </summary>
		public override int RenderOffset { get { return IsFocused ? 1 : 0; } }
		public bool IsFocused { get; private set; }
		public event Action Focused;
		public event Action Unfocused;
		public override int HierarchyPower { get { return 2; } }

		/// <summary>
		/// Clicks are ignored while a transition runs, so focus cannot move mid show or hide.
		/// </summary>
		public void OnPointerDown (PointerEventData eventData) {
			if (IsFocused || IsInTransition) {
				return;
			}

			ParentHierarchy.Focus (this);
		}

		/// <summary>
		/// Focus is taken before the base show, so the render queue already places this window on
		/// top.
		/// </summary>
		internal override void ExecuteShow (ShowCallArgs args) {
			if (!IsFocused) {
				ParentHierarchy.Focus (this);
			}

			base.ExecuteShow (args);
		}

		/// <summary>
		/// Only unfocuses when the args ask for it; StandardWindow clears this flag and unfocuses
		/// in OnHidden instead.
		/// </summary>
		internal override void ExecuteHide (HideCallArgs args) {
			if (IsFocused && args.unfocusAtStart) {
				ParentHierarchy.Unfocus (this);
			}

			base.ExecuteHide (args);
		}

		void IFocusable.Focus () {
			LogElementEvent ("Focus requested");
			if (IsFocused) {
				return;
			}

			IsFocused = true;
			if (Focused != null) {
				Focused ();
			}

			// Only gaining focus reorders the render queue; unfocusing leaves the order alone.
			ParentHierarchy.UpdateRenderQueue (this);
			LogElementEvent ("Focused");
		}

		void IFocusable.Unfocus () {
			LogElementEvent ("Unfocus requested");
			if (!IsFocused) {
				return;
			}

			IsFocused = false;
			if (Unfocused != null) {
				Unfocused ();
			}

			LogElementEvent ("Unfocused");
		}
	}
}
