namespace ElriLio {
	/// <summary>
	/// The game's analytics reports. They only record and log what happened; nothing is sent.
	/// </summary>
	public class Analytics {
		public static readonly Analytics ins = new Analytics();

		/// <summary>
		/// Records the current mode, its score and the number of games played into the save's
		/// GamesModeData and logs it.
		/// </summary>
		public void ReportModeData() {
			GUtility utility = Singleton<GUtility>.Me;
			if (utility == null || utility.PProgress == null || utility.CurPMode == null)
				return;

			GamesModeData data = utility.PProgress.gameModeData;
			data.mode = utility.CurPMode.ModeName.ToString();
			data.score = utility.CurPMode.Score;
			data.gamesPlayed = utility.PProgress.GamePlayed;
			Log.Info("[Analytics ] " + data);
		}
	}
}
