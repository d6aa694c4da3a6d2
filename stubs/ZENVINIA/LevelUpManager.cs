// Stand-in for the online service's level-ups: the completed levels whose reward is not collected yet, kept in Core.Data.
using System.Collections.Generic;

namespace ZENVINIA
{
	public static class LevelUpManager
	{
		/// <summary>The completed levels waiting for their reward, oldest first.</summary>
		public static List<int> collectedLevelUps
		{
			get { return Core.Data.GetProperty("CollectedLevelUps", new List<int>()).Value; }
		}

		public static void AddCollectedLevelUp(int completedLevel)
		{
			if (!collectedLevelUps.Contains(completedLevel))
			{
				collectedLevelUps.Add(completedLevel);
			}
		}
	}
}
