namespace ElriLio2
{
	/// <summary>
	/// Whether a hex board is being played; the board is autosaved only in GamePlay.
	/// </summary>
	public enum GameStates
	{
		None,
		GamePlay
	}
}
