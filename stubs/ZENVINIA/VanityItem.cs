// Stand-in for the online service's vanity item: an avatar or other item a player can unlock.
using UnityEngine;

namespace ZENVINIA
{
	[System.Serializable]
	public class VanityItem
	{
		public int id;
		public string groupId;
		/// <summary>0 the commonest.</summary>
		public int rarity;
		/// <summary>Owned by every player without unlocking.</summary>
		public bool isAlwaysAvailable;
		/// <summary>Loaded by ResourcesManager.LoadResources.</summary>
		[System.NonSerialized]
		public Sprite itemSprite;
	}
}
