namespace ElriLio2
{
	/// <summary>
	/// Variants of the hex mode; each keeps its own saved board, pieces and score.
	/// </summary>
	public enum GamePlayModes
	{
		None,
		Classic,
		Extreme
	}
}
