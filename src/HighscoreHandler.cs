/*
 * Keeps best and current scores per mode and reconciles them with online rankings. When a rankings
 * refresh arrives, the best ranking score for Classic, Challenge and ElriLio2 is passed to
 * SetHighscoreMode, which can only raise stored bests, and the main menu is redrawn. Static
 * helpers read bests through GetHighscore, build the last ScoreRecord for display, move the
 * ElriLio2 pair to and from PlayerPrefs, and space out score reports.
 */
using UnityEngine;
using ZENVINIA;
/// <summary>
/// Holds best and current scores per game mode; the ElriLio2 mode keeps its own pair in statics
/// and PlayerPrefs, the others live in PProgress.Modes.
/// </summary>
public class HighscoreHandler : MonoBehaviour
{
	/// <summary>
	/// Latest rankings from the refresh event. Until the first event it is null, and every ranking
	/// lookup returns 0.
	/// </summary>
	TotalRankings totalRankings;



	/// <summary>
	/// Set by CreateScoreRecord and returned as is by GetLastScore. It is null before the first
	/// record is made.
	/// </summary>
	static HighscoreHandler.ScoreRecord lastScore;

	/// <summary>
	/// The best and latest ElriLio2 scores. SetCC2ClassicHighScore only ever raises the best.
	/// </summary>
	static int cc2ClassicHighScore;
	static int cc2ClassicScore;

	static string cc2ClassicHighScorePref = "BlockLockBestScore";
	static string cc2ClassicScorePref = "BlockLockScore";

	/// <summary>
	/// Together with lastGameMode, these let ReportScoreCC1 report again only after 3 seconds of
	/// real time, unless the mode has changed.
	/// </summary>
	static float lastReportScoreTime;
	static float minDelayBetweenReports = 3f;
	static GameModes lastGameMode;

	public HighscoreHandler()
		: base()
	{


	}

	public void Awake()
	{
		ChallengeModeScreenControl.TotalRankingsRefreshed += ZENVINIA_ChallengeModeScreenControl_TotalRankingsRefreshed;
	}


	void ZENVINIA_ChallengeModeScreenControl_TotalRankingsRefreshed (TotalRankings rank)
	{
		totalRankings = rank;


		// Each mode's ranking best goes through SetHighscoreMode, so a lower online score never
		// lowers a local best.
		int zenviniaScore = GetZenviniaRankingHighScore(GameModesHandler.GetModeZENVINIAName(GameModes.Classic));
		SetHighscoreMode(GameModes.Classic, zenviniaScore);
		zenviniaScore = GetZenviniaRankingHighScore(GameModesHandler.GetModeZENVINIAName(GameModes.Challenge));
		SetHighscoreMode(GameModes.Challenge, zenviniaScore);
		zenviniaScore = GetZenviniaRankingHighScore(GameModesHandler.GetModeZENVINIAName(GameModes.ElriLio2));
		SetHighscoreMode(GameModes.ElriLio2, zenviniaScore);

		if (Core.UI.GetWindow<MainMenuWindow>() != null)
		{
			Core.UI.GetWindow<MainMenuWindow>().RefreshWindow();
		}
	}

	public int GetZenviniaRankingHighScore(string category)
	{
		if (totalRankings == null)
		{
			return 0;
		}
		
		// Finds the category by exact name; if none matches, the result is 0.
		TotalRankings.TotalCategoryRankings res = totalRankings.categories.Find(x => x.category == category);
		if (res == null)
		{
			return 0;
		}

		
		// Takes the larger of the country and world scores, either of which may be missing. For
		// example, country 120 and world 95 give 120. The float is then truncated to an int.
		float score = 0;
		if(res.userCountryRanking != null)
		{
			score = res.userCountryRanking.score;
		}
		if(res.userWorldRanking != null)
		{
			score = Mathf.Max(score, res.userWorldRanking.score);
		}
		return (int)score;
	}

	static public void CreateScoreRecord(int score)
	{
		CreateScoreRecord(score, Singleton<GUtility>.Me.gameMode);
	}
	static public void CreateScoreRecord(int score, GameModes mode)
	{
		// The record counts as a highscore when the score equals or beats the current best, so
		// matching the best counts. The mode name comes from the locale.
		lastScore = new HighscoreHandler.ScoreRecord(score, mode, Core.Locale.GetString(GameModesHandler.GetModeNameKey(mode)), score >= GetHighscore(mode) ? true : false);
	}


