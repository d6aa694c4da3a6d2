// Stand-in for the online service's statistic setting: one entry of the config's list of game statistics, which nothing here reads.
namespace ZENVINIA
{
	[System.Serializable]
	public class Statistic
	{
	}
}
