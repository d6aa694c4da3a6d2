// Stand-in for the online service's reward sum: all unclaimed rewards together and the best place.
namespace ZENVINIA
{
	public class TotalRewards
	{
		public int totalWinnings;
		public int secondaryWinnings;
		public int place;
	}
}
