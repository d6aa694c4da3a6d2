using Valtanix.Plugins.Tracking;

namespace Valtanix.TestModules.Plugins.Tracking
{
    /// <summary>
    /// Test tracking: tracks nothing.
    /// </summary>
    public class Tracking : ITracking
    {
        public void Initialize()
        {
        }

        public void Deinitialize()
        {
        }
    }
}
