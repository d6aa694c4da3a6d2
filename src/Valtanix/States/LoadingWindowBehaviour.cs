namespace Valtanix.States {
	/// <summary>
	/// Whether a state switch shows the loading window: Default lets the framework decide.
	/// </summary>
	public enum LoadingWindowBehaviour {
		Default,
		None,
		Show
	}
}
