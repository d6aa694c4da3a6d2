// Stand-in for the online service's weekly state: the week, its brawl and the time to its end, worked out from the date (or from the date that ZENVINIA_DATE names, running on with the game's clock).
using System;
using System.Globalization;
using UnityEngine;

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

		/// <summary>The service's time: now, or the date that ZENVINIA_DATE names plus the time the game has run.</summary>
		static DateTime now
		{
			get
			{
				string date = Environment.GetEnvironmentVariable("ZENVINIA_DATE");
				if (string.IsNullOrEmpty(date)) return DateTime.UtcNow;
				return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).AddSeconds(Time.realtimeSinceStartup);
			}
		}

		/// <summary>The number of the current week.</summary>
		public static int week
		{
			get { return (int)((now - firstWeekStart).TotalDays / 7); }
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
				DateTime time = now;
				DateTime weekEnd = firstWeekStart.AddDays(7 * ((int)((time - firstWeekStart).TotalDays / 7) + 1));
				return (int)(weekEnd - time).TotalSeconds;
			}
		}
	}
}
