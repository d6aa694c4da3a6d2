// Stand-in for the online service's ranking summary: the player's world and country scores per category.
using System.Collections.Generic;

namespace ZENVINIA
{
	public class TotalRankings
	{
		public class Ranking
		{
			public float score;
		}

		public class TotalCategoryRankings
		{
			public string category;
			public Ranking userCountryRanking;
			public Ranking userWorldRanking;
		}

		public List<TotalCategoryRankings> categories = new List<TotalCategoryRankings>();
	}
}
