// Stand-in for the online service's daily spin reward kinds: an amount of either currency or a store item.
namespace ZENVINIA
{
	public enum DailySpinRewardType
	{
		Coins,
		SecondaryCoins,
		StoreItem
	}
}
