namespace Valtanix.TestModules.Plugins.TestConfig
{
    /// <summary>
    /// The outcome of an action the player can also cancel.
    /// </summary>
    public enum ActionResultExtended
    {
        Success,
        Fail,
        Cancel
    }
}
