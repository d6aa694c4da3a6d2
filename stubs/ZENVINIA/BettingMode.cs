// Stand-in for the online service's betting modes: a stake match or a tournament.
namespace ZENVINIA
{
	public enum BettingMode
	{
		Normal,
		Tournament
	}
}
