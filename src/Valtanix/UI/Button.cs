using System;

namespace Valtanix.UI {
	/// <summary>
	/// A UI button that also reports its clicks through Click. The handler that the view wires is
	/// the button's onClick.
	/// </summary>
	public class Button : UnityEngine.UI.Button {
		public event Action<Button> Click;

		protected override void Awake () {
			base.Awake ();
			onClick.AddListener (RaiseClick);
		}

		void RaiseClick () {
			if (Click != null) {
				Click (this);
			}
		}
	}
}
