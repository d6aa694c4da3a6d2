/*
 * Keeps the weekly brawl's state in static fields (mode, week, remaining time, best score, ranks,
 * rewards) and refreshes it from MultiplayerState in GetWeekModeStats, which is reached from
 * ZENVINIA initialization, app resume, week end, or the throttled and retried calls of
 * UpdateBrawlsData. Each refresh saves the week and reward data to PlayerPrefs and, when
 * available, cloud save, fires OnStatsUpdate, schedules a local notification for the brawl's end,
 * and resets stored brawl progress when the loaded week differs from the one kept in player
 * progress. Loading merges cloud, local and in-memory values by taking the max or min. The class
 * also acts as a mail entry while a brawl is open and its board is unvisited.
 */
using ZENVINIA;
using Multiplayer;
using UnityEngine;
using System;
using ElriLio;
using static Core;
using Valtanix.UI;
using System.Text;
using UnityEngine.UI;
using System.Collections.Generic;

public class BrawlsDataHandler : MonoBehaviour, MailSystem.IMail
{
    /// <summary>
    /// Set in Awake; while it is null, TimeLeft returns the raw stored seconds without subtracting
    /// elapsed time.
    /// </summary>
    public static BrawlsDataHandler instance;

    public static string worldRank = string.Empty;
    public static string countryRank = string.Empty;

    public static string modeName = string.Empty;
    /// <summary>
    /// -1 means no brawl is known; OnApplicationPause sets it back to -1 on resume when timed out
    /// or offline, so IsBrawlAvailableNoTime is false until the next refresh.
    /// </summary>
    public static int mode = -1;

    public static float score;

    public static int week;

    public static int rewards;
    /// <summary>
    /// int.MaxValue stands for no placement received yet; HandleRewardReceived and LoadPrefs keep
    /// the smallest rank seen.
    /// </summary>
    public static int rewardRank = int.MaxValue;

    public static int worldRankInt = -1;
    public static int countryRankInt = -1;

    /// <summary>
    /// Seconds remaining as read at lastUpdateTime; TimeLeft subtracts the seconds elapsed since
    /// then.
    /// </summary>
    static int timeLeft = -1;
    static int previousWorldRank;
    static int previousCountryRank;
    static bool weeklyBrawlBoardVisited;

    /// <summary>
    /// Example: 3600 seconds fetched, read 90 seconds later, gives 3510. After expiry this goes
    /// negative, which BrawlsTimersHandler uses to force a refresh.
    /// </summary>
    public static int TimeLeft
    {
        get
        {
            if (instance == null)
            {
                return timeLeft;
            }
            else
            {
                return timeLeft - instance.GetSecondsAfterLastUpdate();
            }
        }
    }
    public static bool EnableMessageButton { get { return IsBrawlAvailableNoTime() && !WeeklyBrawlBoardVisited; } }
    public static bool WeeklyBrawlBoardVisited
    {
        get
        {
            return weeklyBrawlBoardVisited;
        }
        // Every assignment, including the one in LoadPrefs, writes PlayerPrefs and calls
        // MailUpdate so the mail button follows the flag; MailSystem.instance has to exist by
        // then.
        set
        {
            weeklyBrawlBoardVisited = value;
            PlayerPrefs.SetInt("WeeklyBrawlBoardVisited", Convert.ToInt32(weeklyBrawlBoardVisited));
            MailSystem.instance.MailUpdate();
        }
    }

    public static System.Action OnStatsUpdate;
    public static System.Action NewWeekEvent;

    float lastUpdateTime;

    int lastLoadedWeek = -1;

    int actBrawlMode = -1;

    public static GameModes CurrentMode
    {
        get
        {
            // Any brawl number below Brawl1 is raised to Brawl1, so this property returns Brawl1
            // or a later mode.
            int brawlMode = GameModesHandler.GetBrawlNumber(MultiplayerState.weekMode);

            brawlMode = Math.Max(brawlMode, (int)GameModes.Brawl1);

            return (GameModes)brawlMode;
        }
    }

    /// <summary>
    /// Seconds that must pass before an unforced UpdateBrawlsData call fetches again.
    /// </summary>
    public float minDelayBetweenUpdates = 60f;

