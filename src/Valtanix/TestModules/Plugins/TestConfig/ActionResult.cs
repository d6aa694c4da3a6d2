namespace Valtanix.TestModules.Plugins.TestConfig
{
    /// <summary>
    /// The outcome a test plugin reports for an action.
    /// </summary>
    public enum ActionResult
    {
        Success,
        Fail
    }
}