	static public HighscoreHandler.ScoreRecord GetLastScore()
	{
		return lastScore;
	}



	static public int GetCC2ClassicHighScore()
	{

		// Returns the larger of the two, so a current score above the stored best is reported as
		// the best.
		return cc2ClassicScore > cc2ClassicHighScore ? cc2ClassicScore : cc2ClassicHighScore;
	}
	static public int GetCC2ClassicScore()
	{
		return cc2ClassicScore;
	}
	static public int SetCC2ClassicHighScore(int highScore)
	{
		if (highScore > cc2ClassicHighScore)
		{
			cc2ClassicHighScore = highScore;
		}
		return cc2ClassicHighScore;
	}
	static public int SetCC2ClassicScore(int score)
	{
		// The best is raised first, so after this call it is never below the current score.
		SetCC2ClassicHighScore(score);
		cc2ClassicScore = score;

		return cc2ClassicScore;
	}

	static public void SetScoresToPrefs()
	{
		PlayerPrefs.SetInt(cc2ClassicHighScorePref, cc2ClassicHighScore);
		PlayerPrefs.SetInt(cc2ClassicScorePref, cc2ClassicScore);
	}

	static public void GetScoresFromPrefs()
	{
		// Missing keys read as 0, which lowers neither value: the best only rises, and the current
		// score is replaced only by a larger saved one.
		int highScore = PlayerPrefs.GetInt(cc2ClassicHighScorePref);
		int score = PlayerPrefs.GetInt(cc2ClassicScorePref);
	
		SetCC2ClassicHighScore(highScore);

		if(score > cc2ClassicScore)
		{
			SetCC2ClassicScore(score);
		}
	}


	static public void ReportScoreCC1()
	{


		// Reports when more than 3 seconds of real time have passed since the last report, or when
		// the mode differs from the one last reported. The value sent is the larger of score and
		// best.
		if(lastReportScoreTime + minDelayBetweenReports < Time.realtimeSinceStartup || lastGameMode != Singleton<GUtility>.Me.CurPMode.ModeName)
		{
			int score = Singleton<GUtility>.Me.CurPMode.Score > Singleton<GUtility>.Me.CurPMode.BestScore
				? Singleton<GUtility>.Me.CurPMode.Score : Singleton<GUtility>.Me.CurPMode.BestScore;
			lastReportScoreTime = Time.realtimeSinceStartup;
			lastGameMode = Singleton<GUtility>.Me.CurPMode.ModeName;

			// ### report score
			Singleton<GUtility>.Me.ReportZENVINIAHighScore(score, GameModesHandler.GetModeZENVINIAName(Singleton<GUtility>.Me.CurPMode.ModeName));
		}
	}


	static public int GetCurrentHighScore()
	{
		
		// Reads curMode, while GetCurrentScore, GetCurrentHighsScore and CreateScoreRecord read
		// gameMode.
		return GetHighscore((int)Singleton<GUtility>.Me.curMode);
	}

	/// <summary>
	/// ElriLio2 selects the ElriLio2 pair, and Multiplayer always gives 0. Any index past the end of
	/// PProgress.Modes also gives 0 instead of throwing.
	/// </summary>
	static public int GetHighscore(int gameMode)
	{
		if(gameMode == (int)GameModes.ElriLio2)
		{
			return GetCC2ClassicHighScore();
		}
		if(gameMode == (int)GameModes.Multiplayer)
		{
			return 0;
		}
		
		if(Singleton<GUtility>.Me == null || Singleton<GUtility>.Me.PProgress == null || Singleton<GUtility>.Me.PProgress.Modes.Count <= gameMode)
		{
			return 0;
		}
		// Returns the larger of Score and BestScore; for example, Score 50 and BestScore 40 give
		// 50.
		return Singleton<GUtility>.Me.PProgress.Modes[gameMode].Score > Singleton<GUtility>.Me.PProgress.Modes[gameMode].BestScore 
			? Singleton<GUtility>.Me.PProgress.Modes[gameMode].Score : Singleton<GUtility>.Me.PProgress.Modes[gameMode].BestScore;	
	}
	#region Debug
	static public void PrintBestScores()
	{
		Debug.LogError("Classic Mode " + GetHighscore(GameModes.Classic));
		Debug.LogError("Extreme Mode " + GetHighscore(GameModes.Challenge));
		Debug.LogError("Block Lock " + GetHighscore(GameModes.ElriLio2));
		
	}
	#endregion


