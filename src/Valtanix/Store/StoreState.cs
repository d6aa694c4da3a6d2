namespace Valtanix.Store {
	/// <summary>
	/// How far the app store has answered Core.Store's product request.
	/// </summary>
	public enum StoreState {
		NotInitialized,
		Initializing,
		Initialized
	}
}
