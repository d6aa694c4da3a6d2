// Stand-in for the online service's friend record: a player the user may challenge.
namespace ZENVINIA
{
	[System.Serializable]
	public class Friend : PlayerData
	{
	}
}
