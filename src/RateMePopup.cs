/*
 * Decides when to offer a rating prompt, using remote parameters and a highscore count kept in
 * PlayerPrefs, and shows that prompt. Static Initialize loads the count once per process. It
 * zeroes the count when the app version sorts after the one stamped at the last showing.
 * ReportHighscore raises the count, and ShouldShowPopup compares it with the remote ratio. Show,
 * YesButton and NoButton set the count to -1, which stops further counting.
 */
using UnityEngine;
using Valtanix.UI;
using Valtanix.Plugins.Social;

public class RateMePopup : ModalWindow
{
    /// <summary>
    /// Remote number of highscores per prompt; falls back to 5 when the parameter is empty or is
    /// not an integer.
    /// </summary>
    public int HighscorePerRateMe
    {
        get
        {
            string remoteParameter = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_RATE_ME_HIGHSCORE_RATIO");
            if (!string.IsNullOrEmpty(remoteParameter))
            {
                int result;
                if (!int.TryParse(remoteParameter, out result))
                {
                    result = 5;
                }
                return result;
            }
            else
                return 5;
        }
    }
    /// <summary>
    /// Off while PluginManager reports a review. Otherwise on only when the remote value parses as
    /// true, which bool.TryParse accepts in any letter case.
    /// </summary>
    public bool RateMeEnable
    {
        get
        {
            if (PluginManager.IsInReview())
            {
                return false;
            }

            string remoteParameter = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_RATE_ME_ENABLE");
            if (!string.IsNullOrEmpty(remoteParameter))
            {
                bool result;
                if (!bool.TryParse(remoteParameter, out result))
                {
                    result = false;
                }
                return result;
            }
            else
                return false;
        }
    }
    /// <summary>
    /// Chooses the star panel over the plain one in Show, with the same review and parsing rules as
    /// RateMeEnable.
    /// </summary>
    public bool RateMeFiveStarsEnable
    {
        get
        {
            if (PluginManager.IsInReview())
            {
                return false;
            }

            string remoteParameter = Singleton<GUtility>.Me.GetValvitixRemoteParameter("GAME_RATE_ME_FIVE_STARS_ENABLE");
            if (!string.IsNullOrEmpty(remoteParameter))
            {
                bool result;
                if (!bool.TryParse(remoteParameter, out result))
                {
                    result = false;
                }
                return result;
            }
            else
                return false;
        }
    }

    public static string CurrentAppVersion
    {
        get
        {
            return Application.version;
        }
    }
    /// <summary>
    /// Every set writes through to PlayerPrefs, so the count survives restarts; -1 marks the prompt
    /// as done.
    /// </summary>
    public static int HighscoresCounter
    {
        get
        {
            return highscoresCounter;
        }
        set
        {
            highscoresCounter = value;
            PlayerPrefs.SetInt("RateMeHighscoresCounter", highscoresCounter);
        }
    }

    void Awake()
    {
        Initialize();
    }

    public GameObject stars;
    public GameObject noStars;

    /// <summary>
    /// Makes Initialize load the stored count once per process, whether Awake or a static method
    /// calls it first.
    /// </summary>
    private static bool isRateMePopupInitialized;

    private static void Initialize()
    {
        if (isRateMePopupInitialized)
        {
            return;
        }
        HighscoresCounter = PlayerPrefs.GetInt("RateMeHighscoresCounter", 0);

        if (PlayerPrefs.HasKey("RateMeShowedOnAppVersion"))
        {
            // Resets only if a showing was stamped before and the current version string sorts
            // after the stamp. Restamping makes the reset happen once per version.
            if (CurrentAppVersion.CompareTo(PlayerPrefs.GetString("RateMeShowedOnAppVersion")) > 0)
            {
                HighscoresCounter = 0;
                PlayerPrefs.SetString("RateMeShowedOnAppVersion", CurrentAppVersion);
            }
        }

        isRateMePopupInitialized = true;
    }

    public static void ReportHighscore()
    {
        Initialize();
        // A count of -1 stays -1, so after a showing no highscore brings the prompt back until a
        // version reset.
        if (HighscoresCounter >= 0)
        {
            HighscoresCounter++;
        }
    }
    public bool ShouldShowPopup()
    {
        Initialize();

        if (!RateMeEnable)
        {
            return false;
        }

        // Example: with a ratio of 5, the fifth reported highscore takes the count from 4 to 5,
        // and this returns true.
        return HighscoresCounter >= HighscorePerRateMe;
    }
    public void Show()
    {
        // An open popup returns here, so a second call neither resets the count nor restamps the
        // version.
        if (IsShowing)
        {
            return;
        }

        Initialize();

        if (RateMeFiveStarsEnable)
        {
            stars.SetActive(true);
            noStars.SetActive(false);
        }
        else
        {
            stars.SetActive(false);
            noStars.SetActive(true);
        }

        base.Show();

        // After base.Show, the prompt is marked done and the version is stamped for Initialize to
        // compare later.
        HighscoresCounter = -1;
        PlayerPrefs.SetString("RateMeShowedOnAppVersion", CurrentAppVersion);
    }

    public void Hide()
    {
        base.Hide();
    }

    //Buttons
    /// <summary>
    /// The player love the app
    /// </summary>
    public void YesButton()
    {
        if (PluginManager.IsPluginManagerReady)
        {
            PluginManager.DisplayAppReviewPage(PluginManager.GetLocalParameter("appId"));
        }

        HighscoresCounter = -1;
    }

    public void NoButton()
    {
        Hide();

        HighscoresCounter = -1;
    }

    /// <summary>
    /// On resume (pause false) the popup is hidden, for example after YesButton sent the player to
    /// the review page.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Hide();
        }
    }

    private static int highscoresCounter = 0;
}
