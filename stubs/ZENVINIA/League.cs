// Stand-in for the online service's league: a span of player levels with its reward and badge.
using UnityEngine;

namespace ZENVINIA
{
	[System.Serializable]
	public class League
	{
		public string leagueName;
		public int reward;
		[System.NonSerialized]
		public Sprite leagueBadge;
		public int minLevel;
		public int maxLevel;
		public int index;
	}
}
