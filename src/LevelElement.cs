/*
 * Drives one main-menu mode tile: it maps an integer ID to a game mode, redraws the tile on save,
 * stats, server, player and unlock events, and turns a tap into a ranking-window transition.
 * Redraws go through handleButtonState, which restores a default unlocked look and then lets the
 * first matching case override it. ButtonState stores the result in isUnlocked, which gates
 * OpenRankingView and Unlock. Opening a ranking view raises a static event that every awake tile
 * handles: each folds and fades, then only the pressed one flies its icon to the ranking window.
 * Reset undoes this.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelElement : MonoBehaviour
{
    public Valtanix.UI.Label LevelNameLabel;
    public ParticleSystem unlockParticle;
    public Valtanix.UI.Button unlockedButton;
    public GameObject unlockedContainer;
    public Valtanix.UI.Label UnlockedHighscoreLabel;
    public Valtanix.UI.Label UnlockedHighscoreNumber;
    public GameObject UnlockedGameIconPlaceholder;
    public GameObject gameIconPref;
    public GameIcon gameIcon;
    public Transform UnlockedInfoBottomBar;
    public Valtanix.UI.Label UnlockedInfoBottomLabel;


    public GameObject lockedContainer;
    public Transform LockedInfoBottomBar;
    public Valtanix.UI.Label LockedInfoBottomLabel;
    public Valtanix.UI.Label requiredLevelLabel;
    public GameObject gameIconLockedPlaceholder;
    public GameIcon gameIconLocked;
    public GameObject LockedPadlock;

    /// <summary>
    /// Unfolded size of the tile. Initialize records it, the first ranking transition records it
    /// once more (guarded by setInitSizeParameter), and Reset restores it.
    /// </summary>
    Vector2 initializedSizeDelta;
    bool setInitSizeParameter = true;
    /// <summary>
    /// Target size the tile shrinks to during the ranking transition.
    /// </summary>
    Vector2 foldedSizeDelta = new Vector2(200, 163);
    public CanvasGroup canvasGroup1;
    public CanvasGroup canvasGroup2;

    /// <summary>
    /// Mode selector read by GetModeNumber: 1 to 4 pick fixed modes, 0 is the brawl slot, and any
    /// other value falls back to Classic.
    /// </summary>
    public int ID;


    /// <summary>
    /// Static, so one raise reaches the handler of every tile that has run Awake and has not been
    /// destroyed.
    /// </summary>
    public static Action OpenRankingViewEvent = null;

    /// <summary>
    /// Set when this tile starts a ranking transition and cleared only by Reset. While it is set,
    /// StartGame ignores taps, and the transition coroutine uses it to tell the pressed tile from
    /// the others.
    /// </summary>
    bool isPressed = false;

    public GameObject UnlockedInfoButton;
    public GameObject LockedInfoButton;

    /// <summary>
    /// Absolute deadline in seconds since level load. Because it is static, one call blocks taps on
    /// every tile.
    /// </summary>
    static float blockInputsTime = 0;

    /// <summary>
    /// Replaces any earlier deadline, even a later one. Example: a call at 10.0 s with 0.5 sets
    /// 10.5, so taps before 10.5 s are dropped.
    /// </summary>
    public static void BlockInputs(float blockTime)
    {
        blockInputsTime = Time.timeSinceLevelLoad + blockTime;
    }

    /// <summary>
    /// Last value passed to ButtonState; it stays false until the first redraw.
    /// </summary>
    bool isUnlocked;

    #region State

    /// <summary>
    /// The brawl slot is ID 0, whichever brawl mode is currently running.
    /// </summary>
    bool IsBrawl
    {
        get
        {
            return ID == 0;
        }
    }

    bool IsMultiplayer
    {
        get
        {
            return Mode == GameModes.Multiplayer;
        }
    }

    /// <summary>
    /// Recomputed on each read, so for the brawl slot it follows BrawlsDataHandler.mode as that
    /// changes.
    /// </summary>
    public GameModes Mode
    {
        get
        {
            return (GameModes)GetModeNumber();
        }
    }

    #endregion

    #region Init

    /// <summary>
    /// These subscriptions last for the object's lifetime and are removed in OnDestroy. Unlock
    /// notifications are handled separately in OnEnable and OnDisable.
    /// </summary>
    void Awake()
    {
        BrawlsDataHandler.OnStatsUpdate += RefreshButtonState;
        BrawlsDataHandler.NewWeekEvent += HandleNewWeekEvent;
        BrawlsTimersHandler.OnServerClose += RefreshButtonState;
        OpenRankingViewEvent += OnOpenRankingViewHandle;
        GUtility.OnSaveLoaded += LoadCompleteHandler;
    }

    /// <summary>
    /// If the client instance is null at this point, this tile never receives player-data updates.
    /// </summary>
    void  Start() {

        if (ZENVINIA.Client.Instance != null) {
            ZENVINIA.Client.Instance.PlayerDataSet += Client_EventOnPlayerDataSet;
        }

        MainMenuWindow.refreshLevelElements += HandleRefreshLevelElements;
    }

    /// <summary>
    /// Listens for unlocks only while active. The immediate redraw picks up any state that changed
    /// while the tile was disabled.
    /// </summary>
    void OnEnable()
    {
        ModeManager.OnModeUnlocked += ModeManager_OnModeUnlocked;
        RefreshButtonState();
    }

    void OnDisable()
    {
        ModeManager.OnModeUnlocked -= ModeManager_OnModeUnlocked;
    }

    void OnDestroy()
    {
        BrawlsDataHandler.OnStatsUpdate -= RefreshButtonState;
        BrawlsDataHandler.NewWeekEvent -= HandleNewWeekEvent;
        BrawlsTimersHandler.OnServerClose -= RefreshButtonState;
        MainMenuWindow.refreshLevelElements -= HandleRefreshLevelElements;
        OpenRankingViewEvent -= OnOpenRankingViewHandle;
        GUtility.OnSaveLoaded -= LoadCompleteHandler;

        if (ZENVINIA.Client.Instance != null) {
            ZENVINIA.Client.Instance.PlayerDataSet -= Client_EventOnPlayerDataSet;
        }
    }

    /// <summary>
    /// Only the multiplayer tile redraws here, because its win/loss text depends on player data.
    /// This path calls handleButtonState directly, without the MenuState check.
    /// </summary>
    void Client_EventOnPlayerDataSet(string playerId) {
        if (Mode  == GameModes.Multiplayer) {
            handleButtonState();
        }
    }

    void LoadCompleteHandler() {
        StartCoroutine(LoadCompleteHandlerCoro());
    }

    /// <summary>
    /// Waits 0.2 s after a save loads, then refreshes icons and state only if the menu is active at
    /// that moment.
    /// </summary>
    IEnumerator LoadCompleteHandlerCoro() {
        yield return new WaitForSeconds(0.2f);
        if (MenuState.IsActive) {
            SetIcons();
        }
    }

    /// <summary>
    /// Ignores events for other modes and for tiles already shown as unlocked, so the unlock effect
    /// plays once.
    /// </summary>
    void ModeManager_OnModeUnlocked(GameModes mode)
    {
        if (!isUnlocked && mode == Mode) {
            Unlock();
        }
    }

    void HandleRefreshLevelElements() {
        handleButtonState();
    }

    /// <summary>
    /// Example: ID 3 returns GameModes.Extreme and ID 7 returns Classic. ID 0 returns
    /// BrawlsDataHandler.mode, or Mutators if that value is lower, so the brawl slot never maps
    /// below Mutators.
    /// </summary>
    public int GetModeNumber()
    {
        switch (ID)
        {
            case 1: // Classic
                return (int)GameModes.Classic;
            case 2: // Multiplayer
                return (int)GameModes.Multiplayer;
            case 3: // Extreme
                return (int)GameModes.Extreme;
            case 4: // Challenge
                return (int)GameModes.Challenge;
            case 0:
                return Mathf.Max(BrawlsDataHandler.mode, (int)GameModes.Mutators);
            default:
                return (int)GameModes.Classic;
        }
    }

    public GameModes GetMode()
    {
        return (GameModes)GetModeNumber();
    }

    /// <summary>
    /// Must run before the tile is used, because it records the unfolded size that Reset and the
    /// fold animation rely on. The parameter shadows the field, hence this.ID.
    /// </summary>
    public void Initialize (int ID)
    {
        initializedSizeDelta = GetComponent<RectTransform>().sizeDelta;
        this.ID = ID;
        SetIcons();
    }

    void HandleNewWeekEvent()
    {
        if (MenuState.IsActive)
            SetIcons();
    }

    /// <summary>
    /// Anchors both icons to their placeholders, sets their images for the current mode and tints
    /// the button with the mode's main color, then does a full redraw.
    /// </summary>
    void SetIcons()
    {
        GUIConfig.ModeConfig modeConfig = GUIConfig.instance.GetModeConfig (Mode);

        gameIcon.AnchorToRectTranform(UnlockedGameIconPlaceholder.transform as RectTransform);
        if (gameIcon != null)
            gameIcon.SetImageForMode (Mode);

        gameIconLocked.AnchorToRectTranform(gameIconLockedPlaceholder.transform as RectTransform);
        if (gameIconLocked != null)
            gameIconLocked.SetImageForMode (Mode, false, true);

        unlockedButton.GetComponent<UnityEngine.UI.Image>().color = modeConfig.mainColor;
  
        handleButtonState();
    }

    /// <summary>
    /// Event entry point. It redraws only while the menu is active, so stats or server events
    /// arriving outside the menu change nothing.
    /// </summary>
    public void RefreshButtonState()
    {
        if (MenuState.IsActive)
        {
            handleButtonState();
        }
    }
    #endregion

    #region State handling

    /// <summary>
    /// Rebuilds the whole tile from current game state. The first block resets every element to the
    /// plain unlocked look with the highscore. The chain below then applies at most one override,
    /// checked in this order: tutorial, locked mode, brawl, multiplayer.
    /// </summary>
    void handleButtonState()
    {
        LevelNameLabel.SetText (GameModesHandler.GetModeNameKey (Mode));

        unlockedButton.enabled = true;

        UnlockedInfoBottomBar.gameObject.SetActive (false);

        UnlockedHighscoreNumber.SetTextDirectly (HighscoreHandler.GetHighscore (Mode).ToString ());
        ButtonState (true);

        LockedInfoBottomBar.gameObject.SetActive (false);

        LockedPadlock.gameObject.SetActive (false);
        unlockedButton.GetComponent<UnityEngine.UI.Image>().color = GUIConfig.instance.GetModeConfig (Mode).mainColor;

        // Only the brawl tile shows info buttons; the transition coroutine hides them again.
        LockedInfoButton.gameObject.SetActive (IsBrawl);
        UnlockedInfoButton.gameObject.SetActive (IsBrawl);

        UnlockedHighscoreLabel.SetText ("highscore");

        if (IsBrawl)
        {
            LevelNameLabel.SetText ("BrawlTitle");
        }


        // During the classic tutorial every tile is disabled except Classic. Classic shows a
        // "letsLearn" bar, with the brawl timer turned off so it does not overwrite that text.
        if (ModeManager.IsClassicTutorial) {
            ButtonState(false);
            if (Mode == GameModes.Classic) {
                ButtonState(true);

                UnlockedInfoBottomLabel.GetComponent<BrawlsTimer>().enabled = false;
                UnlockedInfoBottomBar.gameObject.SetActive(true);
                UnlockedInfoBottomLabel.SetText("letsLearn");
            } else if (!ModeManager.Me.IsModeUnlocked(Mode)){
                LockedPadlock.SetActive (true);
                requiredLevelLabel.SetTextDirectly (ModeManager.Me.RequiredLevel (Mode) + string.Empty);
            }
        } else if (!ModeManager.Me.IsModeUnlocked(Mode)) {
            ButtonState(false);
            LockedPadlock.SetActive (true);
            requiredLevelLabel.SetTextDirectly (ModeManager.Me.RequiredLevel (Mode) + string.Empty);
        } else if (IsBrawl) {
            gameIcon.SetImageForMode (BrawlsDataHandler.CurrentMode);
            gameIconLocked.SetImageForMode (BrawlsDataHandler.CurrentMode, false, true);
            ButtonState (BrawlsDataHandler.IsBrawlAvailable ());
            UnlockedInfoBottomLabel.GetComponent<BrawlsTimer> ().enabled = true;
            UnlockedInfoBottomBar.gameObject.SetActive (true);
            UnlockedInfoBottomLabel.gameObject.SetActive (true);
            LevelNameLabel.SetText ("BrawlTitle");

            if (!ElriLio.GameEngine.IsInternetConnection()) {
                LockedInfoBottomBar.gameObject.SetActive (true);
                LockedInfoBottomLabel.SetText ("checkInternet");
            } else if (BrawlsDataHandler.IsBrawlReloading()) {
                LockedInfoBottomBar.gameObject.SetActive (true);
                LockedInfoBottomLabel.SetText ("WaitingForNewWeek");
            } else if (!BrawlsDataHandler.IsBrawlAvailable()) {
                LockedInfoBottomBar.gameObject.SetActive (true);
                LockedInfoBottomLabel.SetText ("checkInternet");
            }

        } else if (IsMultiplayer) {
            if (!ElriLio.GameEngine.IsInternetConnection()) {
                LockedInfoBottomBar.gameObject.SetActive (true);
                LockedInfoBottomLabel.SetText("checkInternet");
            }
            ButtonState(MultiplayerConfig.IsMultiplayerAvailable());
            if (!MultiplayerConfig.IsMultiplayerUnlocked()) {
                LockedPadlock.SetActive (true);
                requiredLevelLabel.SetTextDirectly (MultiplayerConfig.Instance.requiredPlayerLevel.ToString());
            } else {
                LockedPadlock.gameObject.SetActive(false);
            }
            UnlockedHighscoreLabel.SetText("WinStatText");
            UnlockedHighscoreNumber.SetTextDirectly(ZENVINIA.BettingStatistics.wins + "/" + ZENVINIA.BettingStatistics.loses);
        }


    }

    /// <summary>
    /// The only place that switches between the unlocked and locked containers. The last call
    /// during a redraw decides isUnlocked.
    /// </summary>
    void ButtonState (bool unlocked)
    {
        unlockedButton.enabled = unlocked;
        lockedContainer.SetActive (!unlocked);
        unlockedContainer.SetActive (unlocked);
        isUnlocked = unlocked;
    }

    /// <summary>
    /// Tap handler; it ignores taps during the shared input block or after this tile has started a
    /// transition. In the tutorial it never opens a ranking view: Classic starts a game directly,
    /// and other modes only explain why they are unavailable. The button sound plays only on the
    /// non-tutorial path.
    /// </summary>
    [Valtanix.Events.EventMethod]
    public void StartGame()
    {
        if (blockInputsTime > Time.timeSinceLevelLoad)
        {
            return;
        }

        if (isPressed)
        {
            return;
        }


        if (ModeManager.IsClassicTutorial) {
            
            switch (Mode) {
                case GameModes.Classic:
					Singleton<GUtility>.Me.StartGame((int)GameModes.Classic, false);
                    break;
                case GameModes.Multiplayer:
                    // In the tutorial, multiplayer below visible level 3 shows a dialog; at level
                    // 3 or above the tap does nothing.
                    if (ZENVINIA.LevellingManager.visibleLevel < 3) { 
                        Core.UI.DefinedWindows.MessageDialog.Show("MultiplayerLevelRequiredTitle", "MultiplayerLevelRequiredMessage", new string[]{"ok"});
                        return;
                    }
                    break;
                default:
                    if (!ModeManager.Me.IsModeUnlocked(Mode)) {
                        Valtanix.UI.DefinedWindows.MessageDialogContent msgDialogContent = new Valtanix.UI.DefinedWindows.MessageDialogContent();
                        msgDialogContent.titleContent = new Valtanix.UI.LabelContent("LevelRequired",
                            new List<Valtanix.UI.LabelText>(){ new Valtanix.UI.LabelText(ModeManager.Me.RequiredLevel(Mode) + string.Empty) });
                        msgDialogContent.textContent = new Valtanix.UI.LabelContent("MultiplayerLevelRequiredMessage");
                        msgDialogContent.buttonsContent = new Valtanix.UI.LabelContent[1] { new Valtanix.UI.LabelContent("ok") };
                        Core.UI.DefinedWindows.MessageDialog.Show(msgDialogContent);
                        return;
                    }
                    break;
            }
            return;
        } else {

            // Outside the tutorial, multiplayer needs no no-internet dialog shown and multiplayer
            // available. Classic, Challenge and ElriLio2 need the mode unlocked. Everything else,
            // including the brawl slot and Extreme, needs a brawl mode with server time remaining.
            switch (Mode)
            {
                case GameModes.Multiplayer:
                    if (!ElriLio.GameEngine.TryShowNoInternetConnectionDialog()) {
                        if (MultiplayerConfig.IsMultiplayerAvailable()) {
                            Core.Adverts.Banners.DisplayRestrictions.Raise();
                            OpenRankingView(GameModes.Multiplayer);
                        }
                        else if (ZENVINIA.LevellingManager.visibleLevel < 3) { 
                            Core.UI.DefinedWindows.MessageDialog.Show("MultiplayerLevelRequiredTitle", "MultiplayerLevelRequiredMessage", new string[]{"ok"});
                        }
                    }
                    break;
                case GameModes.ElriLio2:
                case GameModes.Classic:
                case GameModes.Challenge:
                    if (ModeManager.Me.IsModeUnlocked(Mode)) {
                        OpenRankingView(Mode);
                    } else {
                        Valtanix.UI.DefinedWindows.MessageDialogContent msgDialogContent = new Valtanix.UI.DefinedWindows.MessageDialogContent();
                        msgDialogContent.titleContent = new Valtanix.UI.LabelContent("LevelRequired",
                            new List<Valtanix.UI.LabelText>(){ new Valtanix.UI.LabelText(ModeManager.Me.RequiredLevel(Mode) + string.Empty) });
                        msgDialogContent.textContent = new Valtanix.UI.LabelContent("MultiplayerLevelRequiredMessage");
                        msgDialogContent.buttonsContent = new Valtanix.UI.LabelContent[1] { new Valtanix.UI.LabelContent("ok") };
                        Core.UI.DefinedWindows.MessageDialog.Show(msgDialogContent);
                    }

                    break;
                default:
                    if (!ElriLio.GameEngine.TryShowNoInternetConnectionDialog()
                        && GameModesHandler.IsBrawlMode(BrawlsDataHandler.mode) && BrawlsTimersHandler.timeToCloseServer > 0)
                    {
                        OpenRankingView((GameModes)BrawlsDataHandler.mode);
                    }
                    break;
            }
        }
        Core.Audio.Play("Button");
    }

    /// <summary>
    /// Does nothing on a locked tile. Otherwise it marks this tile pressed, blocks taps on all
    /// tiles for 0.5 s, and raises the static event so every tile starts its transition.
    /// </summary>
    void OpenRankingView(GameModes mode)
    {
        if (!isUnlocked) {
            return;
        }
        isPressed = true;
        LevelElement.BlockInputs(0.5f);

        if (OpenRankingViewEvent != null)
            OpenRankingViewEvent();
    }

    /// <summary>
    /// Tweens the RectTransform size toward foldedSizeDelta; when fold is true, the tween starts
    /// from the recorded unfolded size.
    /// </summary>
    void BarSizeAnimated (bool fold, float duration = 0.5f)
    {
        bTween.instance.SizeDelta (GetComponent<RectTransform> (), fold ? initializedSizeDelta : foldedSizeDelta,
            fold ? foldedSizeDelta : foldedSizeDelta,
            duration, bTween.eLoopType.None, Ease.EaseOutQuart, true);
    }

    void OnOpenRankingViewHandle()
    {
        StartCoroutine(OnOpenRankingViewHandleCoroutine());
    }

    /// <summary>
    /// Runs on every tile. The unfolded size is captured only on the first run, so later runs do
    /// not overwrite it.
    /// </summary>
    IEnumerator OnOpenRankingViewHandleCoroutine()
    {
        float animDuration = 0.2f;
        if (setInitSizeParameter)
        {
            setInitSizeParameter = false;
            initializedSizeDelta = GetComponent<RectTransform>().sizeDelta;
        }

        // All tiles fold and fade their texts and canvas groups over about 0.2 s, and input on the
        // currency HUD is blocked for 0.4 s.
        BarSizeAnimated(true, animDuration);

        FadeTexts(0, 0.15f);
        bTween.instance.AlphaTo(canvasGroup1, 0, 0.2f, bTween.eLoopType.None, Ease.Linear, true);
        bTween.instance.AlphaTo(canvasGroup2, 0, 0.2f, bTween.eLoopType.None, Ease.Linear, true);

        UnlockedInfoBottomLabel.gameObject.SetActive(false);
        LockedInfoButton.gameObject.SetActive(false);
        UnlockedInfoButton.gameObject.SetActive(false);
        ExtendedCurrencyHUD.BlockInputs(0.4f);

        yield return new WaitForSeconds(animDuration);

        // Tiles that were not tapped shrink to zero scale and stop here.
        if (!isPressed)
        {
            bTween.instance.ScaleTo(transform, Vector3.zero, 0.2f, bTween.eLoopType.None, Ease.Linear, true);
            yield break;
        }

        var rankingWindow = Core.UI.GetWindow<RankingWindow>();

        LockedInfoBottomBar.gameObject.SetActive(false);
        UnlockedInfoBottomBar.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        // tmpAnimatedGameIcon is static and shared by all tiles, so a leftover icon from an
        // earlier transition is destroyed before a new one is made.
        if (tmpAnimatedGameIcon != null)
        {
            tmpAnimatedGameIcon.Destroy();
            tmpAnimatedGameIcon = null;
        }

        // Creates a flying copy of the icon at this tile's icon position, under the main menu
        // window's parent. It moves to the menu's placeholder over 0.6 s and is destroyed on
        // arrival, while the ranking window's own icon is hidden.
        tmpAnimatedGameIcon = PrefabsFactory.Instantiate(gameIconPref).GetComponent<GameIcon>();
        tmpAnimatedGameIcon.SetImageForMode(Mode, false, false, false);
        tmpAnimatedGameIcon.AnchorToRectTranform(Core.UI.GetWindow<MainMenuWindow>().transform.parent as RectTransform);
        tmpAnimatedGameIcon.transform.position = gameIcon.transform.position;

        tmpAnimatedGameIcon.MoveToAndDestroy(Core.UI.GetWindow<MainMenuWindow>().animatedIconPlaceholder.position, 0.6f);

        rankingWindow.gameIcon.gameObject.SetActive(false);

        // The tapped tile hides itself by zero scale; Reset brings it back.
        transform.localScale = Vector3.zero;
        Core.UI.GetWindow<RankingWindow>().ShowRankingWindow(Mode);
    }



    /// <summary>
    /// Restores a tile after a transition: full scale, unfolded size, opaque groups and texts,
    /// white button tint, and isPressed cleared so taps work again. Alpha is also set to 1 directly
    /// after the zero-duration AlphaTo calls.
    /// </summary>
    public void Reset()
    {
        transform.localScale = Vector3.one;
        bTween.instance.AlphaTo(canvasGroup1, 0, 0, bTween.eLoopType.None, Ease.Linear, true);
        bTween.instance.AlphaTo(canvasGroup2, 0, 0, bTween.eLoopType.None, Ease.Linear, true);
        GetComponent<RectTransform>().sizeDelta = initializedSizeDelta;
        unlockedButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        canvasGroup1.alpha = 1;
        canvasGroup2.alpha = 1;
        FadeTexts (1, 0);
        isPressed = false;
    }

    /// <summary>
    /// Cross-fades the name and highscore labels to the given alpha; a duration of 0 applies it at
    /// once.
    /// </summary>
    void FadeTexts (float alpha, float duration)
    {
        List<Valtanix.UI.Label> texts = new List<Valtanix.UI.Label>()
        { 
            UnlockedHighscoreLabel,
            UnlockedHighscoreNumber,
            LevelNameLabel
        };
        foreach (Valtanix.UI.Label text in texts)
        {
            text.CrossFadeAlpha(alpha, duration, true);
        }
    }

    public static GameIcon tmpAnimatedGameIcon;

    /// <summary>
    /// Recomputes state first. Only if the tile now shows as unlocked does it stop listening for
    /// unlocks and play the particle plus a 1 to 1.2 ping-pong scale on the unlocked container.
    /// </summary>
    public void Unlock()
    {
        handleButtonState();

        if (isUnlocked)
        {
            ModeManager.OnModeUnlocked -= ModeManager_OnModeUnlocked;
            unlockParticle.Play ();
            bTween.instance.Scale (unlockedContainer.transform, Vector3.one, Vector3.one * 1.2f, 0.3f,
                bTween.eLoopType.SinglePingPong, Ease.EaseOutQuart, true);
        }
    }

    /// <summary>
    /// Shows brawl help unless a no-internet dialog was shown instead.
    /// </summary>
    public void ShowInfoButton()
    {
        if (ElriLio.GameEngine.TryShowNoInternetConnectionDialog())
        {
            return;
        }

        BrawlsDataHandler.ShowBrawlHelp();
    }

    #endregion

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.LogError(GetComponent<RectTransform>().sizeDelta);
        }
    }
}
