// Stand-in for the online service's statistics: the match results are counted on the phone in Core.Data.
namespace ZENVINIA
{
	public static class BettingStatistics
	{
		public static ElriLioStats stats
		{
			get { return Core.Data.GetProperty("BettingStatistics", new ElriLioStats()).Value; }
		}

		/// <summary>The same record, untyped, as the game reads its own counters from it.</summary>
		public static object oldStats
		{
			get { return stats; }
		}

		public static int wins
		{
			get { return stats.wins; }
		}

		public static int loses
		{
			get { return stats.loses; }
		}

		public static void Win()
		{
			stats.wins++;
		}

		public static void Lose()
		{
			stats.loses++;
		}

		public static void Draw()
		{
			stats.draws++;
		}
	}
}