	static public int GetHighscore(GameModes mode)
	{
		return GetHighscore((int)mode);
	}

	static public int GetCurrentScore()
	{
		if(Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
		{
			return GetCC2ClassicScore();
		}
		else
		{
			return Singleton<GUtility>.Me.PProgress.Modes[(int)Singleton<GUtility>.Me.gameMode].Score;
		}
	}

	static public int GetCurrentHighsScore()
	{

		if(Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
		{
			return GetCC2ClassicHighScore();
		}
		else
		{
			return Singleton<GUtility>.Me.PProgress.Modes[(int)Singleton<GUtility>.Me.gameMode].BestScore;
		}

	}

	/// <summary>
	/// Only ever raises a best score. ElriLio2 saves to prefs and the cloud; other modes write
	/// BestScore and then save both to the cloud and through SavePProgres.
	/// </summary>
	static public void SetHighscoreMode(GameModes mode, int highscore)
	{
		if(mode == GameModes.ElriLio2)
		{
			// For ElriLio2, GetHighscore already includes the current score, so any value at or
			// below that is ignored.
			if(GetHighscore(mode) < highscore)
			{
				SetCC2ClassicHighScore(highscore);
				SetScoresToPrefs();
				Singleton<GUtility>.Me.SetDataToiCould();
			}
			return;
		}
		// GetHighscore returns 0 for an index past Modes, so the inner count check is what stops
		// the write for such a mode.
		if(Singleton<GUtility>.Me != null && Singleton<GUtility>.Me.PProgress != null && GetHighscore(mode) < highscore)
		{

			if(Singleton<GUtility>.Me == null || Singleton<GUtility>.Me.PProgress == null || Singleton<GUtility>.Me.PProgress.Modes.Count <= (int)mode)
				return;

			if(Singleton<GUtility>.Me.PProgress.Modes[(int)mode] != null)
			{
				// Only BestScore is overwritten; Score keeps its value.
				Singleton<GUtility>.Me.PProgress.Modes[(int)mode].BestScore = highscore ;
				Singleton<GUtility>.Me.SetDataToiCould();
				Singleton<GUtility>.Me.SavePProgres(false, true);
			}
		}

	}

	/// <summary>
	/// Also stores the ElriLio2 score as a side effect. A score of 0 is never a highscore, even
	/// when the best is 0.
	/// </summary>
	static public bool IsHighscore()
	{
		int score, coins;
		bool isHighscore = false;
		if(Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
		{
			// The live ElriLio2 score is stored into the static pair before the comparison, which
			// can also raise the static best.
			score = ElriLio2.GamePlayScriptElriLio2.Instance.CurrentScore;
			SetCC2ClassicScore(score);

			coins = ElriLio2.GamePlayScriptElriLio2.Instance.EarnedCoins;
			
			
			// Compares against BestScoreClassic in the ElriLio2 progress rather than the
			// static best held here.
			isHighscore = score >= Singleton<ElriLio2.GUtilityForElriLio2>.Me.PProgress.BestScoreClassic && score > 0;
			
		}
		else
		{
			score = Singleton<GUtility>.Me.ElriLioScore;
			coins = Singleton<GUtility>.Me.CoinEarned;
			// Other modes compare the live score with GetCurrentHighScore, which is the larger of
			// Score and BestScore for curMode.
			isHighscore = score >= GetCurrentHighScore() && score > 0;
		
		}
		

		return isHighscore;
	}

	public class ScoreRecord {
		//data
		public int score;
		public bool isHighscore;
		public GameModes mode;
		public string modeName;

		/// <summary>
		/// By default, the mode name is empty and the record is not a highscore.
		/// </summary>
		public ScoreRecord(int score, GameModes mode, string modeName = "", bool isHighscore = false)
		{
			this.score = score;
			this.mode = mode;
			this.modeName = modeName;
			this.isHighscore = isHighscore;
		}
		public override string ToString ()
		{
			return string.Format ("[ScoreRecord] score: " + score + ", isHighscore: " + isHighscore + ", gameMode: " + mode + ", modeName: " + modeName);
		}
	}

}
