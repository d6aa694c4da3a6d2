using System.Collections.Generic;
using ElriLio2;
using WildCards;

/// <summary>
/// What Block Lock, the hex mode, keeps between runs: its board, the pieces on offer, the score,
/// the power-up prices and uses, and the wild card in play.
/// </summary>
public partial class PlayerPrefrence
{
    public int BestScoreClassic;
    public int SavedClassicScore;
    public int SavedExtremeScore;
    /// <summary>
    /// The boards row by row: a tile's colour index, or -1 for an empty cell. Empty when there is
    /// no game to go back to.
    /// </summary>
    public List<List<int>> SavedBoardClassic = new List<List<int>>();
    public List<List<int>> SavedBoardExtreme = new List<List<int>>();
    /// <summary>
    /// The pieces on offer with the saved boards, one per slot.
    /// </summary>
    public List<OptionProperties> OptionsForClassic = new List<OptionProperties>();
    public List<OptionProperties> OptionsForExtreme = new List<OptionProperties>();
    /// <summary>
    /// Coin prices of the power-ups; each doubles when paid.
    /// </summary>
    public int CurrentFiveTileCostClassic = 50;
    public int CurrentSwitchTileClassic = 250;
    public int CurrentOptionCostClassic = 50;
    public int CurrentUndoCostClassic = 50;
    /// <summary>
    /// Power-ups paid with a video in this game; each may be had so once.
    /// </summary>
    public int UndoForVideoClassic;
    public int FiveTileForVideoClassic;
    public int SwitchTileForVideoClassic;
    public int OptionForVideoClassic;
    /// <summary>
    /// Tiles taken off in this game with the remove-a-tile wild card.
    /// </summary>
    public int RemoveATileForWildCard;
    /// <summary>
    /// The power-up help popup has been shown.
    /// </summary>
    public bool IsPowerHelpPopUpCalled;
    public UserWildCard usedWildCard;
    public UserWildCard lastUsedWildCard;
    public RarityData usedCardParams;

    /// <summary>
    /// Starts Block Lock afresh: no saved board or pieces, no score, base prices, no video or card
    /// uses and no card in play. The best score, the tutorial, the help popup already shown and the
    /// last used card stay as they are.
    /// </summary>
    public void Clear()
    {
        SavedClassicScore = 0;
        SavedExtremeScore = 0;
        SavedBoardClassic = new List<List<int>>();
        SavedBoardExtreme = new List<List<int>>();
        OptionsForClassic = new List<OptionProperties>();
        OptionsForExtreme = new List<OptionProperties>();
        CurrentFiveTileCostClassic = 50;
        CurrentSwitchTileClassic = 250;
        CurrentOptionCostClassic = 50;
        CurrentUndoCostClassic = 50;
        UndoForVideoClassic = 0;
        FiveTileForVideoClassic = 0;
        SwitchTileForVideoClassic = 0;
        OptionForVideoClassic = 0;
        RemoveATileForWildCard = 0;
        usedWildCard = null;
        usedCardParams = null;
    }
}