    float lastReportScoreTime;
    public float minDelayBetweenReports = 3f;

    bool zenviniaIsInitialized;

    [ResourcePicker]
    public string newBrawlMail;

    public Color[] brawlsColors;

    void Awake()
    {
        instance = this;
        // Survives scene loads, so the event subscriptions made in Start stay live for the whole
        // session.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Reads the saved values before subscribing; LoadCompleteHandler calls LoadPrefs again
        // once cloud save finishes, merging the cloud values in.
        LoadPrefs();

        ZENVINIAHandler.ZENVINIAInitializedEvent += ZENVINIAInitEvent;
        PM.CloudSave.LoadCompleteHandler += LoadCompleteHandler;
        Client.Instance.RewardReceived += HandleRewardReceived;
        ZENVINIAHandler.WeekEnded += HandleWeekEnded;
        GUtility.startGame += HandleStartGame;
    }

    void OnDestroy()
    {
        ZENVINIAHandler.ZENVINIAInitializedEvent -= ZENVINIAInitEvent;
        PM.CloudSave.LoadCompleteHandler -= LoadCompleteHandler;
        Client.Instance.RewardReceived -= HandleRewardReceived;
        ZENVINIAHandler.WeekEnded -= HandleWeekEnded;
        GUtility.startGame -= HandleStartGame;
    }
    void OnApplicationPause(bool pause)
    {
        // Only resuming matters; pausing does nothing.
        if (pause)
        {
            return;
        }

        //if timeout or no internet connection.
        if (TimeLeft < 0 || !isInternetConnection())
        {
            mode = -1;
        }

        // we have to update brawl info
        UpdateBrawlsData(true);

        //request to clear all the local notifications to avoid double mgs
        if (PluginManager.IsPluginManagerReady)
        {
            PluginManager.ClearReceivedLocalNotifications();
            PluginManager.ClearGameNotifications();
        }
    }

    void HandleStartGame(GameModes mode)
    {
        if (GameModesHandler.IsBrawlMode(mode))
        {
            WeeklyBrawlBoardVisited = true;
        }
    }

    void ZENVINIAInitEvent()
    {
		zenviniaIsInitialized = true;
		UpdateBrawlsData(true);
    }

    void LoadCompleteHandler()
    {
        LoadPrefs();
    }

    void HandleRewardReceived(List<ZENVINIA.Reward> rewards)
    {
        // Amounts add up and the rank keeps the lowest: rewards of 50 at rank 3 and 20 at rank 7
        // add 70 and bring rewardRank down to 3. The totals are only persisted at the next
        // SavePrefs or SaveRewardsData.
        foreach (ZENVINIA.Reward reward in rewards)
        {
            BrawlsDataHandler.rewards += reward.amount;
            BrawlsDataHandler.rewardRank = Mathf.Min(BrawlsDataHandler.rewardRank, reward.rank);
        }
    }

    void HandleWeekEnded()
    {
        // Get new weekly data
        GetWeekModeStats();
        OnDataLoaded();
        WeeklyBrawlBoardVisited = false;
    }

