// Stand-in for the online service's statistics record of this game: match results and winnings, and the game's own counters.
namespace ZENVINIA
{
	[System.Serializable]
	public class ElriLioStats
	{
		public int wins;
		public int loses;
		public int draws;
		public int totalWinnings;
		public int freezeUses;
		public int bombUses;
		public int changeToOnesUses;
		public int totalMerges;
		public float totalPlaytime;
	}
}
