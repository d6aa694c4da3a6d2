/*
 * Declares the phone's game-services contract: sign-in state with login, fail and logout events,
 * achievement queries and progress reports, and leaderboard display and score reports, started and
 * stopped through IPluginModule.
 */
using System;

namespace Valtanix.Plugins.GameServices {
	/// <summary>
	/// TimeScope has one member, so ShowLeaderboards can only ask for all-time scores.
	/// </summary>
	public enum TimeScope {
		AllTime
	}

	/// <summary>
	/// The phone's game services: sign-in, achievements and leaderboards.
	/// </summary>
	public interface IGameServices : IPluginModule {
		bool IsAvailable ();
		string GetPlayerName ();
		bool IsLoggedIn ();
		void LogIn ();
		void LogOut ();

		void ShowAchievements ();
		bool IsAchivementCompleted (string achievementId);
		void ReportAchievement (string achievementId, float progressPercentage);
		void ReportAchievement (string achievementId, int progressStep);
		void ResetAchievements ();

		void ShowLeaderboards (TimeScope timeScope);
		void ShowLeaderboard (string leaderboardId);
		void ReportLeaderboardsScore (int score, string leaderboardId);

		event Action LoginSuccess;
		event Action LoginFail;
		event Action LoggedOut;
	}
}
