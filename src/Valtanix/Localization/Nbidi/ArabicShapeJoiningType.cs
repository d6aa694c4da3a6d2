namespace Valtanix.Localization.Nbidi
{
    /// <summary>
    /// How an Arabic character joins its neighbours: U non-joining, R right-joining, D dual-joining,
    /// C join-causing, T transparent.
    /// </summary>
    public enum ArabicShapeJoiningType
    {
        U,
        R,
        D,
        C,
        T
    }
}
