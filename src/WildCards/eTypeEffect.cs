namespace WildCards
{
    /// <summary>
    /// Kind of effect a card type has; its int value indexes the effect icons of the config.
    /// </summary>
    public enum eTypeEffect
    {
        Gain = 0,
        Less = 1,
        Improvement = 2,
        Free = 3
    }
}
