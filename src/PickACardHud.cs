/*
 * Heads-up panel for the picked card in the current game. In multiplayer mode it uses a taller
 * layout showing the card returned by WildCardChooseBoard, with its name, icon and rarity colour,
 * or a default icon and title when none was dropped. In other modes it shows the default panel,
 * counts down visibleDuration seconds while driving the material's _Decay value from 0 to 1, and
 * then hides itself. Init, reached from Awake or OnWillShow, subscribes Hide to game-exit,
 * game-over, hide-HUD and betting-result-closed events, and forwards the betting result window
 * event to the wild-card selector. OnDestroy removes these handlers and resets the material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtanix.UI;
using UnityEngine.UI;
using ZENVINIA;
using WildCards;

public class PickACardHud : HudWindow
{
    [System.Serializable]
    public struct UIElements
    {
        public GameObject mainObject;
        public float elementHeight;
        public Label title;
        public Label timer;
        public RawImage selectedCardIcon;
        public GameObject defaultCardIcon;
        public Image rarityBar;
    }

    public float visibleDuration;
    public Material topDownDecayMaterial;
    public Label timer;

    public float defaultHeight;
    public float multiplayerHeight;

    public UIElements defaultUI;
    public UIElements multiplayerUI;

    /// <summary>
    /// Shader property ID for "_Decay", cached by Init.
    /// </summary>
    private int _Decay;
    /// <summary>
    /// The default panel's title locale key, reused as the multiplayer title when no card was
    /// dropped.
    /// </summary>
    private string defaultTitle;

    private RectTransform rectTransform;
    private bool isInitialized;

    private void Awake()
    {
        Init();
    }

    private void OnDestroy()
    {
        // Resets the decay value so the material is not left partly faded once this HUD is gone.
        topDownDecayMaterial.SetFloat(_Decay, 0);
        
        GameState.OnGameExit -= Hide;
        GUtility.OnGameOver -= Hide;
        AppModule.OnHideGameHUD -= Hide;
        Betting.resultWindowShown -= TryShowMultiplayerSelector;
        Betting.bettingResultScreenClosed -= Hide;

        // Cleared so that a later Init would subscribe again.
        isInitialized = false;
    }

    /// <summary>
    /// Called from both Awake and OnWillShow; the flag keeps the event subscriptions from being
    /// added twice.
    /// </summary>
    private void Init()
    {
        if (!isInitialized)
        {
            rectTransform = transform as RectTransform;
            
            defaultTitle = defaultUI.title.LocaleKey;
            _Decay = Shader.PropertyToID("_Decay");
            
            GameState.OnGameExit += Hide;
        
            GUtility.OnGameOver += Hide;

            AppModule.OnHideGameHUD += Hide;

            Betting.resultWindowShown += TryShowMultiplayerSelector;

            Betting.bettingResultScreenClosed += Hide;

            isInitialized = true;
        }
    }

    private void TryShowMultiplayerSelector()
    {
        WildCardsHandler.instance.TryShowMultiplayerSelector();
    }

    protected override void OnWillShow()
    {
        base.OnWillShow();

        Init();
        
        // Each mode sets its own panel height and restarts _Decay at 0 before activating its
        // panel.
        switch (Singleton<GUtility>.Me.curMode)
        {
            case GameModes.Multiplayer:
                Vector2 reactSize = rectTransform.sizeDelta;
                reactSize.y = multiplayerHeight;
                rectTransform.sizeDelta = reactSize;
                topDownDecayMaterial.SetFloat(_Decay, 0);
                
                multiplayerUI.mainObject.SetActive(true);
                SetupMultiplayerCard();
                
                break;
            default:
                Vector2 reactSzDf = rectTransform.sizeDelta;
                reactSzDf.y = defaultHeight;
                rectTransform.sizeDelta = reactSzDf;
                topDownDecayMaterial.SetFloat(_Decay, 0);
                
                defaultUI.mainObject.SetActive(true);
                break;
        }
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Only non-multiplayer modes fade and hide automatically; the multiplayer panel stays
        // until one of the subscribed events hides it.
        switch (Singleton<GUtility>.Me.curMode)
        {
            case GameModes.Multiplayer:
                break;

            default:
                StartCoroutine(FadingCoroutine());
                break;
        }

    }

    private void SetupMultiplayerCard()
    {
        UserWildCard droppedWildCard = WildCardChooseBoard.Ins.GetDroppedCard();
        if (droppedWildCard == null)
        {
            multiplayerUI.rarityBar.gameObject.SetActive(false);
            multiplayerUI.title.SetText(defaultTitle);
            multiplayerUI.selectedCardIcon.gameObject.SetActive(false);
            multiplayerUI.defaultCardIcon.SetActive(true);
        }
        else
        {
            multiplayerUI.rarityBar.gameObject.SetActive(true);
            multiplayerUI.rarityBar.color = WildCardsHandler.wildCardsConfig.raritiesData[droppedWildCard.rarity].color;
            multiplayerUI.title.SetText(WildCardsHandler.instance.GetCardName(droppedWildCard));
            multiplayerUI.selectedCardIcon.gameObject.SetActive(true);
            multiplayerUI.selectedCardIcon.texture = WildCardsHandler.instance.GetWildCardIcon(droppedWildCard);
            multiplayerUI.defaultCardIcon.SetActive(false);
        }
    }

    protected override void OnWillHide()
    {
        base.OnWillHide();
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Deactivates the panel that matches the current mode.
        switch (Singleton<GUtility>.Me.curMode)
        {
            case GameModes.Multiplayer:
                multiplayerUI.mainObject.SetActive(false);
                break;

            default:
                defaultUI.mainObject.SetActive(false);
                break;
        }
    }

private IEnumerator FadingCoroutine()
{
    // t rises from 0 to 1 at 1 / visibleDuration per second; with visibleDuration 10 and t 0.3,
    // the timer shows 7 seconds and _Decay is 0.3.
    for (float t = 0; t < 1; t += Time.deltaTime / visibleDuration)
    {
        SetTime(Mathf.RoundToInt(visibleDuration * (1 - t)));
        SetCardAlpha(t);

        yield return new WaitForEndOfFrame();
    }
    
    // Hides the HUD once the countdown completes.
    Hide();
}

    /// <summary>
    /// Formats whole seconds as two-digit minutes and seconds: 75 gives "01:15", and 600 gives
    /// "10:00".
    /// </summary>
    private void SetTime(int seconds)
    {
        var minutes = seconds / 60;
        var secondsRem = seconds % 60;
        timer.SetTextDirectly((minutes >= 10 ?
            minutes.ToString() :
            "0" + minutes) + ':' + (secondsRem >= 10 ?
            secondsRem.ToString() :
            "0" + secondsRem));
    }

    /// <summary>
    /// Writes t into the material's _Decay property, which this HUD shares across every panel.
    /// </summary>
    private void SetCardAlpha(float t)
    {
        topDownDecayMaterial.SetFloat(_Decay, t);
    }
}
