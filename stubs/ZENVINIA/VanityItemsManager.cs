// Stand-in for the online service's vanity items: the unlocked items are kept on the phone in Core.Data.
using System.Collections.Generic;

namespace ZENVINIA
{
	public static class VanityItemsManager
	{
		static List<string> UnlockedItems
		{
			get { return Core.Data.GetProperty("UnlockedVanityItems", new List<string>()).Value; }
		}

		public static bool IsVanityItemUnlocked(string groupId, int id)
		{
			return UnlockedItems.Contains(groupId + "/" + id);
		}

		public static void UnlockVanityItem(string groupId, int id)
		{
			if (!IsVanityItemUnlocked(groupId, id))
			{
				UnlockedItems.Add(groupId + "/" + id);
			}
		}
	}
}