    void LoadPrefs()
    {
        // Merge by max: cloud week 12 and local week 11 give 12. rewardRank merges by min, so
        // cloud MaxValue, local 4 and memory MaxValue give 4. SavePrefs then writes the merged
        // values back to both stores.
        lastLoadedWeek = Mathf.Max(PM.CloudSave.GetInt("LastLoadedWeek", 1), PlayerPrefs.GetInt("LastLoadedWeek", 1));
        rewards = Mathf.Max(new int[] { PM.CloudSave.GetInt("RewardsFromBrawl"), PlayerPrefs.GetInt("RewardsFromBrawl"), BrawlsDataHandler.rewards });
        rewardRank = Mathf.Min(new int[] { PM.CloudSave.GetInt("LastPlaceInBrawl", int.MaxValue), PlayerPrefs.GetInt("LastPlaceInBrawl", int.MaxValue), BrawlsDataHandler.rewardRank });

        previousWorldRank = Mathf.Max(PM.CloudSave.GetInt("PreviousWorldRank", 0), PlayerPrefs.GetInt("PreviousWorldRank", 0));
        previousCountryRank = Mathf.Max(PM.CloudSave.GetInt("PreviousCountryRank", 0), PlayerPrefs.GetInt("PreviousCountryRank", 0));

        // The visited flag lives only in PlayerPrefs and is never written to cloud save.
        WeeklyBrawlBoardVisited = Convert.ToBoolean(PlayerPrefs.GetInt("WeeklyBrawlBoardVisited", 0));

        SavePrefs();
    }
    void SavePrefs()
    {
        // With cloud save available, each value goes to both stores; otherwise it goes only to
        // PlayerPrefs.
        if (PM.CloudSave.isAvailable)
        {
            PM.CloudSave.SetInt("LastLoadedWeek", lastLoadedWeek);
            PlayerPrefs.SetInt("LastLoadedWeek", lastLoadedWeek);
        }
        else
        {
            PlayerPrefs.SetInt("LastLoadedWeek", lastLoadedWeek);
        }
        SaveRewardsData();
        SavePreviousRanks();
    }

    static void SaveRewardsData()
    {
        if (PM.CloudSave.isAvailable)
        {
            PM.CloudSave.SetInt("RewardsFromBrawl", rewards);
            PlayerPrefs.SetInt("RewardsFromBrawl", rewards);
            PM.CloudSave.SetInt("LastPlaceInBrawl", rewardRank);
            PlayerPrefs.SetInt("LastPlaceInBrawl", rewardRank);
        }
        else
        {
            PlayerPrefs.SetInt("RewardsFromBrawl", rewards);
            PlayerPrefs.SetInt("LastPlaceInBrawl", rewardRank);
        }
    }

    static void SavePreviousRanks()
    {
        if (PM.CloudSave.isAvailable)
        {
            PM.CloudSave.SetInt("PreviousWorldRank", previousWorldRank);
            PlayerPrefs.SetInt("PreviousWorldRank", previousWorldRank);
            PM.CloudSave.SetInt("PreviousCountryRank", previousCountryRank);
            PlayerPrefs.SetInt("PreviousCountryRank", previousCountryRank);
        }
        else
        {
            PlayerPrefs.SetInt("PreviousWorldRank", previousWorldRank);
            PlayerPrefs.SetInt("PreviousCountryRank", previousCountryRank);
        }
    }

    public static void ClearRewardData()
    {
        // Returns to the no-reward state (0 and int.MaxValue) and persists it at once.
        rewards = 0;
        rewardRank = int.MaxValue;
        SaveRewardsData();
    }

    /// <summary>
    /// Allows at most one pending delayed update; calls made while one is waiting are dropped.
    /// </summary>
    bool isInvokingUpdate;
    void InvokeUpdateBrawlsData(float delay)
    {
        if (!isInvokingUpdate)
        {
            isInvokingUpdate = true;
            StartCoroutine(InvokeUpdateBrawlsDataCoroutine(delay));
        }
    }

    System.Collections.IEnumerator InvokeUpdateBrawlsDataCoroutine(float delay)
    {
        // Real-time wait, unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);

        // Cleared before the call so that UpdateBrawlsData can schedule another retry if it is
        // still offline.
        isInvokingUpdate = false;

        UpdateBrawlsData();
    }

    /// <summary>
    /// Without a connection or before ZENVINIA is ready, retries every 5 seconds until both hold;
    /// otherwise fetches only when forced or after minDelayBetweenUpdates has passed.
    /// </summary>
    public void UpdateBrawlsData(bool force = false)
    {
        if (isInternetConnection() && this.zenviniaIsInitialized)
        {
            // Example: with a 60 second delay and the last update at 100 seconds, unforced calls
            // fetch only after 160 seconds.
            if (force || lastUpdateTime + minDelayBetweenUpdates < Time.realtimeSinceStartup)
            {
                GetWeekModeStats();
            }
        }
        else
        {
            if (ZENVINIAHandler.IsInitialized() && GameEngine.CurrentLayer != "Game Play")
            {
                InvokeUpdateBrawlsData(5f);
            }
            else
            {
                InvokeUpdateBrawlsData(5f);
            }

        }
    }

