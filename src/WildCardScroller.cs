using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WildCards;

/// <summary>
/// Snapping strip of the player's cards of the mode and rarity chosen in the filters, one page per
/// card, rebuilt when the filters or the cards change.
/// </summary>
public class WildCardScroller : MonoBehaviour
{
    public FiltersContainer filtersContainer;
    public ScrollRectSnap scrollRectSnap;
    public WildCardScrollElement elementSample;

    public event Action ScrollerChanged;

    private readonly List<WildCardScrollElement> elements = new List<WildCardScrollElement>();

    /// <summary>
    /// Uses left of the cards in the strip.
    /// </summary>
    public int GetCardsNumber
    {
        get { return elements.Sum(element => element.userWildCard.uses); }
    }

    /// <summary>
    /// Fills the strip and follows the filters until HideScroller; the given card, if shown, is
    /// the first page.
    /// </summary>
    public void ShowScroller(UserWildCard first)
    {
        filtersContainer.FiltersChanged -= RefreshScroller;
        filtersContainer.FiltersChanged += RefreshScroller;
        Fill(first);
    }

    public void HideScroller()
    {
        filtersContainer.FiltersChanged -= RefreshScroller;
        Clear();
    }

    public void RefreshScroller()
    {
        Fill(null);
    }

    /// <summary>
    /// Fades the cards that are in the slot or being dragged.
    /// </summary>
    public void RefreshScrollerView(UserWildCard dropped, UserWildCard selected)
    {
        foreach (WildCardScrollElement element in elements)
        {
            element.SetTaken(element.userWildCard == dropped || element.userWildCard == selected);
        }
    }

    public WildCardScrollElement FindInSlider(UserWildCard card)
    {
        return elements.FirstOrDefault(element => element.userWildCard == card);
    }

    private void Fill(UserWildCard first)
    {
        Clear();
        IEnumerable<UserWildCard> cards = WildCardsHandler.instance.GetFilteredModeCards(FiltersContainer.CurrentModeSelected, FiltersContainer.CurrentRaritySeleted);
        if (cards != null)
        {
            foreach (UserWildCard card in WildCardsHandler.SortCards(cards).OrderBy(card => card == first ? 0 : 1))
            {
                GameObject page = PrefabsFactory.Instantiate(elementSample.gameObject, 10);
                WildCardScrollElement element = page.GetComponent<WildCardScrollElement>();
                element.SetCard(card);
                elements.Add(element);
                scrollRectSnap.AddPage(page);
            }
        }
        if (ScrollerChanged != null)
            ScrollerChanged();
    }

    private void Clear()
    {
        scrollRectSnap.ClearScroll();
        foreach (WildCardScrollElement element in elements)
        {
            PrefabsFactory.Destroy(element.gameObject);
        }
        elements.Clear();
    }
}
