/*
 * Drives the main menu window. It listens to the UI system's transition events, showing the top,
 * currency and free-coins HUDs once the window has become foreground and hiding them as soon as it
 * is about to go to the background. Before showing, it marks the game as being in the main menu,
 * releases banner display locks, hides game icons and resets the levels manager. After showing,
 * and unless the classic tutorial is active, it runs exactly one follow-up from a priority chain.
 * Static delegates let other code react to a selected level panel and to refresh requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtanix.UI;
using ZENVINIA;

public class MainMenuWindow : StandardWindow
{
    #region Private Fields

    /// <summary>
    /// Looked up lazily by ShowHud and HideHud; a failed lookup stays null and is retried on the
    /// next call.
    /// </summary>
    private IWindow topHud;
    private IWindow menuCurrencyHud;
    private IWindow currencyHud;

    #endregion


    #region Public Fields

    /// <summary>
    /// Raised by HandlePanelSelected with the selected LevelElement's ID; it may have no
    /// subscribers, so it is null-checked before each call.
    /// </summary>
    public static System.Action<int> panelSelected;
    /// <summary>
    /// Invoked by RefreshWindow only while this window is visible.
    /// </summary>
    public static System.Action refreshLevelElements;

    public Transform animatedIconPlaceholder;

    public LevelsManager levelsManager;

    #endregion


    #region Unity Methods

    /// <summary>
    /// Subscriptions are made once here and removed in OnDestroy, so the UI system stops calling
    /// into this window after it is destroyed.
    /// </summary>
    private void Awake()
    {
        Core.UI.TransitionWillStart += TransitionWillStart;
        Core.UI.TransitionEnded += TransitionEnded;
    }

    void OnDestroy ()
    {
		Core.UI.TransitionWillStart -= TransitionWillStart;
        Core.UI.TransitionEnded -= TransitionEnded;
	}

    #endregion


    #region NCV Related

    private void TransitionWillStart(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow)
    {
        // A transition from a window to itself is ignored, but only when the base window is
        // non-null; a null base with this window as target still counts as coming to the
        // foreground.
        if (baseWindow != null && baseWindow == targetWindow)
            return;

        // The target is checked first, so when this window is the target it is treated as coming
        // forward regardless of the base.
        if (this == targetWindow)
        {
            WillBeOnForeground();
            return;
        }
        if (this == baseWindow)
        {
            WillBeOnBackground();
            return;
        }
    }

    private void TransitionEnded(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow)
    {
        if (baseWindow != null && baseWindow == targetWindow)
            return;

        if (this == targetWindow)
        {
            BecameForeground();
            return;
        }
        if (this == baseWindow)
        {
            BecameBackground();
            return;
        }
    }

    private void WillBeOnForeground()
    {
    }

    /// <summary>
    /// The HUD is hidden when a transition away starts, but ShowHud runs only after a transition to
    /// this window has ended, so it never shows during the animation.
    /// </summary>
    private void WillBeOnBackground()
    {
        HideHud();
    }

    private void BecameForeground()
    {
        ShowHud();
    }

    private void BecameBackground()
    {
    }

    #endregion

    #region Logics
    /// <summary>
    /// Unlocks at least one mode before testing the condition, then keeps unlocking one more every
    /// 0.7 seconds while ModeManager still reports an unlockable mode; OnShown only starts it after
    /// CanModeBeUnlocked returned true.
    /// </summary>
    private IEnumerator UnlockGameMode()
    {
        do
        {
            ModeManager.Me.UnlockMode();
            yield return new WaitForSeconds(0.7f);
        } while (ModeManager.Me.CanModeBeUnlocked());
    }

    private void HandlePanelSelected(IScrollableElement element)
    {
        if (element != null)
        {
            // Assumes every scrollable element carries a LevelElement component.
            int id = element.gameObject.GetComponent<LevelElement>().ID;

            if (panelSelected != null)
                panelSelected(id);

            if (id == 0) //means that weekly brawl board was visited at lease 1 time
            {
                BrawlsDataHandler.WeeklyBrawlBoardVisited = true;
            }
        }

        // Played even when no element was selected.
        Core.Audio.Play("BoardMoving");
    }

    private void HandlePanelUnselected(IScrollableElement element)
    {
    }

    #endregion

    private void ShowHud()
    {
        if (topHud == null)
        {
            topHud = Core.UI.GetWindow<TopHud>();
        }

        if (topHud != null)
            topHud.Show();


        if (menuCurrencyHud == null)
            menuCurrencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();

        if (menuCurrencyHud != null)
           menuCurrencyHud.Show();
        
        // Unlike the other two HUDs, this one is fetched on every call and not cached.
        Core.UI.GetWindow<FreeCoinsHUD>().Show();
    }

    private void HideHud()
    {
        if (topHud == null)
        {
            topHud = Core.UI.GetWindow<TopHud>();
        }

        if (topHud != null)
            topHud.Hide();

        if (menuCurrencyHud == null)
            menuCurrencyHud = Core.UI.GetWindow<ExtendedCurrencyHUD>();

        if (menuCurrencyHud != null)
            menuCurrencyHud.Hide();
        
        Core.UI.GetWindow<FreeCoinsHUD>().Hide();
    }

    protected override void OnWillShow()
    {
        Singleton<GUtility>.Me.GameStatus = GamePlayState.MainMenu;
        // Calls Release up to five times, each only while the banner restrictions still report
        // being locked.
        for (int i = 0; i < 5; i++)
        {
            if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
            {
                Core.Adverts.Banners.DisplayRestrictions.Release();
            }
        }

        base.OnWillShow();

        Core.Audio.Play("BoardMoving");

        if (GameIcon.eventHideAllGameIcons != null)
            GameIcon.eventHideAllGameIcons();

        levelsManager.Reset();
    }

    protected override void OnShown ()
	{
        base.OnShown();

        // Priority order: mode unlock, then the main-menu tutorial UI, then the daily bonus
        // window, then the rate-me popup, then claiming an overdue bonus, and otherwise an ad.
        if (!ModeManager.IsClassicTutorial)
        {
            if (ModeManager.Me.CanModeBeUnlocked())
            {
                StartCoroutine(UnlockGameMode());
            }
            else if (Core.UI.GetWindow<TutorialUIWindow>().ShouldShowTutorialUI(TutorialUIWindow.Placement.MainMenu))
            {
                Core.UI.GetWindow<TutorialUIWindow>().Show(TutorialUIWindow.Placement.MainMenu);
            }
            else if (DailyBonusManager.DailyBonusIsAvailable())
            {
                Core.UI.ShowWindow(AppModule.DailyBonusWindowName);
            }
            else if (Core.UI.GetWindow<RateMePopup>().ShouldShowPopup())
            {
                Core.UI.GetWindow<RateMePopup>().Show();
            }
            else if (DailyBonusManager.DailyOverdueAvailable())
            {
                DailyBonusManager.ClaimOverdue();
            }
            else
            {
                PluginManager.ShowAdIfPossible();
            }
        }
        
        Core.Audio.Play("BoardMoving");
    }


    protected override void OnHidden() {
        base.OnHidden();
		// Caches an ad with an empty variant each time the menu has been hidden.
		PluginManager.CacheAdWithVariant(string.Empty);
	}

	#region Public methods

	public void RefreshWindow()
    {
        if (IsVisible && refreshLevelElements != null)
            refreshLevelElements();
    }

    #endregion
}
