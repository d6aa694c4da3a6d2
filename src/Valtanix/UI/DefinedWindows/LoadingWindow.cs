namespace Valtanix.UI.DefinedWindows {
	/// <summary>
	/// The framework's loading screen, shown over everything while a state loads.
	/// </summary>
	public class LoadingWindow : Window {
		public override int RenderLayer { get { return 6; } }
	}
}
