/*
 * Keeps the selected card mode and rarity in static fields and mirrors them as local boolean
 * preferences, one per mode or rarity value, with only the chosen one set. UpdateFilters first
 * moves to a rarity that has cards in the current mode. If the pair is still empty, it falls back
 * to the mode and rarity pair with the most cards, then redraws the buttons. Every card count
 * comes from WildCardsHandler.instance, so it must exist before any query. Button presses reach
 * HandleFilterPressed while the container is enabled, and FiltersChanged tells outside listeners
 * the selection moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Valtanix;
using WildCards;

using UnityEngine;
using UnityEngine.UI;
using Valtanix.Data.Preferences;

public class FiltersContainer : MonoBehaviour
{
    /// <summary>
    /// Shared by every container and by the static helpers; starts at Classic and Gold until a
    /// selection is stored.
    /// </summary>
    [HideInInspector]
    public static eCardMode CurrentModeSelected = eCardMode.Classic;
    [HideInInspector]
    public static eRarity CurrentRaritySeleted = eRarity.Gold;

    public List<FilterButton> listFilterButtons;

    public System.Action FiltersChanged;

    /// <summary>
    /// Passing None for either type leaves that side untouched. For each side given, the stored
    /// flag of every enum value, None included, is cleared first. The chosen value then becomes
    /// current and its flag gets state, so with state true exactly one flag per side is on.
    /// </summary>
    public static void SetFilterState(eCardMode filterType1, eRarity filterType2, bool state)
    {
        if (filterType1 != eCardMode.None)
        {
            string[] filter1Names = Enum.GetNames(typeof(eCardMode));
            for (int i = 0; i < filter1Names.Length; i++)
            {
                eCardMode filter1 = (eCardMode)Enum.Parse(typeof(eCardMode), filter1Names[i]);
                Core.Data.GetProperty<bool>(CreatePrefName(filter1, eRarity.None), false, Persistence.Local).Value = false;
            }

            CurrentModeSelected = filterType1;
            Core.Data.GetProperty<bool>(CreatePrefName(CurrentModeSelected, eRarity.None), state, Persistence.Local).Value = state;
        }

        if (filterType2 != eRarity.None)
        {
            string[] filter2Names = Enum.GetNames(typeof(eRarity));
            for (int i = 0; i < filter2Names.Length; i++)
            {
                eRarity filter2 = (eRarity)Enum.Parse(typeof(eRarity), filter2Names[i]);
                Core.Data.GetProperty<bool>(CreatePrefName(eCardMode.None, filter2), false, Persistence.Local).Value = false;
            }

            CurrentRaritySeleted = filterType2;
            Core.Data.GetProperty<bool>(CreatePrefName(eCardMode.None, CurrentRaritySeleted), state, Persistence.Local).Value = state;
        }
    }

    public static bool GetFilterState(eCardMode filterType1, eRarity filterType2)
    {
        // Reads the flag for the exact pair; SetFilterState writes keys with None on the other
        // side, for example (Classic, None).
        return (bool)Core.Data.GetProperty<bool>(CreatePrefName(filterType1, filterType2), Persistence.Local);
    }

    private static string CreatePrefName(eCardMode type1, eRarity type2)
    {
        // For example, Classic with None gives "filter_state_Classic_None".
        return "filter_state_" + type1.ToString() + "_" + type2.ToString();
    }

    /// <summary>
    /// ChangeRarityNoCards runs first so an empty rarity in the current mode is swapped for one
    /// with cards. The global search runs only if the pair is still empty, and the redraw comes
    /// last so it shows the final selection.
    /// </summary>
    public void UpdateFilters()
    {
        ChangeRarityNoCards();

        if (CardNumber(CurrentModeSelected, CurrentRaritySeleted) == 0)
            SelectModeAndRarityWithMostCards();

        RefreshFiltersView();
    }

    /// <summary>
    /// Deselects and hides every button slot; RefreshFiltersView starts from this blank state and
    /// re-enables only what applies.
    /// </summary>
    public void HideFiltersButton()
    {
        foreach (FilterButton filter in listFilterButtons)
        {
            filter.SelectFilter(false);
            filter.EnableFilter(false);
        }
    }

    public void RefreshFiltersView()
    {
        HideFiltersButton();
        foreach (FilterButton filter in listFilterButtons)
        {
            // Mode buttons show when their mode has cards of any rarity; rarity buttons show when
            // the current mode has cards of that rarity. For a button with both types set, the
            // rarity result wins because its EnableFilter call comes second.
            if (filter.filterType1 != eCardMode.None)
            {
                bool anyCardsInGameMode = IsAnyCardsInGameMode(filter.filterType1);
                filter.EnableFilter(anyCardsInGameMode);
            }

            if (filter.filterType2 != eRarity.None)
            {
                bool isAny = IsAnyCard(CurrentModeSelected, filter.filterType2);
                filter.EnableFilter(isAny);
            }

            // A button is marked when either of its types matches the current selection, so the
            // current mode button and the current rarity button are both marked.
            if (filter.filterType1 == CurrentModeSelected || filter.filterType2 == CurrentRaritySeleted)
            {
                filter.SelectFilter(true);
            }
        }
    }

    /// <summary>
    /// Clears the mark on every rarity button. For the button matching the given rarity, it marks
    /// it, stores the rarity together with the current mode, redraws and raises FiltersChanged. If
    /// no button carries that rarity, nothing is stored and the selection stays as it was.
    /// </summary>
    private void SelectNewRarityFilter(eRarity rarity)
    {
        foreach (FilterButton filter in listFilterButtons)
        {
            if (filter.filterType2 != eRarity.None)
            {
                filter.SelectFilter(false);
                if (filter.filterType2 == rarity)
                {
                    filter.SelectFilter(true);
                    SetFilterState(CurrentModeSelected, filter.filterType2, true);

                    RefreshFiltersView();

                    if (FiltersChanged != null)
                    {
                        FiltersChanged.Invoke();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only acts when the current pair has no cards. It walks rarities in enum value order, None
    /// included, and hands the first one with cards in the current mode to SelectNewRarityFilter.
    /// If none has cards, the selection is left unchanged.
    /// </summary>
    private void ChangeRarityNoCards()
    {
        if (!IsAnyCard(CurrentModeSelected, CurrentRaritySeleted))
        {
            string[] filter2Names = Enum.GetNames(typeof(eRarity));
            for (int i = 0; i < filter2Names.Length; i++)
            {
                eRarity filter2 = (eRarity)Enum.Parse(typeof(eRarity), filter2Names[i]);
                if (IsAnyCard(CurrentModeSelected, filter2))
                {
                    SelectNewRarityFilter(filter2);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resets to Classic and Gold, then scans every rarity and mode pair, None included. A pair is
    /// taken only when it has strictly more cards than the best so far, so ties keep the earlier
    /// pair and Classic/Gold stays when nothing beats it. If the winner has None on a side,
    /// SetFilterState leaves that side's flags unchanged.
    /// </summary>
    public static void SelectModeAndRarityWithMostCards()
    {
        string[] filter1Names = Enum.GetNames(typeof(eCardMode));
        CurrentModeSelected = eCardMode.Classic;
        CurrentRaritySeleted = eRarity.Gold;

        string[] filter2Names = Enum.GetNames(typeof(eRarity));
        for (int i = 0; i < filter2Names.Length; i++)
        {
            for (int j = 0; j < filter1Names.Length; j++)
            {
                eRarity filter2 = (eRarity)Enum.Parse(typeof(eRarity), filter2Names[i]);
                eCardMode filter1 = (eCardMode)Enum.Parse(typeof(eCardMode), filter1Names[j]);

                if (CardNumber(filter1, filter2) > CardNumber(CurrentModeSelected, CurrentRaritySeleted))
                {
                    CurrentModeSelected = filter1;
                    CurrentRaritySeleted = filter2;
                }
            }
        }

        SetFilterState(CurrentModeSelected, CurrentRaritySeleted, true);
    }

    /// <summary>
    /// All seven Brawl variants map to Brawl, and four other game modes map to their own card
    /// modes; any other game mode yields None.
    /// </summary>
    public static eCardMode MapGameModeOneCardMode(GameModes gMode)
    {
        switch (gMode)
        {
            case GameModes.Brawl1:
            case GameModes.Brawl2:
            case GameModes.Brawl3:
            case GameModes.Brawl4:
            case GameModes.Brawl5:
            case GameModes.Brawl6:
            case GameModes.Brawl7:
                return eCardMode.Brawl;
            case GameModes.ElriLio2:
                return eCardMode.BlockLock;
            case GameModes.Challenge:
                return eCardMode.Extreme;
            case GameModes.Classic:
                return eCardMode.Classic;
            case GameModes.Multiplayer:
                return eCardMode.Multiplayer;
        }
        return eCardMode.None;
    }

    public void SetFiltersOnlyForCurrMode(GameModes currMode)
    {
        // Stores only the card mode for the game mode, since None as rarity leaves the rarity
        // flags alone. UpdateFilters then moves the rarity if it has no cards in that mode.
        FiltersContainer.SetFilterState(WildCardsHandler.GameModeToCardMode(currMode), WildCards.eRarity.None, true);
        UpdateFilters();
    }

    /// <summary>
    /// Paired with OnDisable, so only an enabled container reacts to button presses.
    /// </summary>
    private void OnEnable()
    {
        foreach (FilterButton button in listFilterButtons)
        {
            button.Pressed += HandleFilterPressed;
        }
    }

    /// <summary>
    /// The button has already stored its filter before raising Pressed, so UpdateFilters sees the
    /// new choice. FiltersChanged listeners run after the view is redrawn.
    /// </summary>
    private void HandleFilterPressed(FilterButton filter)
    {
        UpdateFilters();

        if (FiltersChanged != null)
        {
            FiltersChanged.Invoke();
        }
    }

    private void OnDisable()
    {

        foreach (FilterButton button in listFilterButtons)
        {
            button.Pressed -= HandleFilterPressed;
        }
    }

    /// <summary>
    /// Asks for the mode's cards across every rarity value, None included, and reports whether at
    /// least one came back; a null result counts as no cards.
    /// </summary>
    public bool IsAnyCardsInGameMode(eCardMode cardMode)
    {
        List<eRarity> rarities = new List<eRarity>();
        foreach (eRarity rarity in System.Enum.GetValues(typeof(eRarity)))
        {
            rarities.Add(rarity);
        }

        IEnumerable<UserWildCard> cards = WildCardsHandler.instance.GetFilteredModeCards(cardMode, rarities);
        if (cards == null)
            return false;

        // Copying into a list enumerates the query once so its count can be read.
        List<UserWildCard> result = new List<UserWildCard>(cards);

        if (result != null && result.Count > 0)
            return true;

        return false;
    }

    public bool IsAnyCard(eCardMode cardMode, eRarity rarity)
    {
        IEnumerable<UserWildCard> cards = WildCardsHandler.instance.GetFilteredModeCards(cardMode, rarity);
        if (cards == null)
            return false;

        List<UserWildCard> result = new List<UserWildCard>(cards);

        if (result != null && result.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Counts the cards of one mode and rarity, giving 0 when the query returns null or is empty.
    /// </summary>
    public static int CardNumber(eCardMode cardMode, eRarity rarity)
    {
        IEnumerable<UserWildCard> cards = WildCardsHandler.instance.GetFilteredModeCards(cardMode, rarity);
        if (cards == null)
            return 0;

        List<UserWildCard> result = new List<UserWildCard>(cards);

        if (result != null && result.Count > 0)
            return result.Count;

        return 0;
    }

    /// <summary>
    /// Unlike the other overload, this returns the uses of the given card found among its mode and
    /// rarity, matched with ==, or 0 when the card is absent.
    /// </summary>
    public static int CardNumber(UserWildCard card)
    {
        IEnumerable<UserWildCard> cards = WildCardsHandler.instance.GetFilteredModeCards(card.mode, card.rarity);
        if (cards == null)
            return 0;

        UserWildCard result = cards.FirstOrDefault(x => { return x == card; });

        if (result != null)
            return result.uses;

        return 0;
    }
}
