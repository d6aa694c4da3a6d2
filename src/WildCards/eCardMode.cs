namespace WildCards
{
    /// <summary>
    /// Game mode a card can be played in; the playable modes are 1 to 5, and values from JokerMode
    /// on are never drawn at random.
    /// </summary>
    public enum eCardMode
    {
        None = 0,
        Classic = 1,
        Extreme = 2,
        Multiplayer = 3,
        BlockLock = 4,
        Brawl = 5,
        JokerMode = 6
    }
}
