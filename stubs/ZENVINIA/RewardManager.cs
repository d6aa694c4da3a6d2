// Stand-in for the online service's rewards: the weekly rewards the client received, kept in Core.Data until they are collected.
using System;
using System.Collections.Generic;

namespace ZENVINIA
{
	public static class RewardManager
	{
		/// <summary>Raised when the rewards change, with their sum or null when none is left.</summary>
		public static event Action<TotalRewards> RewardsUpdated;

		static List<Reward> StoredRewards
		{
			get { return Core.Data.GetProperty("ZENVINIARewards", new List<Reward>()).Value; }
		}

		/// <summary>The rewards not collected yet.</summary>
		public static Reward[] Rewards
		{
			get { return StoredRewards.ToArray(); }
		}

		/// <summary>The sum of the rewards not collected yet and the best place among them, or null when there is none.</summary>
		public static TotalRewards GetRewards()
		{
			List<Reward> rewards = StoredRewards;
			if (rewards.Count == 0) return null;
			var total = new TotalRewards { place = int.MaxValue };
			foreach (Reward reward in rewards)
			{
				total.totalWinnings += reward.amount;
				total.secondaryWinnings += reward.secondaryAmount;
				total.place = Math.Min(total.place, reward.rank);
			}
			return total;
		}

		public static void ClearRewards()
		{
			StoredRewards.Clear();
			if (RewardsUpdated != null) RewardsUpdated(null);
		}
	}
}
