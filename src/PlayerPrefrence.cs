/*
 * Defines the per-type camera settings used by modes and the player's saved preferences: language,
 * sound, purchase and review flags, coins, share and video timestamps, play counters, mode data,
 * achievements and per-mode records. The class is partial, and its constructor runs SetDefault,
 * which leaves lastLoadedWeek, IsMuteBackgroundMusic, GamePlayed and MPWins at their current
 * values and does not touch the two lists, which come from field initializers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Xml.Serialization;
using ElriLio;


/// <summary>
/// One camera setup per eCamPropertiesType: orthographic size, position and an adjustment factor
/// that defaults to 1.
/// </summary>
[System.Serializable]
public class CamGameplayProperties
{
    public eCamPropertiesType type;
    public float camOrtographicSize = 0.0f;
    public Vector3 camPosition = new Vector3(0.0f,0.0f,0.0f);
    public float adjustParameter = 1.0f;
}

[System.Serializable]
public partial class PlayerPrefrence
{
    [HideInInspector]
    public int lastLoadedWeek;
    public string UserLang;
    public bool IsMute;
    public bool IsMuteBackgroundMusic;
    public bool IsDownloaded;
    public bool IsTutorial;
    public float AppVersion;
    public int Coins;
    public bool IsRemoveAds;
    public bool IsExtremeModePurchased;
    public bool IsNeverReview;
    public bool IsRated;
    public DateTime LastFBShare;
    public DateTime LastFBPage;
    public DateTime LastTwitterShare;
    public DateTime LastOtherShare;
    public DateTime LastVideoReward;
    public bool IsAppLikedOnFacebook;
    public bool IsAppFollowedOnTwitter;
    public bool IsReplayKitOn;
    public int GamePlayed;
    public int MPWins;
    public GamesModeData gameModeData;
    public List<Achievement> Achievements = new List<Achievement>();
    public List<Mode> Modes = new List<Mode>();

    public PlayerPrefrence()
    {
        SetDefault();
    }

    public void SetDefault()
    {
        // Stores the enum's name, "English", not a language code.
        UserLang = SystemLanguage.English.ToString();
        IsMute = false;
        IsDownloaded = false;
        IsTutorial = true;
        IsNeverReview = false;
        IsRated = false;
        AppVersion = 3f;
        Coins = 0;
        IsRemoveAds = false;
        // Defaults to true, while IsRemoveAds defaults to false.
        IsExtremeModePurchased = true;
        // A fixed past date, so any elapsed-time check against these timestamps passes on first
        // launch. The parse uses the invariant culture.
        LastFBShare=DateTime.Parse("1-Aug-2015 12:00:00", CultureInfo.InvariantCulture); ;
        LastFBPage = DateTime.Parse("1-Aug-2015 12:00:00", CultureInfo.InvariantCulture); ;
        LastTwitterShare = DateTime.Parse("1-Aug-2015 12:00:00", CultureInfo.InvariantCulture); ;
        LastOtherShare = DateTime.Parse("1-Aug-2015 12:00:00", CultureInfo.InvariantCulture);
        LastVideoReward = DateTime.Parse("1-Aug-2015 12:00:00", CultureInfo.InvariantCulture);
        IsAppLikedOnFacebook = false;
        IsAppFollowedOnTwitter = false;
        IsReplayKitOn = false;
        // Each reset replaces any previous GamesModeData with a fresh instance.
        gameModeData = new GamesModeData();
    }
}
