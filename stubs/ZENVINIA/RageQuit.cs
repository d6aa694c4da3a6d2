// Stand-in for the online service's match-end causes: who or what ended a match early.
namespace ZENVINIA
{
	public enum RageQuit
	{
		/// <summary>The match was played to its end.</summary>
		None,
		/// <summary>The player left the match.</summary>
		Player,
		/// <summary>The connection to the opponent was lost.</summary>
		ConnectionLost
	}
}
