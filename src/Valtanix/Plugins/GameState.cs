namespace Valtanix.Plugins {
	/// <summary>
	/// The part of the game the player is in, as the plugins are told of it.
	/// </summary>
	public enum GameState {
		Store,
		MainMenu,
		Gameplay
	}
}
