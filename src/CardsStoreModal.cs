using Valtanix.UI;
using WildCards;

/// <summary>
/// The card store: the player's cards under the mode and rarity filters, and the chests to buy or
/// open. A standard window: the opened chest (a standard window too) takes its place and hands it
/// back, which a modal would block. Over the choose board, the board stays under it, disabled.
/// </summary>
public class CardsStoreModal : StandardWindow
{
    public WildCardScroller wildCardScroller;
    public ChestShopElement[] chests;

    protected override void OnWillShow()
    {
        base.OnWillShow();
        foreach (ChestShopElement chest in chests)
        {
            chest.Setup();
        }
        wildCardScroller.filtersContainer.UpdateFilters();
        wildCardScroller.ShowScroller(null);
        WildCardsHandler.OnAvailableCardsUpdate += OnAvailableCardsUpdate;
        Core.UI.ShowWindow(BackHud.windowKey);
    }

    protected override void OnShown()
    {
        base.OnShown();
        // The chests are paid in coins: the currency bar stands over the store, once a window
        // it replaced has hidden its own.
        Core.UI.GetWindow<ExtendedCurrencyHUD>().Show();
    }

    protected override void OnWillHide()
    {
        // The choose board under the store keeps its back button.
        if (!WildCardChooseBoard.isShowed) Core.UI.HideWindow(BackHud.windowKey);
        Core.UI.GetWindow<ExtendedCurrencyHUD>().Hide();
        base.OnWillHide();
    }

    protected override void OnHidden()
    {
        WildCardsHandler.OnAvailableCardsUpdate -= OnAvailableCardsUpdate;
        wildCardScroller.HideScroller();
        if (WildCardChooseBoard.isShowed)
        {
            // The filters are shared: the board gets back its mode's cards.
            WildCardChooseBoard board = WildCardChooseBoard.Ins;
            board.wildCardScroller.filtersContainer.SetFiltersOnlyForCurrMode(GUtility.Me.gameMode);
            board.wildCardScroller.RefreshScroller();
        }
        base.OnHidden();
    }

    void OnAvailableCardsUpdate()
    {
        wildCardScroller.filtersContainer.UpdateFilters();
        wildCardScroller.RefreshScroller();
    }

    public void Close()
    {
        Core.Audio.Play("Button");
        Hide();
    }
}
