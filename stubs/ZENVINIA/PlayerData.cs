// Stand-in for the online service's player record: the id and the name of a player.
namespace ZENVINIA
{
	[System.Serializable]
	public class PlayerData
	{
		public string id;
		public string name;
	}
}
