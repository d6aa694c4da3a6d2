/*
 * Shows the ranking screen for a single game mode: its name, the highscore or multiplayer wins and
 * losses, a play button tinted in the mode colour, and either the standard leaderboard view or
 * none for multiplayer. The window listens to UI transition events to show the top and currency
 * HUDs when it comes to the front and hide them when it goes to the back. StartGame launches the
 * stored mode, with connection, tutorial and brawl checks for multiplayer and brawl modes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Valtanix.UI;
using ZENVINIA;
using Valtanix.Effects;

public class RankingWindow : StandardWindow {
  enum eLeaderboardType {
    None,
    Standard,
    Multiplayer
  }

  IWindow topHud;
  IWindow menuCurrencyHud;
  IWindow currencyHud;
  public static Action<int> panelSelected;
  public static Action refreshLevelElements;

  public Label modeName;
  public Label highscoreLabel;
  public Label highscoreNumber;
  public GameModes mode;
  public GameObject leaderboard;
  public GameObject playButtonGO;
  public GameIcon gameIcon;

  /// <summary>
  /// Subscribes to static events in Awake and unsubscribes in OnDestroy, so handlers live as long
  /// as the object and not only while it is enabled.
  /// </summary>
  void Awake() {
    Core.UI.TransitionWillStart += TransitionWillStart;
    Core.UI.TransitionEnded += TransitionEnded;
    ZENVINIAHandler.WeekEnded += ZENVINIAHandler_WeekEnded;
  }

  void OnDestroy() {
    Core.UI.TransitionWillStart -= TransitionWillStart;
    Core.UI.TransitionEnded -= TransitionEnded;
    ZENVINIAHandler.WeekEnded -= ZENVINIAHandler_WeekEnded;
  }

  void OnEnable() {
    ShowLeaderboards();
  }

  void ZENVINIAHandler_WeekEnded() {
    // When the weekly period ends while the brawl data is reloading and this window has focus, it
    // steps back instead of showing stale brawl data.
    if (IsFocused && BrawlsDataHandler.IsBrawlReloading())
      Core.RequestBack();
  }

  void TransitionWillStart(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow) {
    // A transition from a window to itself is ignored so the HUDs are not hidden and shown again.
    if (baseWindow != null && baseWindow == targetWindow)
      return;
    if (this == targetWindow)
      WillBeOnForeground();
    else if (this == baseWindow)
      WillBeOnBackground();
  }

  void TransitionEnded(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow) {
    if (baseWindow != null && baseWindow == targetWindow)
      return;
    if (this == targetWindow)
      BecameForeground();
    else if (this == baseWindow)
      BecameBackground();
  }

  void WillBeOnForeground() {
  }

  void WillBeOnBackground() {
    HideHud();
  }

  void BecameForeground() {
    ShowHud();
  }

  void BecameBackground() {
  }

  void HandlePanelUnselected(IScrollableElement element) {
  }


  /// <summary>
  /// The mode is stored first because OnShown, ShowLeaderboards and StartGame all read it.
  /// </summary>
  public void ShowRankingWindow(GameModes mode) {
    this.mode = mode;
    modeName.SetText(GameModesHandler.GetModeNameKey(mode));

    if (mode == GameModes.Multiplayer) {
      highscoreLabel.SetText("WinStatText");
      // Multiplayer shows wins over losses, for example 12 wins and 5 losses as "12/5".
      highscoreNumber.SetTextDirectly(BettingStatistics.wins + "/" + BettingStatistics.loses);
    } else {
      highscoreLabel.SetText("highscore");
      highscoreNumber.SetTextDirectly(HighscoreHandler.GetHighscore(mode).ToString());
    }

    playButtonGO.GetComponent<Image>().color = GUIConfig.instance.GetModeConfig(mode).mainColor;
    Show();

    ShowLeaderboards();
  }

  void ShowHud() {
    if (topHud == null)
      topHud = Core.UI.GetWindow<TopHud>();
    if (topHud != null)
      topHud.Show();

    if (menuCurrencyHud == null)
      menuCurrencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();
    if (menuCurrencyHud != null)
      menuCurrencyHud.Show();
  }

  void HideHud() {
    if (topHud == null)
      topHud = Core.UI.GetWindow<TopHud>();
    if (topHud != null)
      topHud.Hide();


    if (menuCurrencyHud == null)
      menuCurrencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();
    if (menuCurrencyHud != null)
      menuCurrencyHud.Hide();
  }

  protected override void OnWillShow() {

    base.OnWillShow();
    Core.Audio.Play("BoardMoving");
  }

  protected override void OnShown() {
    base.OnShown();
    Core.Audio.Play("BoardMoving");
    if (LevelElement.tmpAnimatedGameIcon != null) {
      LevelElement.tmpAnimatedGameIcon.Destroy();
      LevelElement.tmpAnimatedGameIcon = null;
    }
    gameIcon.SetImageForMode(mode, true);
  }

  protected override void OnHidden() {

    base.OnHidden();
  }

  /// <summary>
  /// Each case also fires the event that hides all game icons, and the button sound plays on every
  /// path, including those cut short by break.
  /// </summary>
  public void StartGame() {
    switch (mode) {
      case GameModes.Classic:
        GUtility.Me.StartGame(GameModes.Classic);
        if (GameIcon.eventHideAllGameIcons != null)
          GameIcon.eventHideAllGameIcons();
        break;
      case GameModes.ElriLio2:
        GUtility.Me.StartGame(-1);
        if (GameIcon.eventHideAllGameIcons != null)
          GameIcon.eventHideAllGameIcons();
        break;
      case GameModes.Challenge:
        GUtility.Me.StartGame(1);
        if (GameIcon.eventHideAllGameIcons != null)
          GameIcon.eventHideAllGameIcons();
        break;
      case GameModes.Multiplayer:
        // Without a connection the dialog is shown and the game does not start.
        if (ElriLio.GameEngine.TryShowNoInternetConnectionDialog())
          break;
        GUtility.Me.SetGameMode((int)GameModes.Multiplayer);
        // A first-time player gets the multiplayer tutorial; otherwise the stake selection opens.
        if (!Multiplayer.TutorialMultiplayer.TryOpenTutorial())
          ZENVINIA.Betting.ShowStakeChooseWindow();
        if (GameIcon.eventHideAllGameIcons != null)
          GameIcon.eventHideAllGameIcons();
        break;
      default:
        if (ElriLio.GameEngine.TryShowNoInternetConnectionDialog())
          break;
        // Brawl modes start only if a brawl is available, not reloading, the stored brawl mode is
        // a brawl mode and the server timer has time left; the game icons are still hidden when
        // only that last check fails.
        if (!BrawlsDataHandler.IsBrawlAvailable() || BrawlsDataHandler.IsBrawlReloading())
          break;
        if (GameModesHandler.IsBrawlMode(BrawlsDataHandler.mode) && BrawlsTimersHandler.timeToCloseServer > 0)
          GUtility.Me.StartGame((int)mode);
        if (GameIcon.eventHideAllGameIcons != null)
          GameIcon.eventHideAllGameIcons();
        break;
    }
    Core.Audio.Play("Button");
  }

  public string GetCategory() {
    string category = GameModesHandler.GetModeZENVINIAName(mode);
    // The leaderboard category for classic is "open"; every other mode uses its category name
    // unchanged.
    return category == "classic" ? "open" : category;
  }

  /// <summary>
  /// Multiplayer has its own leaderboard; every other mode uses the standard one.
  /// </summary>
  eLeaderboardType LeaderBoardType() {
    if (mode == GameModes.Multiplayer)
      return eLeaderboardType.Multiplayer;
    return eLeaderboardType.Standard;
  }


  public void ShowRankings() {
    switch (LeaderBoardType()) {
      case eLeaderboardType.Standard:
        ZENVINIA.Betting.ShowBasicLeaderboardsWindow(GetCategory(),
        GameModesHandler.GetModeNameKey(mode),
        leaderboard.GetComponent<CareerWindowView>().filter);
        break;
      case eLeaderboardType.Multiplayer:
        ZENVINIA.Betting.ShowLeaderboardsWindow();
        break;
    }

    Core.Audio.Play("Button");
  }

  /// <summary>
  /// Runs on enable and after ShowRankingWindow so the view matches the current mode; in
  /// multiplayer the standard view is hidden.
  /// </summary>
  void ShowLeaderboards() {
    switch (LeaderBoardType()) {
      case eLeaderboardType.Standard:
        leaderboard.GetComponent<CareerWindowView>().Show(GetCategory());
        leaderboard.GetComponent<CareerWindowView>().SetHighscore(HighscoreHandler.GetHighscore(mode));
        break;
      case eLeaderboardType.Multiplayer:
        leaderboard.GetComponent<CareerWindowView>().Hide();
        break;
    }
  }
}