    void GetWeekModeStats()
    {
        timeLeft = MultiplayerState.remainingLeagueTime;
        week = MultiplayerState.week;
        mode = GameModesHandler.GetBrawlNumber(MultiplayerState.weekMode);

        // modeName and score are only updated for a brawl mode; otherwise they keep their previous
        // values.
        if (GameModesHandler.IsBrawlMode(mode))
        {
            modeName = Locale.GetString(GameModesHandler.GetBrawlTitleKey((GameModes)mode));
            // Modes is indexed by the brawl's mode number.
            score = Singleton<GUtility>.Me.PProgress.Modes[mode].BestScore;
        }

        lastLoadedWeek = week;
        actBrawlMode = mode;
        
        // Runs after lastLoadedWeek is set, so the saved week matches the data just read.
        SavePrefs();

        // OnDataLoaded reads GUtility's player progress, so it is skipped until that singleton
        // exists.
        if (Singleton<GUtility>.Me != null)
        {
            OnDataLoaded();
        }

        // Set before OnStatsUpdate fires, so listeners such as BrawlsTimersHandler.UpdateTimes
        // read a TimeLeft of about timeLeft.
        lastUpdateTime = Time.realtimeSinceStartup;


        if (OnStatsUpdate != null)
        {
            OnStatsUpdate();
        }

        // Schedule new brawl notification
        if (BrawlsDataHandler.IsBrawlAvailableNoTime() && timeLeft > 0)
        {
            PluginManager.ClearReceivedLocalNotifications();
            PluginManager.ClearGameNotifications();

            string notificationMessage = Locale.GetString("Notification");

            // Add schedule
            PluginManager.ScheduleGameNotification(notificationMessage, DateTime.Now.AddSeconds(BrawlsDataHandler.TimeLeft));
        }
    }

    public static string GetCurrentBrawlNameKey()
    {
        return GameModesHandler.GetBrawlZENVINIAName((GameModes)mode);
    }

    public Color GetCurrentBrawlColor()
    {
        // Colors are indexed from Brawl1: Brawl1 reads slot 0 and Brawl3 reads slot 2, so the
        // array needs one entry per brawl and mode must be at least Brawl1.
        return brawlsColors[mode - (int)GameModes.Brawl1];
    }

    public void OnDataLoaded()
    {
        // -1 means no week has been loaded yet; a differing week recorded in the progress means
        // the stored brawl data belongs to an earlier week.
        if (Singleton<GUtility>.Me.PProgress != null && lastLoadedWeek != -1 && Singleton<GUtility>.Me.PProgress.lastLoadedWeek != lastLoadedWeek)
        {

            RemoveBrawlData(actBrawlMode);
        }
    }

    void RemoveBrawlData(int mode)
    {
        // Acts only on Brawl1 through Brawl7 and outside the "Game Play" layer; otherwise the
        // progress keeps its old week and the next OnDataLoaded tries again. Order: notify, reset
        // the mode's stats, record the week, reset ranks, end a running brawl game, save.
        if (mode >= (int)GameModes.Brawl1 && mode <= (int)GameModes.Brawl7 && GameEngine.CurrentLayer != "Game Play")
        {
            // Trigger new brawl event
            if (NewWeekEvent != null)
            {
                NewWeekEvent();
            }

            Singleton<GUtility>.Me.PProgress.Modes[mode].SetDefault();
            Singleton<GUtility>.Me.PProgress.lastLoadedWeek = lastLoadedWeek;

            ResetPreviousRanks();

            if (BoardBehaviour.Me != null &&
                Singleton<GUtility>.Me != null && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay && IsCurModeBrawl())
            {
                BoardBehaviour.Me.TimeOutGameOver(false);
            }

            Singleton<GUtility>.Me.SavePProgres(false, true);
        }
    }

    public static bool isInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool isZENVINIAConnected()
    {
        return ZENVINIAHandler.IsInitialized() && isInternetConnection();
    }

