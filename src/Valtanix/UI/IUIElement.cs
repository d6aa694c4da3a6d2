/*
 * Show and hide state of a UI element; UIElement counts a hiding element as still visible.
 */
using System;

namespace Valtanix.UI {
	public interface IUIElement {
		bool IsVisible { get; }
		bool IsHidden { get; }
		bool IsShowing { get; }
		bool IsHiding { get; }

		event Action WillShow;
		event Action WillHide;
		event Action Hidden;

		void Show ();
		void Hide ();
		void HideWithoutTransition ();
	}
}
