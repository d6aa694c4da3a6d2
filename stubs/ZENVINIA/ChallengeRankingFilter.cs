// Stand-in for the online service's ranking filters: which players a ranking lists.
namespace ZENVINIA
{
	public enum ChallengeRankingFilter
	{
		Global,
		Country
	}
}
