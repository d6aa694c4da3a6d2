using System;

namespace ElriLio {
	/// <summary>
	/// The mode data last reported by Analytics.ReportModeData; kept in the save.
	/// </summary>
	[Serializable]
	public class GamesModeData {
		public string mode = string.Empty;
		public int score;
		public int gamesPlayed;

		public override string ToString() {
			return "GamesModeData mode=" + mode + " score=" + score + " gamesPlayed=" + gamesPlayed;
		}
	}
}
