// Stand-in for the online service's vanity item group: the items of one kind, such as the avatars.
using System.Collections.Generic;

namespace ZENVINIA
{
	[System.Serializable]
	public class VanityItemsGroup
	{
		public string groupId;
		public List<VanityItem> items;
	}
}
