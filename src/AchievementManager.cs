using System;
using System.Collections.Generic;

/// <summary>
/// Grants the achievements kept in the player's progress, each once, and reports them to the
/// game services.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	private void Awake()
	{
		Singleton<AchievementManager>.Me = this;
	}

	/// <summary>
	/// Grants the achievement with this id, among the general ones and then each mode's.
	/// </summary>
	public void FindReportAchievement(string id)
	{
		PlayerPrefrence progress = Singleton<GUtility>.Me.PProgress;
		Achievement achievement = Find(progress.Achievements, id);
		foreach (Mode mode in progress.Modes)
		{
			if (achievement == null)
			{
				achievement = Find(mode.Achievements, id);
			}
		}
		Report(achievement);
	}

	/// <summary>
	/// Grants the achievements of this kind that the value reaches: the general ones set for the
	/// mode and those of the mode's own list.
	/// </summary>
	public void CheckAchievement(int value, AchievementType type, GameModes mode)
	{
		GUtility utility = Singleton<GUtility>.Me;
		foreach (Achievement definition in utility.Achievements)
		{
			if (definition.Mode == mode && definition.AType == type && value >= definition.AchiValue)
			{
				Report(Find(utility.PProgress.Achievements, definition.IOSID));
			}
		}
		foreach (Mode saved in utility.PProgress.Modes)
		{
			if (saved.ModeName != mode)
			{
				continue;
			}
			foreach (Achievement achievement in saved.Achievements)
			{
				if (achievement.AType == type && value >= achievement.AchiValue)
				{
					Report(achievement);
				}
			}
		}
	}

	private static Achievement Find(List<Achievement> achievements, string id)
	{
		return achievements.Find(achievement => achievement.IOSID == id || achievement.GPGID == id);
	}

	private static void Report(Achievement achievement)
	{
		if (achievement == null || achievement.IsAchieved)
		{
			return;
		}
		achievement.IsAchieved = true;
		achievement.AchievedTime = DateTime.Now;
		Log.Info("Achievement granted: " + achievement.IOSID);
		Core.Plugins.GameServices.ReportAchievement(string.IsNullOrEmpty(achievement.GPGID) ? achievement.IOSID : achievement.GPGID, 100f);
		if (!string.IsNullOrEmpty(achievement.AnalyticValue))
		{
			PluginManager.LogEvent(achievement.AnalyticValue);
		}
	}
}
