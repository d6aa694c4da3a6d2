namespace Valtanix.Audio {
	/// <summary>
	/// The kinds of sound, each muted and turned up or down on its own.
	/// </summary>
	public enum AudioType {
		Sfx,
		Music
	}
}
