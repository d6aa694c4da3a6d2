// Stand-in for the online service's weekly state: the week, its brawl and the time to its end, worked out from the date.
using System;

namespace ZENVINIA
{
	public static class MultiplayerState
	{
		/// <summary>Week 0 starts on this Monday, midnight UTC; each week ends at the next Monday's midnight.</summary>
		static readonly DateTime firstWeekStart = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>The ranking categories of the weekly brawls, one a week in this order.</summary>
		static readonly string[] weekModes = { "Mind_the_gap", "Without_one", "Board_presence", "Decorating_spree", "In_the_clouds", "Cells_go_boom", "Battery_issue" };

		/// <summary>The player whose result the last match reports; a match against the bot has none.</summary>
		public static string manualEloRankingOpponent;

		/// <summary>The number of the current week.</summary>
		public static int week
		{
			get { return (int)((DateTime.UtcNow - firstWeekStart).TotalDays / 7); }
		}

		/// <summary>The ranking category of this week's brawl.</summary>
		public static string weekMode
		{
			get { return weekModes[week % weekModes.Length]; }
		}

		/// <summary>Seconds left until the week ends.</summary>
		public static int remainingLeagueTime
		{
			get
			{
				DateTime now = DateTime.UtcNow;
				DateTime weekEnd = firstWeekStart.AddDays(7 * ((int)((now - firstWeekStart).TotalDays / 7) + 1));
				return (int)(weekEnd - now).TotalSeconds;
			}
		}
	}
}
