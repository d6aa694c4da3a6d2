using Valtanix.Plugins.Sys;

namespace Valtanix.TestModules.Plugins.Sys
{
    /// <summary>
    /// Test system services: there are none to start.
    /// </summary>
    public class SystemNative : ISystem
    {
        public void Initialize()
        {
        }

        public void Deinitialize()
        {
        }
    }
}
