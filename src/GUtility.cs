/*
 * Acts as the app's central controller, kept as Singleton<GUtility>.Me. It holds the player's
 * progress (PProgress) and the current mode, score and menu, and it exposes static Action events
 * that other code raises or listens to. Awake registers the singleton and creates a default
 * PProgress. Start then loads the "Settings" player-data file, merges the inspector mode and
 * achievement definitions into it, and reconciles coins and best scores with the cloud-backed
 * preferences. Saving serializes PProgress to XML, encrypts it when IsEncryptDataFile is set, and
 * allows at most one non-forced save per two seconds. The rest are score reporting, leaderboard
 * screens, and tween and camera helpers used by UI buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUtility : Singleton<GUtility>
{
	/// <summary>
	/// startGame is raised by OnStartGame with curMode, and Start adds a handler that only logs.
	/// </summary>
	public static Action<GameModes> startGame;
	public static Action OnBoardCreate;
	public static Action OnBoardDestroy;
	public static Action OnGameRestart;
	public static Action OnGameOver;
	public static Action OnNewGame;
	public static Action OnEarlyGameOver;
	public static Action<ZENVINIA.EloWinner> OnSettleMultiplayerWinner;
	public static Action OnSaveLoaded;
	/// <summary>
	/// Invoked first in SetDataToiCould, so subscribers can write their own values before
	/// Core.Data.SaveAll runs.
	/// </summary>
	public static Action saveData;

	public static Action<int> OnHighscoreUpdate;
	/// <summary>
	/// Arguments are the new total score, the gain that was just added (bonus included), and the
	/// animation flag, all passed from UpdateScoreParameters.
	/// </summary>
	public static Action<int, int, bool> OnScoreUpdate;

	/// <summary>
	/// ReportHighScoreGC indexes this array; ReportScore passes 1 for Classic and 2 for Challenge.
	/// </summary>
	public static string[] LeaderboardKeys = new string[] { "GC_LEADERBOARD_MULTIPLAYER", "GC_LEADERBOARD_CLASSIC", "GC_LEADERBOARD_EXTREME" };

	private static bool IsInAppInitialized = false;
	/// <summary>
	/// Set by a non-forced SavePProgres and cleared two real-time seconds later by
	/// ClearSavingSemaphore; while it is set, further non-forced saves return false without
	/// writing.
	/// </summary>
	private static bool savingSemaphore = false;
	private static ElriLio.SpeedCheckResult scr;

	/// <summary>
	/// SetGameMode sets curMode and gameMode to the same value; SavePProgres checks curMode, while
	/// the camera, score and back-button getters check gameMode.
	/// </summary>
	public GameModes curMode;
	public GameModes gameMode;

	[HideInInspector]
	public Menus CurMenu = Menus.Menu;
	[HideInInspector]
	public GamePlayState GameStatus = GamePlayState.MainMenu;
	[HideInInspector]
	public int GameOverCount;
	[HideInInspector]
	public int CoinEarned;
	[HideInInspector]
	public int ElriLioScore;
	[HideInInspector]
	public PlayerPrefrence PProgress;
	/// <summary>
	/// CurEMode is the inspector definition from EMode and CurPMode is the saved entry in
	/// PProgress.Modes with the same ModeName, both chosen by SetGameMode.
	/// </summary>
	[HideInInspector]
	public Mode CurEMode;
	[HideInInspector]
	public Mode CurPMode;
	[HideInInspector]
	public bool IsTutorailFromOption;
	[HideInInspector]
	public bool IsTutorailFromMultiplayer;

	/// <summary>
	/// Only affects writing: LoadPProgres decides whether to decrypt from the file content, not
	/// from this flag.
	/// </summary>
	public bool IsEncryptDataFile;
	public string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

	[Space(5f)]
	public LineRenderer LineRend;
	public Transform BlockImage;

	[Space(5f)]
	public List<Mode> EMode;

	[Space(5f)]
	public List<Achievement> Achievements;

	public bool isAMWPFSPChallengeScreen;
	public bool isAMWPFMPChallengeScreen;
	public bool isMoreGamesScreen;

	private int GameOverAdCounter;
	private PM.CloudSave CloudPrefs;
	private bool isExtremeCallFrom3DTouch;
	private DateTime AMWPF_SP_ChallengeScreenStart;
	private double bps;
	private double kBps;
	private double mBps;
	private bool isInAppCalledForExtremeModePurchase;
	private int counter;
	/// <summary>
	/// Remembers the layer that was active when HighScore opened the leaderboard screen.
	/// </summary>
	private string amwpfLastLayer = string.Empty;

	public enum Menus
	{
		None = 0,
		Game = 1,
		Menu = 2,
		Tutorial = 3,
		ElriLio2GamePlay = 4,
	}

	/// <summary>
	/// For ElriLio2 the score lives in that mode's gameplay script; every other mode uses
	/// ElriLioScore.
	/// </summary>
	public int GetCurrentScore
	{
		get
		{
			if (Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
			{
				return ElriLio2.GamePlayScriptElriLio2.Instance.CurrentScore;
			}
			return Singleton<GUtility>.Me.ElriLioScore;
		}
	}

	public float AppVersion { get; private set; }

	public string Platform { get; private set; }

	/// <summary>
	/// Reports whether the board is mid-action, from the ElriLio2 script in that mode or from
	/// IsAction otherwise.
	/// </summary>
	public static bool IsBackButtonLocked
	{
		get
		{
			if (Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
			{
				return ElriLio2.GamePlayScriptElriLio2.Instance.IsAction;
			}
			return Singleton<GUtility>.Me.IsAction;
		}
	}

	/// <summary>
	/// Without a board nothing can be in progress, so this returns false rather than touching a
	/// null board.
	/// </summary>
	public bool IsAction
	{
		get
		{
			if (Singleton<BoardBehaviour>.Me == null)
			{
				return false;
			}
			return Singleton<BoardBehaviour>.Me.IsAction();
		}
	}

	/// <summary>
	/// Outside ElriLio2 the board singleton is dereferenced directly, so a board must exist when
	/// this is read.
	/// </summary>
	public Camera GetCurrentGPCamera
	{
		get
		{
			if (gameMode == GameModes.ElriLio2)
			{
				return ElriLio2.GamePlayScriptElriLio2.Instance.GamePlayCamera;
			}
			return Singleton<BoardBehaviour>.Me.GPCam;
		}
	}

	/// <summary>
	/// The singleton is assigned first so SetQuality and anything reached through
	/// Singleton&lt;GUtility&gt;.Me can already use it. PProgress is created here so code reading
	/// it before Start loads the file does not see null.
	/// </summary>
	private void Awake()
	{
		Debug.Log("START APP");
		Singleton<GUtility>.Me = this;
		// Start compares this value against the stored version to decide whether to run
		// UpdateVersion.
		AppVersion = 1.3f;
		Platform = "Android";
		PProgress = new PlayerPrefrence();
		Application.targetFrameRate = 60;
		SetQuality();
		PM.CloudSave.Synchronize();
		HighscoreHandler.GetScoresFromPrefs();
	}

	public void Ping()
	{
		Debug.LogError("Ping");
	}

	/// <summary>
	/// LoadPProgres must run before UpdateModeInfo and UpdateAchievemetns, because loading replaces
	/// PProgress and the merges must apply to the loaded object.
	/// </summary>
	private IEnumerator Start()
	{
		Singleton<GUtility>.Me.GameStatus = GamePlayState.Splash;
		LoadPProgres();
		UpdateModeInfo();
		UpdateAchievemetns();
		// When the key exists its integer replaces the loaded value; any stored whole number, such
		// as 1, is never equal to 1.3, so UpdateVersion then runs.
		if (PlayerPrefs.HasKey("AppVersion"))
		{
			PProgress.AppVersion = PlayerPrefs.GetInt("AppVersion", 0);
		}
		if (!PProgress.AppVersion.Equals(AppVersion))
		{
			MyDebug.Log("Updating App version");
			UpdateVersion();
		}
		SoundsManager.Ins.PlayMusic(SoundsManager.MusicType.MusicClassic);
		yield return StartCoroutine(ElriLio.GameEngine.Wait(0f));
		yield return new WaitForEndOfFrame();
		MyDebug.Log("Coins Before Sync: " + PProgress.Coins);
		CloudPrefs = new PM.CloudSave();
		MyDebug.Log("Is Apple TV Pref Avail: " + PM.CloudSave.isAvailable);
		if (PM.CloudSave.isAvailable)
		{
			PM.CloudSave.Synchronize();
		}
		// LoadCompleteHandler only starts a coroutine that waits 0.2 s. SetDataToiCould therefore
		// writes the current values before the merged cloud values are applied.
		SyncDataToiCloud();
		ElriLio.CloudSave.isReady = true;
		// A positive TutorialCompleted preference overrides the file's tutorial flag.
		if (IsTutorialCompleted())
		{
			Singleton<GUtility>.Me.PProgress.IsTutorial = false;
		}
		UpdateHighscore();
		// These subscriptions are added on every Start and are not removed in OnDisable, unlike
		// the ones added in OnEnable.
		OnGameOver += HandleOnGameOver;
		OnGameRestart += HandleOnGameRestart;
		startGame += (GameModes obj) =>
		{
			Debug.Log("start game " + obj);
		};
	}

	private static void HandleOnGameOver()
	{
		Debug.Log("game over " + Singleton<GUtility>.Me.gameMode);
	}

	private static void HandleOnGameRestart()
	{
		Debug.Log("game restart " + Singleton<GUtility>.Me.gameMode);
	}

	/// <summary>
	/// OnEnable runs before Start, so the power-up counters below are read into the stats object
	/// and the betting module is initialised before the progress file is loaded.
	/// </summary>
	private void OnEnable()
	{
		PluginManager.PluginManagerIsReadyEvent += PMInitialized;
		PluginManager.InitInappsSuccessfullEvent += PMInAppInitialized;
		PluginManager.LoginInGCSuccessfullEvent += HandleLoginInGCSuccessfullEvent;
		PluginManager.GetRewardSuccessEvent += PluginManager_GetRewardSuccessEvent;
		PM.CloudSave.LoadCompleteHandler += LoadCompleteHandler;
		// Assumes oldStats is a ElriLioStats; with any other type, the cast yields null and
		// the next line throws.
		ZENVINIA.ElriLioStats stats = ZENVINIA.BettingStatistics.oldStats as ZENVINIA.ElriLioStats;
		stats.freezeUses = Core.Data.GetProperty<int>("FreezeUses");
		stats.bombUses = Core.Data.GetProperty<int>("BombUses");
		stats.changeToOnesUses = Core.Data.GetProperty<int>("ChangeToOnesUses");
		stats.totalMerges = Core.Data.GetProperty<int>("TotalMergesPref");
		stats.totalPlaytime = Core.Data.GetProperty<float>("TotalPlaytimePref");
		ZENVINIA.BettingModule.Init();
		ZENVINIA.Client.FBLoggedIn += FbLLoginEvent;
		OnBoardCreate += HandleOnBoardCreate;
		OnBoardDestroy += HandleOnBoardDestroy;
	}

	/// <summary>
	/// Removes exactly the subscriptions added in OnEnable, so enabling the object again does not
	/// register the handlers twice.
	/// </summary>
	private void OnDisable()
	{
		PluginManager.PluginManagerIsReadyEvent -= PMInitialized;
		PluginManager.InitInappsSuccessfullEvent -= PMInAppInitialized;
		PluginManager.LoginInGCSuccessfullEvent -= HandleLoginInGCSuccessfullEvent;
		PM.CloudSave.LoadCompleteHandler -= LoadCompleteHandler;
		PluginManager.GetRewardSuccessEvent -= PluginManager_GetRewardSuccessEvent;
		ZENVINIA.Client.FBLoggedIn -= FbLLoginEvent;
		OnBoardCreate -= HandleOnBoardCreate;
		OnBoardDestroy -= HandleOnBoardDestroy;
	}

	private void HandleOnBoardCreate()
	{
	}

	private void HandleOnBoardDestroy()
	{
	}

	private void HandleLoginInGCSuccessfullEvent()
	{
		PM.CloudSave.Synchronize();
	}

	/// <summary>
	/// The reward type is matched case-insensitively through ToUpper, so "coins" and "COINS" both
	/// add currency. Any non-empty type, even an unknown one, triggers a cloud write and a save. A
	/// null or empty type skips the save, but the main menu is still refreshed.
	/// </summary>
	private void PluginManager_GetRewardSuccessEvent(string type, int amount)
	{
		if (!string.IsNullOrEmpty(type))
		{
			if (type.ToUpper() == "SCORE_CLASSIC")
			{
				// Modes[0] and Modes[1] are treated as the classic and extreme entries, the same
				// indices LoadCompleteHandlerCoroutine uses.
				PProgress.Modes[0].BestScore = amount;
				Core.Audio.Play("ScoreCounter");
			}
			else if (type.ToUpper() == "SCORE_EXTREME")
			{
				PProgress.Modes[1].BestScore = amount;
				Core.Audio.Play("ScoreCounter");
			}
			else if (type.ToUpper() == "COINS")
			{
				Core.Store.AddCurrency(amount);
				Core.Audio.Play("CoinsCounter");
			}
			else if (type.ToUpper() == "SCORE_BLOCK_LOCK")
			{
				HighscoreHandler.SetCC2ClassicHighScore(amount);
				HighscoreHandler.SetScoresToPrefs();
				Core.Audio.Play("ScoreCounter");
			}
			SetDataToiCould();
			SavePProgres(false, true);
		}
		if (Core.UI.GetWindow<MainMenuWindow>() != null)
		{
			Core.UI.GetWindow<MainMenuWindow>().RefreshWindow();
		}
	}

	/// <summary>
	/// Toggles the Game Center sign-in and records the choice in GPGS_ENABLED; before signing out
	/// it pushes the current data to the cloud when cloud save is available.
	/// </summary>
	private void GPLoginLogou()
	{
		MyDebug.Log("GP GPLoginLogou");
		if (!PluginManager.GameCenterIsSignedIn())
		{
			MyDebug.Log("GP Log In");
			PluginManager.GameCenterLogIn();
			PlayerPrefs.SetInt("GPGS_ENABLED", 1);
		}
		else if (PluginManager.GameCenterIsSignedIn())
		{
			MyDebug.Log("GP Log Out");
			PlayerPrefs.SetInt("GPGS_ENABLED", 0);
			if (PM.CloudSave.isAvailable)
			{
				Singleton<GUtility>.Me.SetDataToiCould();
			}
			PluginManager.GameCenterLogOut();
		}
	}

	private void ShowAchievements()
	{
		MyDebug.Log("GP ShowAchievements");
		PluginManager.ShowAchievements();
	}

	public void saveCoinTOPPref()
	{
	}

	/// <summary>
	/// A GameStatus of None skips the progress save. During gameplay the board writes its own save
	/// (GenData2Save) instead of SavePProgres. Core.Data.SaveAll runs in every case.
	/// </summary>
	private void OnApplicationQuit()
	{
		if (Singleton<GUtility>.Me.GameStatus != GamePlayState.None)
		{
			if (Singleton<BoardBehaviour>.Me != null && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
			{
				Singleton<BoardBehaviour>.Me.GenData2Save(true, true);
			}
			else
			{
				SavePProgres(true, true);
			}
		}
		Core.Data.SaveAll();
	}

	/// <summary>
	/// Resuming asks for a server time sync; pausing saves the same way as quitting. SaveAll runs
	/// on both pause and resume.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			ServerTimeManager.RequestSynch();
		}
		if (Singleton<GUtility>.Me.GameStatus != GamePlayState.None && pause)
		{
			if (Singleton<BoardBehaviour>.Me != null && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
			{
				Singleton<BoardBehaviour>.Me.GenData2Save(true, true);
			}
			else
			{
				SavePProgres(true, true);
			}
		}
		Core.Data.SaveAll();
	}

	/// <summary>
	/// Both tutorial entry points start mode index 0; this one also marks that the tutorial was
	/// opened from the options.
	/// </summary>
	public void StartTutorialFromSettings()
	{
		IsTutorailFromOption = true;
		Core.UI.HideWindow("BackHUD");
		StartGame(0, false);
	}

	public void StartTutorialMultiplayerFromSettings()
	{
		Multiplayer.TutorialMultiplayer.SetDoneTutorialMultiplayer(false);
		Core.UI.HideWindow("BackHUD");
		StartGame(0, false);
	}

	/// <summary>
	/// Turns a null remote value into an empty string, so callers never receive null.
	/// </summary>
	public string GetValvitixRemoteParameter(string key)
	{
		string value = PluginManager.GetRemoteParameter(key);
		if (string.IsNullOrEmpty(value))
		{
			value = string.Empty;
		}
		return value;
	}

	/// <summary>
	/// A failing report, including an index outside LeaderboardKeys, throws inside the try and is
	/// only logged.
	/// </summary>
	public void ReportHighScoreGC(int score, int leaderBoardIndex)
	{
		MyDebug.Log("ReportHighScore " + score + " " + LeaderboardKeys[leaderBoardIndex]);
		try
		{
			PluginManager.ReportScore(score, LeaderboardKeys[leaderBoardIndex]);
		}
		catch (Exception)
		{
			MyDebug.Log("ReportHighScore error");
		}
	}

	/// <summary>
	/// A null mode or "classic" sends the score together with its string form; any other mode name
	/// is passed as the last argument instead.
	/// </summary>
	public void ReportZENVINIAHighScore(int score, string mode = null)
	{
		try
		{
			if (mode == null || mode.Equals("classic"))
			{
				ZENVINIAHandler.ReportScore(score, score.ToString(), null, null);
			}
			else
			{
				ZENVINIAHandler.ReportScore(score, null, null, mode);
			}
		}
		catch (Exception)
		{
			MyDebug.Log("ReportZENVINIAHighScore error");
		}
	}

	/// <summary>
	/// A score of zero or less skips everything. The stored best only rises for non-multiplayer
	/// modes, while the save runs for any positive score. Classic and Challenge report to both
	/// leaderboards, and all other modes go to BrawlsDataHandler.
	/// </summary>
	public void ReportScore(bool isHardReset = false)
	{
		if (Singleton<GUtility>.Me.ElriLioScore <= 0)
		{
			return;
		}
		if (Singleton<GUtility>.Me.ElriLioScore > Singleton<GUtility>.Me.CurPMode.BestScore && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			Singleton<GUtility>.Me.CurPMode.BestScore = Singleton<GUtility>.Me.ElriLioScore;
			Singleton<GUtility>.Me.SetDataToiCould();
		}
		Singleton<GUtility>.Me.SavePProgres(false, true);
		int leaderboardIndex = 1;
		MyDebug.Log("GAME OVER ReportScore " + Singleton<GUtility>.Me.CurPMode.ModeName + " " + Singleton<GUtility>.Me.CurPMode.BestScore);
		switch (Singleton<GUtility>.Me.CurPMode.ModeName)
		{
			case GameModes.Classic:
				leaderboardIndex = 1;
				// Game Center gets this round's score, while the ZENVINIA report gets the stored best
				// score.
				Singleton<GUtility>.Me.ReportHighScoreGC(Singleton<GUtility>.Me.ElriLioScore, leaderboardIndex);
				Singleton<GUtility>.Me.ReportZENVINIAHighScore(Singleton<GUtility>.Me.CurPMode.BestScore, null);
				break;
			case GameModes.Challenge:
				leaderboardIndex = 2;
				Singleton<GUtility>.Me.ReportHighScoreGC(Singleton<GUtility>.Me.ElriLioScore, leaderboardIndex);
				Singleton<GUtility>.Me.ReportZENVINIAHighScore(Singleton<GUtility>.Me.CurPMode.BestScore, "extreme");
				break;
			default:
				BrawlsDataHandler.ReportScore();
				break;
		}
	}

	public void ReportMPAMPWFHighScore(int score)
	{
		ZENVINIAHandler.ReportAdditiveHighscore(score);
	}

	public void OpenLeaderBoards()
	{
		PluginManager.ShowLeaderboards(LeaderboardTimeScope.all);
	}

	/// <summary>
	/// A missing key reads as 0, so only a positive stored value counts as completed.
	/// </summary>
	public bool IsTutorialCompleted()
	{
		int completed = PlayerPrefs.GetInt("TutorialCompleted");
		if (completed > 0)
		{
			return true;
		}
		return false;
	}

	public void SyncDataToiCloud()
	{
		LoadCompleteHandler();
		SetDataToiCould();
	}

	/// <summary>
	/// Takes the largest of three sources: the cloud-persisted Core.Data property, PlayerPrefs and
	/// PM.CloudSave. For example, 120, 0 and 300 give 300, so merging can raise a value but never
	/// lower it.
	/// </summary>
	private int GetProperty(string key)
	{
		return Mathf.Max(Core.Data.GetProperty<int>(key, Valtanix.Data.Preferences.Persistence.Cloud).Value, PlayerPrefs.GetInt(key, 0), PM.CloudSave.GetInt(key));
	}

	private void LoadCompleteHandler()
	{
		StartCoroutine(LoadCompleteHandlerCoroutine());
	}

	/// <summary>
	/// The 0.2 s wait defers the merge after the cloud load event. Each merged value is the maximum
	/// of the cloud sources and the local one, so a lower cloud value never overwrites local
	/// progress.
	/// </summary>
	private IEnumerator LoadCompleteHandlerCoroutine()
	{
		yield return new WaitForSeconds(0.2f);
		int cloudCoins = GetProperty("CC_Coins");
		int classicScore = GetProperty("ClassicBestScore");
		int extrmeScore = GetProperty("ExtremeBestScore");
		int blockLockBestScore = GetProperty("BlockLockBestScore");
		int extremeModeUnlocked = GetProperty("ExtremeModeUnlocked");
		int extremeModePopupState = GetProperty("ExtremeModePopupState");
		// When the local ElriLio2 high score is higher, the variable is set back to it; it is not
		// used again in this method.
		if (blockLockBestScore > HighscoreHandler.GetHighscore(GameModes.ElriLio2))
		{
			HighscoreHandler.SetCC2ClassicHighScore(blockLockBestScore);
		}
		else
		{
			blockLockBestScore = HighscoreHandler.GetHighscore(GameModes.ElriLio2);
		}
		// Coins are only ever raised to the cloud amount, never lowered.
		if (cloudCoins > Core.Store.GetCurrencyCount())
		{
			Core.Store.SetCurrencyCount(cloudCoins);
		}
		// After the store holds at least the cloud amount, the Core.Data coin property is reset to
		// 0.
		Core.Data.GetProperty<int>("CC_Coins", 0).Value = 0;
		PProgress.Modes[0].BestScore = Math.Max(classicScore, HighscoreHandler.GetHighscore(GameModes.Classic));
		if (ModeManager.Me != null)
		{
			ModeManager.Me.UnlockExtremeMode(PProgress.Modes[0].BestScore);
		}
		PProgress.Modes[1].BestScore = Math.Max(extrmeScore, HighscoreHandler.GetHighscore(GameModes.Challenge));
		// Any positive stored value marks extreme mode as unlocked persistently.
		if (extremeModeUnlocked > 0)
		{
			ModeManager.IsExtremePersistentUnlocked = true;
			Core.Data.GetProperty<int>("ExtremeModeUnlocked").Value = 5;
		}
		// Listeners are told once all the merged values are in place.
		if (OnSaveLoaded != null)
		{
			OnSaveLoaded();
		}
	}

	/// <summary>
	/// Writes best scores from HighscoreHandler to the same keys LoadCompleteHandlerCoroutine
	/// reads, then saves. The Modes count checks mirror the Modes[0] and Modes[1] indexing used
	/// elsewhere.
	/// </summary>
	public void SetDataToiCould()
	{
		if (saveData != null)
		{
			saveData();
		}
		if (PProgress.Modes.Count > 0)
		{
			Core.Data.GetProperty<int>("ClassicBestScore").Value = HighscoreHandler.GetHighscore(GameModes.Classic);
		}
		if (PProgress.Modes.Count > 1)
		{
			Core.Data.GetProperty<int>("ExtremeBestScore").Value = HighscoreHandler.GetHighscore(GameModes.Challenge);
		}
		if (ModeManager.IsExtremePersistentUnlocked)
		{
			Core.Data.GetProperty<int>("ExtremeModeUnlocked").Value = 5;
		}
		Core.Data.GetProperty<int>("BlockLockBestScore").Value = HighscoreHandler.GetHighscore(GameModes.ElriLio2);
		Core.Data.SaveAll();
	}

	/// <summary>
	/// The Multiplayer layer is restored only when the multiplayer challenge screen flag is set,
	/// and the flag is cleared either way.
	/// </summary>
	private void HandleEnableAllTouchesEventMP()
	{
		MyDebug.Log("Enable AMWPF All Touch");
		if (isAMWPFMPChallengeScreen)
		{
			MyDebug.Log("isAMWPFMPChallengeScreen is called");
			ElriLio.GameEngine.CurrentLayer = "Multiplayer";
		}
		else
		{
			MyDebug.Log("isAMWPFMPChallengeScreen is not called");
		}
		isAMWPFMPChallengeScreen = false;
	}

	/// <summary>
	/// While the multiplayer challenge screen is open, input moves to the Wait layer.
	/// </summary>
	private void HandleDisableAllTouchesEventMP()
	{
		MyDebug.Log("Disable AMWPF All Touch");
		if (isAMWPFMPChallengeScreen)
		{
			ElriLio.GameEngine.CurrentLayer = "Wait";
		}
	}

	private void FbLLoginEvent()
	{
		Singleton<AchievementManager>.Me.FindReportAchievement("Achi_Social_Facebook");
	}

	private void PMInitialized()
	{
		PM.CloudSave.Synchronize();
	}

	private void PMInAppInitialized()
	{
		IsInAppInitialized = true;
		MyDebug.Log("Initialized InApp");
	}

	/// <summary>
	/// Clears both rating flags and stores the new version in PProgress; these changes persist only
	/// when SavePProgres next runs.
	/// </summary>
	private void UpdateVersion()
	{
		PProgress.IsNeverReview = false;
		PProgress.IsRated = false;
		Singleton<GUtility>.Me.PProgress.AppVersion = AppVersion;
	}

	/// <summary>
	/// Does nothing and returns false while curMode is Multiplayer. A forced call skips the
	/// semaphore check. Otherwise a second call within two seconds returns false, for example calls
	/// at 0 s and 1 s save once. Steps run in order: flush Core.Data, optionally report the score,
	/// serialize PProgress to XML, optionally encrypt, and write it as "Settings". It returns true
	/// only if that write succeeds.
	/// </summary>
	public bool SavePProgres(bool force = false, bool reportScore = true)
	{
		if (curMode != GameModes.Multiplayer)
		{
			if (!force)
			{
				if (savingSemaphore)
				{
					return false;
				}
				savingSemaphore = true;
			}
			bool saved;
			try
			{
				Core.Data.SaveAll();
				if (reportScore)
				{
					HighscoreHandler.ReportScoreCC1();
				}
				string data = ElriLio.GameEngine.Serialize(typeof(PlayerPrefrence), PProgress, ElriLio.SerializationType.XML);
				if (IsEncryptDataFile)
				{
					data = Encryption.Encrypt(data, EncryptionKey);
				}
				saved = ElriLio.GameEngine.SavePlayerData("Settings", data);
			}
			catch (Exception e)
			{
				MyDebug.LogError(e.Message + '\n' + e.Data);
				saved = false;
			}
			// The semaphore is released after a non-forced call even when the save failed; forced
			// calls neither set nor clear it.
			if (!force)
			{
				StartCoroutine(ClearSavingSemaphore());
			}
			return saved;
		}
		return false;
	}

	/// <summary>
	/// Uses real time, so the release still happens when Time.timeScale is 0.
	/// </summary>
	private IEnumerator ClearSavingSemaphore()
	{
		yield return new WaitForSecondsRealtime(2f);
		savingSemaphore = false;
	}

	/// <summary>
	/// Reads "Settings". Content that does not start with "&lt;?xml" is decrypted first, then
	/// deserialized into PProgress. Missing, empty or undeserializable data, or any exception,
	/// replaces PProgress with a default and saves it. It returns true only when the file was
	/// deserialized, but the InitState steps at the end always run.
	/// </summary>
	public bool LoadPProgres()
	{
		bool loaded = false;
		string data = string.Empty;
		try
		{
			bool found = ElriLio.GameEngine.LoadPlayerData("Settings", ref data);
			bool isEncrypted;
			if (found)
			{
				isEncrypted = !data.StartsWith("<?xml");
			}
			else
			{
				isEncrypted = false;
			}
			if (!string.IsNullOrEmpty(data) && isEncrypted)
			{
				data = Encryption.Decrypt(data, EncryptionKey);
			}
			if (found && !string.IsNullOrEmpty(data))
			{
				// On success, coins from the file move into the store when larger, and
				// PProgress.Coins is then zeroed so the store holds the only count.
				PlayerPrefrence progress = (PlayerPrefrence)ElriLio.GameEngine.Deserialize(typeof(PlayerPrefrence), data, ElriLio.SerializationType.XML);
				if (progress != null)
				{
					PProgress = progress;
					data = string.Empty;
					loaded = true;
					BrawlsDataHandler.instance.OnDataLoaded();
					if (PProgress.Coins > Core.Store.GetCurrencyCount())
					{
						Core.Store.SetCurrencyCount(PProgress.Coins);
					}
					PProgress.Coins = 0;
				}
				else
				{
					MyDebug.Log("GUtility::LoadPlayerPreferenes => corrupted data found");
					GeDefaultProgress();
				}
			}
			else
			{
				MyDebug.Log("GUtility::LoadPlayerPreferenes => Data not found");
				GeDefaultProgress();
			}
		}
		catch (Exception)
		{
			GeDefaultProgress();
			loaded = false;
		}
		// Once the loaded or default progress says the tutorial is over, a cloud-persisted flag
		// records it.
		if (!PProgress.IsTutorial)
		{
			Core.Data.GetProperty<bool>("tutorial_is_finished", Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
			Core.Data.SaveAll();
		}
		// Init state is left on every path, so startup continues even when loading fails.
		InitState.isFileLoaded = true;
		InitState.isTutorialFromFile = PProgress.IsTutorial;
		InitState.LeaveInitState();
		return loaded;
	}

	/// <summary>
	/// Adds each inspector achievement whose IOSID is not yet in the saved list. Existing saved
	/// entries are left untouched, so their progress survives.
	/// </summary>
	private void UpdateAchievemetns()
	{
		foreach (Achievement editorAchievement in Achievements)
		{
			bool exists = false;
			foreach (Achievement savedAchievement in PProgress.Achievements)
			{
				if (editorAchievement.IOSID.Equals(savedAchievement.IOSID))
				{
					exists = true;
				}
			}
			if (!exists)
			{
				Achievement copy = editorAchievement.Copy();
				PProgress.Achievements.Add(copy);
			}
		}
	}

	/// <summary>
	/// For each inspector mode, the saved mode with the same ModeName gets its matching
	/// achievements refreshed and any missing ones added; a mode with no saved entry is added as a
	/// copy. Saved modes with no inspector counterpart are kept.
	/// </summary>
	private void UpdateModeInfo()
	{
		if (PProgress.Modes == null)
		{
			PProgress.Modes = new List<Mode>();
		}
		foreach (Mode editorMode in Singleton<GUtility>.Me.EMode)
		{
			MyDebug.Log("Editor Mode: " + editorMode.ModeName);
			bool modeExists = false;
			foreach (Mode savedMode in PProgress.Modes)
			{
				if (savedMode.ModeName != editorMode.ModeName)
				{
					continue;
				}
				modeExists = true;
				foreach (Achievement editorAchievement in editorMode.Achievements)
				{
					bool achievementExists = false;
					foreach (Achievement savedAchievement in savedMode.Achievements)
					{
						if (savedAchievement.IOSID != editorAchievement.IOSID)
						{
							continue;
						}
						achievementExists = true;
						// Only these definition fields are overwritten from the inspector; any
						// other field on the saved achievement keeps its stored value.
						savedAchievement.AType = editorAchievement.AType;
						savedAchievement.AchiValue = editorAchievement.AchiValue;
						savedAchievement.SwarmID = editorAchievement.SwarmID;
						savedAchievement.GPGID = editorAchievement.GPGID;
						savedAchievement.Message = editorAchievement.Message;
						savedAchievement.AnalyticValue = editorAchievement.AnalyticValue;
						savedAchievement.PrefKey = editorAchievement.PrefKey;
					}
					if (!achievementExists)
					{
						Achievement copy = editorAchievement.Copy();
						savedMode.Achievements.Add(copy);
					}
				}
			}
			if (!modeExists)
			{
				PProgress.Modes.Add(editorMode.Copy());
			}
		}
	}

	/// <summary>
	/// The emptied Modes list is refilled by UpdateModeInfo, which Start calls after loading. The
	/// save is non-forced, so it is skipped if another save ran in the last two seconds.
	/// </summary>
	private void GeDefaultProgress()
	{
		PProgress = new PlayerPrefrence();
		PProgress.Modes = new List<Mode>();
		SavePProgres(false, true);
		MyDebug.Log("GeDefaultProgress => Save Progress");
	}

	/// <summary>
	/// Resetting to zero and then adding means the score-gain wild card also applies to the initial
	/// value.
	/// </summary>
	public void SetScore(int score)
	{
		ElriLioScore = 0;
		AddScore(score);
	}

	/// <summary>
	/// An active score-gain card adds a percentage rounded up. For example, 25 points at 10% gives
	/// 2.5, rounded up to 3, for a gain of 28. The boosted gain is what UpdateScoreParameters and
	/// OnScoreUpdate receive.
	/// </summary>
	public void AddScore(int value)
	{
		int scoreGainPercent = WildCards.WildCardsHandler.instance.GetUsedCardIntParam(WildCards.eCardType.ScoreGain);
		if (scoreGainPercent > 0)
		{
			value += Mathf.CeilToInt((float)value * (float)scoreGainPercent * 0.01f);
		}
		ElriLioScore += value;
		CurPMode.Score = ElriLioScore;
		UpdateScoreParameters(value, true);
	}

	/// <summary>
	/// Coins are recomputed from the total score rather than accumulated: whole multiples of
	/// ScoreBonusAtEvery times ScoreBonus. For example, 2350 points with a step of 1000 and a bonus
	/// of 5 give 2 × 5 = 10 coins. A step of 0 gives no coins and avoids dividing by zero.
	/// </summary>
	public void UpdateScoreParameters(int scoreGain, bool animation = true)
	{
		int bonusCount = 0;
		if (CurEMode.ScoreBonusAtEvery > 0)
		{
			bonusCount = CurPMode.Score / CurEMode.ScoreBonusAtEvery;
		}
		CurPMode.CoinAwarded = bonusCount * CurEMode.ScoreBonus;
		Singleton<AchievementManager>.Me.CheckAchievement(ElriLioScore, AchievementType.Score, CurPMode.ModeName);
		if (OnScoreUpdate != null)
		{
			OnScoreUpdate(ElriLioScore, scoreGain, animation);
		}
		ModeManager.Me.UnlockExtremeMode(ElriLioScore);
	}

	/// <summary>
	/// Uses the same rule as ReportScore: the best score only rises, and only outside multiplayer,
	/// after which it is written to the cloud and saved.
	/// </summary>
	public void SetHighscore()
	{
		if (Singleton<GUtility>.Me.ElriLioScore > Singleton<GUtility>.Me.CurPMode.BestScore && !Singleton<GUtility>.Me.CurEMode.IsMultiplyer)
		{
			Singleton<GUtility>.Me.CurPMode.BestScore = Singleton<GUtility>.Me.ElriLioScore;
			Singleton<GUtility>.Me.SetDataToiCould();
			Singleton<GUtility>.Me.SavePProgres(false, true);
		}
	}

	public void UpdateHighscore()
	{
		if (OnHighscoreUpdate != null)
		{
			OnHighscoreUpdate(HighscoreHandler.GetCurrentHighScore());
		}
	}

	public void HighScoreGC(ButtonEventArgs args)
	{
		MyDebug.Log("GC HighScoreGC");
		PluginManager.ShowLeaderboards(LeaderboardTimeScope.all);
		PluginManager.LogEvent("click_game_rank_button");
	}

	/// <summary>
	/// Hides the settings menu when it was open, then moves input to the Wait layer after the frame
	/// ends. After 0.2 s it opens the leaderboard window that matches gameMode. Modes other than
	/// the three listed use the multiplayer week mode.
	/// </summary>
	public IEnumerator HighScore(ButtonEventArgs args)
	{
		isAMWPFSPChallengeScreen = true;
		amwpfLastLayer = ElriLio.GameEngine.CurrentLayer;
		if (amwpfLastLayer.Equals("Settings"))
		{
			SingletonAuto<NotificationCentre>.Me.PostNotification(new IxlaVel.Gaming.Engine.Notifications.Notification(this, "HideSettingMenu", new ButtonEventArgs()));
		}
		yield return new WaitForEndOfFrame();
		ElriLio.GameEngine.CurrentLayer = "Wait";
		MyDebug.Log("amwpfLastLayer: " + amwpfLastLayer);
		yield return StartCoroutine(ElriLio.GameEngine.Wait(0.2f));
		AMWPF_SP_ChallengeScreenStart = DateTime.UtcNow;
		switch (gameMode)
		{
			case GameModes.Challenge:
				ZENVINIA.Betting.ShowBasicLeaderboardsWindow("extreme", null, ZENVINIA.ChallengeRankingFilter.Global);
				break;
			case GameModes.Classic:
				ZENVINIA.Betting.ShowBasicLeaderboardsWindow("open", null, ZENVINIA.ChallengeRankingFilter.Global);
				break;
			case GameModes.ElriLio2:
				ZENVINIA.Betting.ShowBasicLeaderboardsWindow("Block_Lock", null, ZENVINIA.ChallengeRankingFilter.Global);
				break;
			default:
				ZENVINIA.Betting.ShowBasicLeaderboardsWindow(ZENVINIA.MultiplayerState.weekMode, null, ZENVINIA.ChallengeRankingFilter.Global);
				break;
		}
	}

	/// <summary>
	/// Maps through viewport coordinates, so the point keeps its screen position under toCam; the
	/// viewport z, the distance from fromCam, is reused as the distance from toCam.
	/// </summary>
	public Vector3 GetTransformPosInCam(Transform transf, Camera fromCam, Camera toCam)
	{
		Vector3 position = fromCam.WorldToViewportPoint(transf.position);
		position = toCam.ViewportToWorldPoint(position);
		return position;
	}

	/// <summary>
	/// Besides moving the object, this puts it and all of its children on toCam's layer.
	/// </summary>
	public void ChangeCam(GameObject obj2ChngCam, Camera fromCam, Camera toCam)
	{
		Vector3 position = fromCam.WorldToViewportPoint(obj2ChngCam.transform.position);
		position = toCam.ViewportToWorldPoint(position);
		obj2ChngCam.transform.position = position;
		obj2ChngCam.layer = toCam.gameObject.layer;
		obj2ChngCam.GetComponentsInChildren<Transform>().ToList().ForEach(o => o.gameObject.layer = toCam.gameObject.layer);
	}

	public Vector3 ConvertVector3BetweenCameras(Vector3 inputVector3, Camera fromCam, Camera toCam)
	{
		Vector3 position = fromCam.WorldToViewportPoint(inputVector3);
		position = toCam.ViewportToWorldPoint(position);
		return position;
	}

	/// <summary>
	/// Takes an animated text object from the factory, places it on the "8_GamePaly" layer at full
	/// scale, and clears its trail so no streak is drawn from its previous position.
	/// </summary>
	public GameObject GetMoveObj(Vector3 pos)
	{
		GameObject moveObj = PrefabsFactory.Instantiate(CustomParticlesHandler.instance.AnimTextMesh, 1);
		moveObj.layer = LayerMask.NameToLayer("8_GamePaly");
		moveObj.GetComponentsInChildren<Transform>().ToList().ForEach(o => o.gameObject.layer = LayerMask.NameToLayer("8_GamePaly"));
		moveObj.transform.localScale = new Vector3(1f, 1f, 1f);
		moveObj.SetActive(true);
		moveObj.transform.position = pos;
		pos.z--;
		moveObj.GetComponentInChildren<TrailRenderer>().Clear();
		return moveObj;
	}

	/// <summary>
	/// Both moves are linear and ignore the time scale, so they still run while the game is paused.
	/// </summary>
	public void MoveY(GameObject obj, float yPos, float moveTime)
	{
		iTween.MoveTo(obj, iTween.Hash("y", yPos, "time", moveTime, "ignoretimescale", true, "easeType", iTween.EaseType.linear));
	}

	public void MoveX(GameObject obj, float xPos, float moveTime)
	{
		iTween.MoveTo(obj, iTween.Hash("x", xPos, "time", moveTime, "ignoretimescale", true, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Stops any running tween on the object first and registers the new tween id so a later Stop
	/// can cancel it.
	/// </summary>
	public void PunchObject(GameObject g, float x, float y, float time)
	{
		bTween.instance.Stop(g);
		int id = bTween.instance.ScaleTo(g.transform, new Vector3(x, y, 1f), time, bTween.eLoopType.None, Ease.EaseOutBack, true);
		bTween.instance.RegisterID(g, id);
	}

	/// <summary>
	/// Null entries are skipped. Stopping iTween first keeps a running tween from overriding the
	/// scale set here.
	/// </summary>
	public void ScaleObjTo_1_1_1_forLang(List<GameObject> pumpObjs)
	{
		foreach (GameObject go in pumpObjs)
		{
			if (go == null)
			{
				continue;
			}
			iTween.Stop(go);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void ScaleObjTo_0_0_1_forLang(List<GameObject> pumpObjs)
	{
		foreach (GameObject go in pumpObjs)
		{
			if (go == null)
			{
				continue;
			}
			iTween.Stop(go);
			go.transform.localScale = new Vector3(0f, 0f, 1f);
		}
	}

	/// <summary>
	/// Both overloads forward to the full version with pump scale 1, a 0.2 s tween and no fixed
	/// wait.
	/// </summary>
	public IEnumerator PunchInObjects(List<GameObject> pumpObjs, bool isRandomWait)
	{
		yield return StartCoroutine(PunchInObjects(pumpObjs, 1f, 0.2f, 0f, isRandomWait, 0f, 0.05f));
	}

	public IEnumerator PunchInObjects(List<GameObject> pumpObjs, bool isRandomWait, float rndMin, float rndMax)
	{
		yield return StartCoroutine(PunchInObjects(pumpObjs, 1f, 0.2f, 0f, isRandomWait, rndMin, rndMax));
	}

	/// <summary>
	/// Collapses every object to zero scale first, then grows them one by one to pumpTo. The list
	/// is shuffled in place, so the caller's list order changes. When both the random wait and a
	/// fixed wait are set, both run after each object.
	/// </summary>
	public IEnumerator PunchInObjects(List<GameObject> pumpObjs, float pumpTo = 1f, float time = 0.2f, float wait = 0f, bool isRandomWait = false, float rndMin = 0f, float rndMax = 0.05f)
	{
		ScaleObjTo_0_0_1_forLang(pumpObjs);
		ElriLio.MyExtensions.Shuffle(pumpObjs);
		foreach (GameObject go in pumpObjs)
		{
			if (go == null)
			{
				continue;
			}
			bTween.instance.Stop(go);
			int id = bTween.instance.ScaleTo(go.transform, new Vector3(pumpTo, pumpTo, 1f), time, bTween.eLoopType.None, Ease.EaseOutBack, true);
			bTween.instance.RegisterID(go, id);
			if (isRandomWait)
			{
				yield return StartCoroutine(ElriLio.GameEngine.Wait(UnityEngine.Random.Range(rndMin, rndMax)));
			}
			if (wait > 0f)
			{
				yield return StartCoroutine(ElriLio.GameEngine.Wait(wait));
			}
		}
	}

	/// <summary>
	/// Unlike PunchInObjects, this keeps the list order and does not reset scales first.
	/// </summary>
	public IEnumerator PunchOutObjects(List<GameObject> pumpObjs, float pumpTo = 0f, float time = 0.1f, float wait = 0f)
	{
		foreach (GameObject go in pumpObjs)
		{
			if (go == null)
			{
				continue;
			}
			bTween.instance.Stop(go);
			int id = bTween.instance.ScaleTo(go.transform, new Vector3(pumpTo, pumpTo, 1f), time, bTween.eLoopType.None, Ease.EaseOutBack, true);
			bTween.instance.RegisterID(go, id);
			if (wait > 0f)
			{
				yield return StartCoroutine(ElriLio.GameEngine.Wait(wait));
			}
		}
	}

	/// <summary>
	/// Loops the scale back and forth between its current value and 0.8; StopPumpObject stops the
	/// loop and returns the scale to 1.
	/// </summary>
	public void StartPumpObject(GameObject go)
	{
		iTween.Stop(go);
		iTween.ScaleTo(go, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}

	public void StopPumpObject(GameObject go)
	{
		iTween.Stop(go);
		iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1, "time", 0.5f, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// The object is destroyed after 0.5 s, the same time the move takes.
	/// </summary>
	public void FlyObjectEffect(GameObject aniGO, Vector3 pos)
	{
		bTween.instance.MoveTo(aniGO.transform, pos, 0.5f, false, bTween.eLoopType.None, Ease.Linear, true);
		PrefabsFactory.Destroy(aniGO, 0.5f);
	}

	/// <summary>
	/// args.Data gives the degrees per one-second loop. When parsing fails, TryParse sets the angle
	/// to 0.
	/// </summary>
	public void RotateObjConti(ButtonEventArgs args)
	{
		float angle = 0f;
		float.TryParse(args.Data, out angle);
		iTween.Stop(args.Container);
		iTween.RotateBy(args.Container, iTween.Hash("z", angle, "time", 1f, "ignoretimescale", true, "islocal", true, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
	}

	public void StopRotatingObj(ButtonEventArgs args)
	{
		iTween.Stop(args.Container);
	}

	public void ResetRotatingObj(ButtonEventArgs args)
	{
		iTween.Stop(args.Container);
		args.Container.transform.localEulerAngles = Vector3.zero;
	}

	public void RotateToObjPartial(ButtonEventArgs args)
	{
		float angle = 0f;
		float.TryParse(args.Data, out angle);
		iTween.Stop(args.Container);
		iTween.RotateTo(args.Container, iTween.Hash("z", angle, "time", 0.25f, "ignoretimescale", true, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Only positive angles rotate the object; zero, negative or unparsable data just stops any
	/// current rotation.
	/// </summary>
	public void RotateByObjPartial(ButtonEventArgs args)
	{
		float angle = 0f;
		float.TryParse(args.Data, out angle);
		iTween.Stop(args.Container);
		if (angle > 0f)
		{
			iTween.RotateBy(args.Container, iTween.Hash("z", angle, "time", 0.25f, "ignoretimescale", true, "islocal", true, "easetype", iTween.EaseType.linear));
		}
	}

	public void RotateByObjAsSyncEffect(ButtonEventArgs args)
	{
		float angle = 0f;
		float.TryParse(args.Data, out angle);
		iTween.Stop(args.Container);
		iTween.RotateTo(args.Container, iTween.Hash("z", angle, "time", 0.5f, "ignoretimescale", true, "islocal", true, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}

	/// <summary>
	/// Defaults to 0.9. Unparsable data makes TryParse set the scale to 0, which the check below
	/// turns back into 0.9.
	/// </summary>
	public void HoverInPopEffect(ButtonEventArgs args)
	{
		if (args.ExtraGameObject == null)
		{
			return;
		}
		float scale = 0.9f;
		if (!string.IsNullOrEmpty(args.Data))
		{
			float.TryParse(args.Data, out scale);
			if (scale <= 0f)
			{
				scale = 0.9f;
			}
		}
		bTween.instance.Stop(args.ExtraGameObject);
		int id = bTween.instance.ScaleTo(args.ExtraGameObject.transform, new Vector3(scale, scale, 1f), 0.02f, bTween.eLoopType.None, Ease.Linear, true);
		bTween.instance.RegisterID(args.ExtraGameObject, id);
	}

	/// <summary>
	/// Mirrors HoverInPopEffect but returns to 1 by default.
	/// </summary>
	public void HoverOutPopEffect(ButtonEventArgs args)
	{
		if (args.ExtraGameObject == null)
		{
			return;
		}
		float scale = 1f;
		if (!string.IsNullOrEmpty(args.Data))
		{
			float.TryParse(args.Data, out scale);
			if (scale <= 0f)
			{
				scale = 1f;
			}
		}
		bTween.instance.Stop(args.ExtraGameObject);
		int id = bTween.instance.ScaleTo(args.ExtraGameObject.transform, new Vector3(scale, scale, 1f), 0.02f, bTween.eLoopType.None, Ease.Linear, true);
		bTween.instance.RegisterID(args.ExtraGameObject, id);
	}

	/// <summary>
	/// Devices with 512 MB or less get quality level 0 and all others level 1, clamped to the
	/// levels that exist. With only one level defined, both cases use 0.
	/// </summary>
	public void SetQuality()
	{
		MyDebug.Log("QualitySettingIndex: " + QualitySettings.GetQualityLevel());
		int qualityIndex;
		if (SystemInfo.systemMemorySize <= 512)
		{
			qualityIndex = 0;
			Application.targetFrameRate = 60;
		}
		else
		{
			qualityIndex = 1;
			Application.targetFrameRate = 60;
		}
		qualityIndex = Mathf.Clamp(qualityIndex, 0, QualitySettings.names.Length - 1);
		MyDebug.Log("QualitySettingIndex: " + qualityIndex + " " + QualitySettings.names[qualityIndex]);
		QualitySettings.SetQualityLevel(qualityIndex);
	}

	/// <summary>
	/// Builds a 14-digit string from the UTC time, seconds first, so two calls in the same second
	/// return the same value.
	/// </summary>
	public string GetDummyID()
	{
		return string.Format("{0:ssmmHHddMMyyyy}", DateTime.UtcNow);
	}

	public void AddInCoin(int value)
	{
		MyDebug.Log("Adding Coins  " + value);
		Core.Store.AddCurrency(value);
	}

	/// <summary>
	/// The event receives curMode, which StartGame has just set through SetGameMode.
	/// </summary>
	public void OnStartGame(GameModes mode)
	{
		if (startGame != null)
		{
			startGame(curMode);
		}
	}

	/// <summary>
	/// The integer is cast directly to GameModes. When several entries share a name the last one
	/// wins, and with no match CurEMode and CurPMode keep their previous values.
	/// </summary>
	public void SetGameMode(int modeDataIndex)
	{
		curMode = (GameModes)modeDataIndex;
		gameMode = curMode;
		foreach (Mode editorMode in EMode)
		{
			if (editorMode.ModeName == curMode)
			{
				CurEMode = editorMode;
			}
		}
		foreach (Mode savedMode in PProgress.Modes)
		{
			if (savedMode.ModeName == curMode)
			{
				CurPMode = savedMode;
			}
		}
	}

	public void StartGame(GameModes mode)
	{
		StartGame((int)mode, false);
	}

	/// <summary>
	/// The mode must be set before the event fires and before the "game" state loads, so listeners
	/// and the new state see the chosen mode.
	/// </summary>
	public void StartGame(int modeDataIndex, bool noLoadingScreen = false)
	{
		SetGameMode(modeDataIndex);
		OnStartGame(curMode);
		Core.States.SwitchState("game", null, noLoadingScreen ? Valtanix.States.LoadingWindowBehaviour.None : Valtanix.States.LoadingWindowBehaviour.Show);
	}

	/// <summary>
	/// The board is only saved and OnBoardDestroy only raised when leaving during gameplay; CurMenu
	/// returns to Menu even when there is no board.
	/// </summary>
	public void LeaveTheGame()
	{
		if (Singleton<BoardBehaviour>.Me != null)
		{
			Singleton<BoardBehaviour>.Me.ClearPowerHelp();
			BoardBehaviour.isGamePlay = false;
			if (Singleton<BoardBehaviour>.Me != null)
			{
				Singleton<BoardBehaviour>.Me.DisableBlockEffects();
			}
			if (Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
			{
				Singleton<BoardBehaviour>.Me.GenData2Save(true, true);
				if (OnBoardDestroy != null)
				{
					OnBoardDestroy();
				}
			}
			Singleton<BoardBehaviour>.Me.ClearAddons();
		}
		Singleton<GUtility>.Me.CurMenu = Menus.Menu;
	}

	/// <summary>
	/// The status is matched case-insensitively and "win" is checked first, so a string containing
	/// both "win" and "lose" counts as a win. Any other text resets both streaks without counting a
	/// match. The result is saved non-forced.
	/// </summary>
	public void SetGameStatstict(string status)
	{
		if (status.ToLower().Contains("win"))
		{
			Singleton<GUtility>.Me.CurPMode.MatchWon++;
			Singleton<GUtility>.Me.CurPMode.ContiWon++;
			Singleton<GUtility>.Me.CurPMode.ContiLost = 0;
		}
		else if (status.ToLower().Contains("lose"))
		{
			Singleton<GUtility>.Me.CurPMode.MatchLost++;
			Singleton<GUtility>.Me.CurPMode.ContiLost++;
			Singleton<GUtility>.Me.CurPMode.ContiWon = 0;
		}
		else
		{
			Singleton<GUtility>.Me.CurPMode.ContiWon = 0;
			Singleton<GUtility>.Me.CurPMode.ContiLost = 0;
		}
		Singleton<GUtility>.Me.SavePProgres(false, true);
	}
}
