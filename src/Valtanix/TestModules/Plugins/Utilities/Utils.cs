using System;

namespace Valtanix.TestModules.Plugins.Utilities
{
    /// <summary>
    /// Delays for the test plugins, which answer a little later as the real services do.
    /// </summary>
    public static class Utils
    {
        public static void InvokeAfterRealtimeRandom(Action action, float minSeconds, float maxSeconds)
        {
            Valtanix.Utils.InvokeAfterRealtimeRandom(action, minSeconds, maxSeconds);
        }
    }
}
