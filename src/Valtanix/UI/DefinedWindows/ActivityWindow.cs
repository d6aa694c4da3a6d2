namespace Valtanix.UI.DefinedWindows {
	/// <summary>
	/// The top canvas of the UI root: dragged elements are carried on it.
	/// </summary>
	public class ActivityWindow : HudWindow {
	}
}
