// Stand-in for the online service's tournament result: a player's place.
namespace ZENVINIA
{
	public class TournamentResult
	{
		/// <summary>1 is the winner.</summary>
		public int place;
	}
}
