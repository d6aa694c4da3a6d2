namespace Valtanix.UI {
	/// <summary>
	/// Simple *FocusableWindow* with hierarchy power equal to *2*.
	/// It may display many windows simultaneously.
	/// Unlike other implementations of <c>Window</c> has no standard behaviours regarding window transitions.
	/// </summary>
	public class FreeWindow : FocusableWindow {
		/// <summary>
		/// Adds nothing to FocusableWindow: layer 2, power 2, no history handling.
		/// </summary>
		public FreeWindow () { }
	}
}
