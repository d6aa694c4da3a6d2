namespace WildCards
{
    /// <summary>
    /// Rarity of a card; chest odds and card uses count Bronze to Epic as 1 to 4.
    /// </summary>
    public enum eRarity
    {
        None = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Epic = 4,
        Diamond = 5
    }
}
