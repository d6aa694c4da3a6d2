namespace Valtanix.Core {
	/// <summary>
	/// A module of the game that the framework finds and starts: Initialize is called once after
	/// the start-up, Deinitialize when the application quits.
	/// </summary>
	public interface ICoreModule {
		void Initialize ();
		void Deinitialize ();
	}
}
