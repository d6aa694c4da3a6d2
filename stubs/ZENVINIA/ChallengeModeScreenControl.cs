// Stand-in for the online service's rankings screen: the rankings come from the server, which cannot be reached, so they are never refreshed.
using System;

namespace ZENVINIA
{
	public static class ChallengeModeScreenControl
	{
		/// <summary>Raised when the server sent the player's rankings.</summary>
		public static event Action<TotalRankings> TotalRankingsRefreshed;
	}
}