    public static bool IsBrawlAvailable()
    {
        // timeToCloseServer is the remaining time minus BrawlsTimersHandler.serverDownTime, so a
        // brawl stops being available that many seconds before it ends.
        return GameModesHandler.IsBrawlMode(mode)
            && isZENVINIAConnected()
            && BrawlsTimersHandler.timeToCloseServer > 0;
    }

    public static bool IsBrawlReloading()
    {
        // True in the window after the server closes but before new week data replaces the mode.
        return GameModesHandler.IsBrawlMode(mode) && BrawlsTimersHandler.timeToCloseServer <= 0;
    }

    public static bool IsBrawlAvailableNoTime()
    {
        // Unlike IsBrawlAvailable, this ignores the server-close window and whether ZENVINIA is
        // initialised.
        return mode >= (int)GameModes.Brawl1 && isInternetConnection();
    }

    public static void ShowBrawlHelp()
    {
        PopupWindow.PopupContent content = new PopupWindow.PopupContent();
        content.title = GameModesHandler.GetBrawlTitleKey((GameModes)mode);
        content.text = GameModesHandler.GetBrawlDescriptionKey((GameModes)mode);
        content.buttons = new string[] { "ok" };
        content.textParams = GUIConfig.instance.GetBrawlMessageParameter((GameModes)mode);
        content.hasCancelButton = false;

        PopupWindow.Instance.Show(content, null, false, false);
    }

    public static void ReportScore()
    {
        //reporting score
        if ((GameModesHandler.IsBrawlMode(GUtility.Me.CurPMode.ModeName)) &&
            instance.lastReportScoreTime + instance.minDelayBetweenReports < Time.realtimeSinceStartup)
        {
            int score = GUtility.Me.CurPMode.Score > GUtility.Me.CurPMode.BestScore ? GUtility.Me.CurPMode.Score : GUtility.Me.CurPMode.BestScore;

            instance.lastReportScoreTime = Time.realtimeSinceStartup;

            GUtility.Me.ReportZENVINIAHighScore(score, GameModesHandler.GetBrawlZENVINIAName(GUtility.Me.CurPMode.ModeName));
        }
    }


    public int GetSecondsAfterLastUpdate()
    {
        // Truncated to whole seconds for TimeLeft.
        return (int)(Time.realtimeSinceStartup - lastUpdateTime);
    }

    static void ResetPreviousRanks()
    {
        previousWorldRank = 0;
        previousCountryRank = 0;
        SavePreviousRanks();
    }

    /// <summary>
    /// Takes a snapshot of the current ranks so that the disparity methods can later compare new
    /// ranks against it.
    /// </summary>
    public static void SetPreviousRanks()
    {
        previousWorldRank = BrawlsDataHandler.worldRankInt;
        previousCountryRank = BrawlsDataHandler.countryRankInt;
        SavePreviousRanks();
    }
    public static int GetWorldRankDisparity()
    {
        // 0 means there is no snapshot. Example: current rank 40 against a previous 55 returns
        // -15.
        if (previousWorldRank == 0) return 0;
        return BrawlsDataHandler.worldRankInt - previousWorldRank;
    }
    public static int GetCountryRankDisparity()
    {
        if (previousCountryRank == 0) return 0;
        return BrawlsDataHandler.countryRankInt - previousCountryRank;
    }


    public static bool IsCurModeBrawl()
    {
        bool isBrawl;
        // Any mode other than the five listed counts as a brawl.
        switch (Singleton<GUtility>.Me.curMode)
        {
            case GameModes.ElriLio2:
            case GameModes.Classic:
            case GameModes.Challenge:
            case GameModes.Multiplayer:
            case GameModes.MPACAMTT:
                isBrawl = false;
                break;
            default:
                isBrawl = true;
                break;
        }

        return isBrawl;
    }

    /// <summary>
    /// MailSystem.IMail members: availability follows EnableMessageButton, the prefab path comes
    /// from newBrawlMail, and the priority is fixed at 0.
    /// </summary>
    public bool IsMailAvailable()
    {
        return EnableMessageButton;
    }

    public string GetPrefabResource()
    {
        return newBrawlMail;
    }

    public int GetPriority()
    {
        return 0;
    }
}
