namespace Valtanix.Localization.Nbidi
{
    /// <summary>
    /// The shape of an Arabic letter by its place in a word; the values are those of the shaping
    /// table's keys.
    /// </summary>
    public enum LetterForm
    {
        Initial = 0,
        Medial = 1,
        Final = 2,
        Isolated = 3
    }
}
