using System;

namespace Valtanix.TestModules.Plugins.Sys
{
    /// <summary>
    /// Has no fields. SystemNative reads no settings.
    /// </summary>
    [Serializable]
    public class SystemConfig
    {
    }
}
