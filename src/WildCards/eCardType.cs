namespace WildCards
{
    /// <summary>
    /// What a card does. Random draws pick a value from 1 to 15 until the config allows the card,
    /// so a value without a name here is simply never allowed.
    /// </summary>
    public enum eCardType
    {
        None = 0,
        ScoreGain = 1,
        CoinsGain = 2,
        LessNewTiles = 3,
        RemoveATile = 4,
        RemoveTilesImprovement = 5,
        FreezeImprovement = 6,
        ChangeToOnesImprovement = 7,
        BombImprovement = 8,
        FreeUndos = 9,
        FreeRemoveTiles = 10,
        FreeFreeze = 11,
        FreeChangeToOnes = 12,
        FreeBomb = 13
    }
}
