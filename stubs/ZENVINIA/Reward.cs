// Stand-in for the online service's weekly reward: the coins a ranking place earned.
namespace ZENVINIA
{
	[System.Serializable]
	public class Reward
	{
		public int amount;
		public int secondaryAmount;
		/// <summary>The ranking place that earned the reward, 1 the best.</summary>
		public int rank;
	}
}
