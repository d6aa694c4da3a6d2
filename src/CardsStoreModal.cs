using Valtanix.UI;
using WildCards;

/// <summary>
/// The card store: the player's cards under the mode and rarity filters, and the chests to buy or
/// open.
/// </summary>
public class CardsStoreModal : ModalWindow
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
    }

    protected override void OnHidden()
    {
        WildCardsHandler.OnAvailableCardsUpdate -= OnAvailableCardsUpdate;
        wildCardScroller.HideScroller();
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
