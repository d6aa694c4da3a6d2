using UnityEngine;

namespace Valtanix {
	/// <summary>
	/// Waits until the element is visible.
	/// </summary>
	public class WaitForWindowShow : CustomYieldInstruction {
		readonly UI.IUIElement element;

		public WaitForWindowShow (UI.IUIElement element) {
			this.element = element;
		}

		public override bool keepWaiting { get { return !element.IsVisible; } }
	}
}
