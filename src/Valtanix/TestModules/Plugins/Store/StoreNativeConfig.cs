using System;

namespace Valtanix.TestModules.Plugins.Store
{
    /// <summary>
    /// Whether the test store answers the product request. Payments are not set here: the test
    /// store never takes one unless a test asks it to.
    /// </summary>
    [Serializable]
    public class StoreNativeConfig
    {
        public TestConfig.ActionResult initializationResult;
    }
}
