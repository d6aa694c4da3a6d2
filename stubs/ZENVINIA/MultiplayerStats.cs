// Stand-in for the online service's player ranks: they come from the server, which cannot be reached, so every rank is unknown.
namespace ZENVINIA
{
	public static class MultiplayerStats
	{
		/// <summary>The player's place in a ranking and its change since the last look; -1 is no place.</summary>
		public struct Ranks
		{
			public int globalRank;
			public int globalJump;
			public int countryRank;
			public int countryJump;
		}

		public static Ranks GetRanks(string category)
		{
			return new Ranks { globalRank = -1, countryRank = -1 };
		}
	}
}
