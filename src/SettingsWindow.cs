/*
 * Runs the settings screen: sound, music, Facebook and game-service toggles, links out, purchases,
 * and one-time coin rewards for a Facebook login or a follow. OnWillShow syncs every toggle and
 * button with the current state, subscribes to store, login and cloud-load events, and sizes the
 * scroll content. OnWillHide removes those subscriptions and hides the back HUD that OnShown
 * opened. OnApplicationPause repeats most refreshes on resume. SetContentSize sizes the list from
 * the active children of container, so it must run after any row is shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

using Valtanix;
using Valtanix.Audio;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.Plugins.Social;

public class SettingsWindow : StandardWindow
{
    [HighlightIfNullOrEmpty]
    public GameObject soundOn;
    [HighlightIfNullOrEmpty]
    public GameObject soundOff;
    [HighlightIfNullOrEmpty]
    public GameObject musicOn;
    [HighlightIfNullOrEmpty]
    public GameObject musicOff;
    [HighlightIfNullOrEmpty]
    public GameObject facebookOn;
    [HighlightIfNullOrEmpty]
    public GameObject facebookOff;
    [HighlightIfNullOrEmpty]
    public GameObject gameCenterOn;
    [HighlightIfNullOrEmpty]
    public GameObject gameCenterOff;
    [HighlightIfNullOrEmpty]
    public GameObject gameCenterButton;
    [HighlightIfNullOrEmpty]
    public GameObject achievementButton;
    [HighlightIfNullOrEmpty]
    public GameObject ranksButton;

    public GameObject reedemButton;

    /// <summary>
    /// Window handles looked up on first use and then kept.
    /// </summary>
    private IWindow backHud;
    private IWindow languageWindow;
    private InAppShopWindow inAppShopWindow;
    private MainMenuWindow mainMenuWindow;

    public RectTransform content;
    public Transform container;
    public ScrollRect scrollRect;

    public GameObject noAdsDimmer;

    /// <summary>
    /// Reward badges beside the Facebook and follow buttons, showing the reward amount as text.
    /// </summary>
    public GameObject FBBribe;
    public Label FBBribeText;
    public GameObject TBribe;
    public Label TBribeText;

    /// <summary>
    /// Content position taken in Awake, before SetContentSize moves anything, and restored when the
    /// list fits without scrolling.
    /// </summary>
    private Vector3 defaultPosition;

    public GameObject tutorialMultiplayerButton;
    public GameObject resetMultiplayerButton;

    public GameObject choosedFlag;

    public GameObject showAdmobMediationTestSuiteButton;

    void Awake()
    {
        defaultPosition = content.localPosition;
    }

    /// <summary>
    /// Removing a handler that is not attached has no effect, so this holds whether or not
    /// OnWillHide already ran.
    /// </summary>
    void OnDestroy()
    {
        Core.Store.ItemPurchaseSuccess -= itemPurchaseSuccess;
    }

    /// <summary>
    /// Flips the mute state, then shows the icon that matches the new state. When soundOff is
    /// assigned, each toggle also sets the volume to 1.
    /// </summary>
    public void ToggleSound()
    {
        Core.Audio.SetMute(!Core.Audio.IsMuted(AudioType.Sfx), AudioType.Sfx);
        if (soundOn != null) soundOn.SetActive(!Core.Audio.IsMuted(AudioType.Sfx));
        if (soundOff != null)
        {
            soundOff.SetActive(Core.Audio.IsMuted(AudioType.Sfx));
            Core.Audio.SetVolume(1f, AudioType.Sfx);
        }

        Core.Audio.Play("Button");
    }

    /// <summary>
    /// Same steps as ToggleSound, for the music channel.
    /// </summary>
    public void ToggleMusic()
    {
        Core.Audio.SetMute(!Core.Audio.IsMuted(AudioType.Music), AudioType.Music);
        if (musicOn != null) musicOn.SetActive(!Core.Audio.IsMuted(AudioType.Music));
        if (musicOff != null)
        {
            musicOff.SetActive(Core.Audio.IsMuted(AudioType.Music));
            Core.Audio.SetVolume(1f, AudioType.Music);
        }

        Core.Audio.Play("Button");
    }

    public void ShowLanguageSelection()
    {
        if( languageWindow == null ) languageWindow = Core.UI.GetWindow<LanguageSelectionWindow>();
        if( languageWindow != null ) languageWindow.Show();

        Core.Audio.Play("Button");
    }

    public void ConnectAsAppleTVController()
    {
        Log.Error("Not yet supported!");

        Core.Audio.Play("Button");
    }

    public void ShowMoreGames()
    {
        PluginManager.ShowMoreGames();

        Core.Audio.Play("Button");
    }

    /// <summary>
    /// Opens leaderboards only when play services are available; the click sound plays either way.
    /// </summary>
    public void ShowLeaderboards()
    {
        if( ElriLio.GameEngine.IsPlayServicesAvailable() ) PluginManager.ShowLeaderboards(LeaderboardTimeScope.all);

        Core.Audio.Play("Button");
    }

    public void ShowAchievements()
    {
        if (Core.Plugins.IsInitialized && ElriLio.GameEngine.IsPlayServicesAvailable() )
            PluginManager.ShowAchievements();

        Core.Audio.Play("Button");
    }

    public void RateUsButton()
    {
        if (Core.Plugins.IsInitialized)
        {
            PluginManager.DisplayAppReviewPage(PluginManager.GetLocalParameter("appId"));
            
        }

        Core.Audio.Play("Button");
    }
    /// <summary>
    /// TBribeSuccess runs right after the link opens and grants its reward at most once, guarded by
    /// the stored TPIF flag.
    /// </summary>
    public void TwitterButton()
    {
        if (Core.Plugins.IsInitialized)
        {
            Application.OpenURL("https://twitter.com/intent/follow?screen_name=examplestudio");

            TBribeSuccess();
        }

        Core.Audio.Play("Button");
    }
    /// <summary>
    /// Login and logout finish later, so updateFacebookStatusDelayed rereads the state now and then
    /// once a second for six seconds.
    /// </summary>
    public void FacebookButton()
    {
        if (Core.Plugins.Social.Facebook.IsLoggedIn())
        {
            Core.Plugins.Social.Facebook.Logout();
        }
        else
        {
            Core.Plugins.Social.Facebook.Login();
        }

        updateFacebookStatusDelayed();

        Core.Audio.Play("Button");
    }

    /// <summary>
    /// Logout shows a message dialog. A successful login updates the icons through LoginSuccess,
    /// which is subscribed only while the window is shown.
    /// </summary>
    public void GameCenterButton()
    {
        if (ElriLio.GameEngine.IsPlayServicesAvailable())
        {
            if (Core.Plugins.GameServices.IsLoggedIn())
            {
                Core.Plugins.GameServices.LogOut();

                Core.UI.DefinedWindows.MessageDialog.Show("LogOutServicesTitle", "LogOutServicesMessage", "ok");
            }
            else
            {
                Core.Plugins.GameServices.LogIn();
            }
        }

        Core.Audio.Play("Button");
    }

    public void ShowAds()
    {
        PluginManager.ShowAdIfPossible();
    }

    public void CacheAds()
    {
        PluginManager.CacheAdWithVariant(string.Empty);
    }

    public void ResetTutorialCardsButton()
    {

    }

    /// <summary>
    /// BackHUD is hidden before the tutorial opens.
    /// </summary>
    public void TutorialMultiplayerButton()
    {
        Core.UI.HideWindow("BackHUD");
        Multiplayer.TutorialMultiplayer.OpenTutorial();

        Core.Audio.Play("Button");
    }

    public void TutorialButton()
    {
        Singleton<GUtility>.Me.StartTutorialFromSettings();

        Core.Audio.Play("Button");
    }

    public void RestorePurchases()
    {
        Core.Store.RestoreItems();

        Core.Audio.Play("Button");
    }

    public void SharingButton()
    {
        ShareManager.Instance.Share("predefined");

        Core.Audio.Play("Button");
    }

    /// <summary>
    /// The outcome arrives through ItemPurchaseSuccess, which updates the dimmer.
    /// </summary>
    public void NoAdsButton()
    {
        Core.Store.TryItemPurchaseForRealMoney(AppModule.NoAdsName);
        ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.RemoveAdsSettings;

        Core.Audio.Play("Button");
    }

    public void RedeemButton()
    {
        PluginManager.GetRewardForCode();

        Core.Audio.Play("Button");
    }

    /// <summary>
    /// Shows the back HUD and logs a remove-ads display event unless that item is owned. The
    /// mediation test button appears only when the remote value is exactly "TRUE", compared
    /// case-sensitively, with "FALSE" as the default.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();

        if (backHud == null) backHud = Core.UI.GetWindow("BackHUD");
        if (backHud != null) backHud.Show();

        Core.Audio.Play("BoardMoving");

        if (!Core.Store.IsItemPurchased(AppModule.NoAdsName))
            ElriLio.GamesPurchase.Purchase(ElriLio.eAnalyticsInapps.RemoveAds, ElriLio.ePurchaseAction.Display);

        bool showMediation = Core.Plugins.Config.GetParameter("GAME_ADMOB_MEDIATION_TEST", "FALSE") == "TRUE";
        showAdmobMediationTestSuiteButton.SetActive(showMediation);
    }

    protected override void OnWillShow()
    {
        base.OnWillShow();

        if (soundOn != null) soundOn.SetActive(!Core.Audio.IsMuted(AudioType.Sfx));
        if (soundOff != null) soundOff.SetActive(Core.Audio.IsMuted(AudioType.Sfx));
        if (musicOn != null) musicOn.SetActive(!Core.Audio.IsMuted(AudioType.Music));
        if (musicOff != null) musicOff.SetActive(Core.Audio.IsMuted(AudioType.Music));

        // Looked up here because RefreshGameCenterButtons and the dimmer check below both read it.
        if (inAppShopWindow == null) inAppShopWindow = Core.UI.GetWindow<InAppShopWindow>();

        // The multiplayer tutorial button appears only once that tutorial is done, and the reset
        // button is always hidden.
        bool anyCardPlayed = Multiplayer.TutorialMultiplayer.IsDoneTutorialMultiplayer();
        if (resetMultiplayerButton != null)
            resetMultiplayerButton.gameObject.SetActive(false);
        if (tutorialMultiplayerButton != null)
            tutorialMultiplayerButton.gameObject.SetActive(anyCardPlayed);

        updateFacebookStatus();
        updateGameCenterStatus();

        RefreshGameCenterButtons();

        // Each += pairs with a -= in OnWillHide, so these handlers are attached only while the
        // window is open.
        Core.Store.ItemPurchaseSuccess += itemPurchaseSuccess;
        Core.Plugins.GameServices.LoginSuccess += updateGameCenterStatus;
        Core.Plugins.GameServices.LoggedOut += updateGameCenterStatus;
        Core.Plugins.Social.Facebook.LoginSuccess += FBBribeSuccess;

        PM.CloudSave.LoadCompleteHandler += RefreshBribes;

        // The dimmer covers the remove-ads button once it is bought, or when the shop window
        // reports play services missing.
        noAdsDimmer.SetActive(Core.Store.IsItemPurchased(AppModule.NoAdsName) || (inAppShopWindow != null && !inAppShopWindow.IsPlayServicesAvailable()));


        RefreshBribes();

        // The redeem button follows GAME_REDEEM_ENABLE, compared case-insensitively, so "true" and
        // "TRUE" both show it. An empty value leaves the button as it is.
        string reedemString = Core.Plugins.Config.GetParameter("GAME_REDEEM_ENABLE", "FALSE");
        if (!string.IsNullOrEmpty(reedemString))
        {
            if (reedemString.ToUpper() == "TRUE")
            {
                if (!reedemButton.activeSelf)
                {
                    reedemButton.SetActive(true);
                }
            }
            else
            {
                if (reedemButton.activeSelf)
                {
                    reedemButton.SetActive(false);
                }
            }
        }

        // Runs after every visibility change above, so the count of active rows is final.
        SetContentSize();

        if (choosedFlag != null)
        {
            // The flag image shows the player profile's country.
            choosedFlag.GetComponent<Image>().sprite = CountryFlag.CountryFlagManager.GetCountryFlag(ZENVINIA.PlayerProfile.country);
        }

    }

    /// <summary>
    /// All three buttons start hidden and stay hidden if game services are unavailable or the shop
    /// window was never found. They are shown only when services are available and the shop window
    /// reports play services.
    /// </summary>
    void RefreshGameCenterButtons()
    {
        gameCenterButton.SetActive(false);
        achievementButton.SetActive(false);
        ranksButton.SetActive(false);

        if (!Core.Plugins.GameServices.IsAvailable())
        {
            return;
        }
        else if (inAppShopWindow != null && !inAppShopWindow.IsPlayServicesAvailable())
        {
            if (gameCenterButton != null)
            {
                gameCenterButton.SetActive(false);
            }
            achievementButton.SetActive(false);
            ranksButton.SetActive(false);
        }
        else if (inAppShopWindow != null)
        {
            if (gameCenterButton != null)
            {
                gameCenterButton.SetActive(true);
            }
            if (achievementButton != null)
            {
                achievementButton.SetActive(true);
            }
            if (ranksButton != null)
            {
                ranksButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// A badge shows when its remote reward is not "0" and its stored flag is false (FPIL for
    /// Facebook, TPIF for the follow); during a review both badges are hidden. Example:
    /// GAME_REWARD_FACEBOOK "50" with FPIL false shows "+50". A cloud load calls this again, since
    /// it can change the flags.
    /// </summary>
    void RefreshBribes()
    {
        if (!PluginManager.IsInReview())
        {
            if (Core.Plugins.Config.GetParameter("GAME_REWARD_FACEBOOK", "0") != "0" && !((bool)Core.Data.GetProperty<bool>("FPIL", false)))
            {
                if (FBBribe != null && FBBribeText != null)
                {
                    FBBribe.SetActive(true);
                    FBBribeText.SetTextDirectly("+" + Core.Plugins.Config.GetParameter("GAME_REWARD_FACEBOOK", "0"));
                }
            }
            else
            {
                if (FBBribe != null)
                {
                    FBBribe.SetActive(false);
                }
            }

            if (Core.Plugins.Config.GetParameter("GAME_REWARD_TWITTER", "0") != "0" && !((bool)Core.Data.GetProperty<bool>("TPIF", false)))
            {
                if (TBribe != null && TBribeText != null)
                {
                    TBribe.SetActive(true);
                    TBribeText.SetTextDirectly("+" + Core.Plugins.Config.GetParameter("GAME_REWARD_TWITTER", "0"));
                }
            }
            else
            {
                if (TBribe != null)
                {
                    TBribe.SetActive(false);
                }
            }
        }
        else
        {
            if (FBBribe != null)
            {
                FBBribe.SetActive(false);
            }
            if (TBribe != null)
            {
                TBribe.SetActive(false);
            }
        }
    }

    /// <summary>
    /// On resume this repeats the OnWillShow refreshes, apart from the sound toggles and the
    /// subscriptions, since login state, config and purchases can change in the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if( !pauseStatus )
        {
            updateFacebookStatusDelayed();

            RefreshBribes();
            RefreshGameCenterButtons();

            if (reedemButton != null)
            {
                string reedemString = Core.Plugins.Config.GetParameter("GAME_REDEEM_ENABLE", "FALSE");
                if (!string.IsNullOrEmpty(reedemString))
                {
                    if (reedemString.ToUpper() == "TRUE")
                    {
                        if (!reedemButton.activeSelf)
                        {
                            reedemButton.SetActive(true);
                        }
                    }
                    else
                    {
                        if (reedemButton.activeSelf)
                        {
                            reedemButton.SetActive(false);
                        }
                    }
                }
            }

            if (noAdsDimmer != null)
                noAdsDimmer.SetActive(Core.Store.IsItemPurchased(AppModule.NoAdsName) || (inAppShopWindow != null && !inAppShopWindow.IsPlayServicesAvailable()));

            SetContentSize();
        }
    }

    /// <summary>
    /// Checks now and again at 1 to 6 seconds, so the icons catch up with a login that completes
    /// later.
    /// </summary>
    void updateFacebookStatusDelayed()
    {
        updateFacebookStatus();
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 1f);
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 2f);
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 3f);
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 4f);
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 5f);
        Valtanix.Utils.InvokeAfter(updateFacebookStatus, 6f);
    }

    /// <summary>
    /// Grants only when the reward is not "0", FPIL is false and no review is running. int.Parse
    /// throws on a non-numeric remote value. FPIL is set before the currency is added, so a
    /// repeated login event finds it set and grants nothing.
    /// </summary>
    void FBBribeSuccess(FacebookLoginResult x)
    {
        if (Core.Plugins.Config.GetParameter("GAME_REWARD_FACEBOOK", "0") != "0" && !((bool)Core.Data.GetProperty<bool>("FPIL", false)) && !PluginManager.IsInReview())
        {
            int reward = int.Parse(Core.Plugins.Config.GetParameter("GAME_REWARD_FACEBOOK", "0"));
            ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.CoinsLoginToFacebook, reward);
            FBBribe.SetActive(false);
            Core.Data.GetProperty<bool>("FPIL").Value = true;
            Core.Store.AddCurrency(reward);
        }
    }

    /// <summary>
    /// Same steps as FBBribeSuccess for the follow reward, guarded by TPIF.
    /// </summary>
    void TBribeSuccess()
    {
        if (Core.Plugins.Config.GetParameter("GAME_REWARD_TWITTER", "0") != "0" && !((bool)Core.Data.GetProperty<bool>("TPIF", false)) && !PluginManager.IsInReview())
        {
            int reward = int.Parse(Core.Plugins.Config.GetParameter("GAME_REWARD_TWITTER", "0"));
            ElriLio.GamesCurrencyProduce.Produce(ElriLio.eGetCurrencyPlace.CoinsFollowTwitter, reward);
            TBribe.SetActive(false);
            Core.Data.GetProperty<bool>("TPIF").Value = true;
            Core.Store.AddCurrency(reward);
        }
    }

    /// <summary>
    /// While logged in, facebookOn is hidden and facebookOff shown. Nothing changes if either
    /// object is unassigned.
    /// </summary>
    void updateFacebookStatus()
    {
        if (facebookOn == null || facebookOff == null)
            return;

        if (Core.Plugins.Social.Facebook.IsLoggedIn())
        {
            facebookOn.SetActive(false);
            facebookOff.SetActive(true);
        }
        else
        {
            facebookOn.SetActive(true);
            facebookOff.SetActive(false);
        }
    }
    /// <summary>
    /// Same mapping as updateFacebookStatus, for the game-services login.
    /// </summary>
    void updateGameCenterStatus()
    {
        if (gameCenterOn == null || gameCenterOff == null)
            return;

        if (Core.Plugins.GameServices.IsLoggedIn())
        {
            gameCenterOn.SetActive(false);
            gameCenterOff.SetActive(true);
        }
        else
        {
            gameCenterOn.SetActive(true);
            gameCenterOff.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the back HUD before the base call, then removes all five handlers that OnWillShow
    /// added.
    /// </summary>
    protected override void OnWillHide()
    {
        if (backHud == null ) backHud = Core.UI.GetWindow("BackHUD");
        if (backHud != null) backHud.Hide();

        base.OnWillHide();

        Core.Store.ItemPurchaseSuccess -= itemPurchaseSuccess;
        Core.Plugins.GameServices.LoginSuccess -= updateGameCenterStatus;
        Core.Plugins.GameServices.LoggedOut -= updateGameCenterStatus;
        Core.Plugins.Social.Facebook.LoginSuccess -= FBBribeSuccess;

        PM.CloudSave.LoadCompleteHandler -= RefreshBribes;
    }

    /// <summary>
    /// Falls back to the main menu when no window is left in the UI history.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();

        if( Core.UI.GetTopHistoryWindow() == null )
        {
            if( mainMenuWindow == null ) mainMenuWindow = Core.UI.GetWindow<MainMenuWindow>();
            if( mainMenuWindow != null ) mainMenuWindow.Show();
        }
    }

    /// <summary>
    /// Runs for any purchased item and rechecks only whether the remove-ads item is owned.
    /// </summary>
    void itemPurchaseSuccess(string item)
    {
        if (noAdsDimmer != null)
            noAdsDimmer.SetActive(Core.Store.IsItemPurchased(AppModule.NoAdsName));
    }

    /// <summary>
    /// Each active row adds 155 units of height to a 35-unit base, and the width stays 1000.
    /// Example: 10 rows give 35 + 1550 = 1585, under 1600, so scrolling turns off and content
    /// returns to defaultPosition; 11 rows give 1740 and turn scrolling on.
    /// </summary>
    public void SetContentSize()
    {
        int childCount = 0;
        for(int i = 0; i < container.childCount; i++)
        {
            if (container.GetChild(i).gameObject.activeSelf)
                childCount++;
        }

        content.sizeDelta = new Vector2(1000f, 35f + (155f * childCount));

        if (content.sizeDelta.y < 1600f)
        {
            scrollRect.enabled = false;
            content.localPosition = defaultPosition;
        }
        else
            scrollRect.enabled = true;
    }

    public void AddAllWildCards()
    {
        WildCards.WildCardsHandler.instance.AddAllWildCards();
    }

    public void RemoveAllWildCards()
    {
        WildCards.WildCardsHandler.instance.RemoveAllWildCards();
    }

    public void AboutButton()
    {
        Core.Audio.Play("Button");

        Core.UI.ShowWindow("PrivacyPolicyWindow");
    }

    public void ChangeFlag()
    {
        Core.Audio.Play("Button");
        ZENVINIA.Betting.OnCountryFlagChangeRequested();
    }

    /// <summary>
    /// Resets only the daily bonus state. Unity also calls a method named Reset in the editor when
    /// the component is added or reset.
    /// </summary>
    public void Reset()
    {
        Debug.Log("Settings Window Reset");

        DailyBonusManager.Reset(); 
    }

    /// <summary>
    /// Reachable through the button that OnShown shows only when the mediation test flag is "TRUE".
    /// </summary>
    public void ShowAdmobMediationTestSuite()
    {
        Debug.LogError("ShowAdmobMediationTestSuite");
        
        CMPAdmobManager.Instance.ShowMediationTestSuite(CMPAdmobManager.PlatformAdmobAppId);
    }
}
