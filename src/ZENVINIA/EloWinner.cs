namespace ZENVINIA
{
	/// <summary>
	/// Who won a match, as the ranking and the settlement take it.
	/// </summary>
	public enum EloWinner
	{
		Player,
		Opponent,
		Draw
	}
}
