// Stand-in for the online service's levelling: experience is counted on the phone in Core.Data; level n takes 100 * n more experience than level n - 1.
using System;

namespace ZENVINIA
{
	public static class LevellingManager
	{
		const int experienceStep = 100;

		/// <summary>Raised with each level the player completed.</summary>
		public static event Action<int> leveledUp;

		static int experience
		{
			get { return Core.Data.GetProperty<int>("PlayerExperience").Value; }
			set { Core.Data.GetProperty<int>("PlayerExperience").Value = value; }
		}

		/// <summary>The player's level; a new player is at level 0.</summary>
		public static int visibleLevel
		{
			get { return LevelOf(experience); }
		}

		/// <summary>How far the player is through the current level, from 0 to 1.</summary>
		public static float currentLevelProgress
		{
			get
			{
				int level = visibleLevel;
				int from = ExperienceForLevel(level);
				return (float)(experience - from) / (ExperienceForLevel(level + 1) - from);
			}
		}

		/// <summary>Reads the player's stored experience.</summary>
		public static void LoadConfig()
		{
			UnityEngine.Debug.Log("ZENVINIA: level " + visibleLevel + " with " + experience + " experience");
		}

		public static void AddExperience(int amount)
		{
			int levelBefore = visibleLevel;
			experience += amount;
			for (int level = levelBefore; level < visibleLevel; level++)
			{
				if (leveledUp != null) leveledUp(level);
			}
		}

		/// <summary>A match gives a tenth of the stake for a win, half that for a draw and a quarter for a loss, times the experience boost.</summary>
		public static void AddExperience(StakeLevel level, EloWinner winner)
		{
			if (level == null) return;
			float gained = level.stakeAmount / 10f;
			if (winner == EloWinner.Draw) gained /= 2;
			else if (winner == EloWinner.Opponent) gained /= 4;
			AddExperience((int)(gained * BettingBoosts.experienceBoost));
		}

		/// <summary>The experience at which the level starts: 100 for level 1, 300 for level 2, 600 for level 3.</summary>
		static int ExperienceForLevel(int level)
		{
			return experienceStep * level * (level + 1) / 2;
		}

		static int LevelOf(int experience)
		{
			int level = 0;
			while (ExperienceForLevel(level + 1) <= experience) level++;
			return level;
		}
	}
}
