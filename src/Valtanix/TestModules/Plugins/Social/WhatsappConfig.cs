/*
 * Serializable test settings for WhatsApp that hold only an availability flag.
 */
using System;

namespace Valtanix.TestModules.Plugins.Social
{
    [Serializable]
    public class WhatsappConfig
    {
        public bool isAvailable;
    }
}
